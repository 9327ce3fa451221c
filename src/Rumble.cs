using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;

public class Rumble : MonoBehaviour
{
    [SerializeField] AudioSource source;
    [SerializeField] private AudioClip clip;
    [SerializeField] GameObject cam;
    [SerializeField] GameObject target;
    [SerializeField] private float duration;
    [SerializeField] private float magnitude;
    // Start is called before the first frame update
    void Start()
    {
        source.clip = clip;
        StartCoroutine("Rumb");
    }
    IEnumerator Rumb()
    {
        // Distance is checked only between rumbles, so a rumble already under way finishes even
        // after the player comes within 30 units.
        while(Vector3.Distance(target.transform.position, TurtleController.Instance.transform.position) > 30){
            //Duration of rumble
            var ogPos = cam.transform.localPosition;
            float elapsed = 0f;
            source.Play();

            while(elapsed < duration){
                //moves the camera randomly
                var x = Random.Range(-1f, 1f) * magnitude;
                // Only x is randomised within plus or minus magnitude of the saved position; y and z
                // stay at the saved position.
                cam.transform.localPosition = new Vector3(ogPos.x + x, ogPos.y, ogPos.z);
                elapsed += Time.deltaTime;
                yield return null;
            }
            // Restores the saved position so shakes do not drift the camera; then waits 5 seconds
            // before the next rumble.
            cam.transform.localPosition = ogPos;
            yield return new WaitForSeconds(5f);
        }
    }
}
