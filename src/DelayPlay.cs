using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayPlay : MonoBehaviour
{
    AudioSource source;
    [SerializeField] private AudioClip clipTense;
    [SerializeField] private AudioClip clipPeace;
    [SerializeField] private GameObject target;
    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();
        source.clip = clipTense;
        source.Play();
        StartCoroutine("Delay");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Polls every 0.3 seconds; the tense clip keeps playing until the player is within 30 units of
    /// the target, then swaps to the peaceful clip once.
    /// </summary>
    IEnumerator Delay(){
        //Transitions the music when in range of the target
        while(Vector3.Distance(target.transform.position, TurtleController.Instance.transform.position) > 30){
            yield return new WaitForSeconds(0.3f);
        }
        source.Stop();
        source.clip = clipPeace;
        source.Play();
    }
}
