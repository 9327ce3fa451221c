using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundNoise : MonoBehaviour
{
    [SerializeField] private AudioClip clip;
    [SerializeField] private AudioClip clip2; //Garbage Level clip
    [SerializeField] private AudioSource source;

    // Start is called before the first frame update
    void Start()
    {
        source.clip = clip;
        source.Play();
        StartCoroutine("WaitForShrooms");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Polls every half second until two mushrooms are collected, then stops the first clip; with
    /// no second clip set the level falls silent.
    /// </summary>
    IEnumerator WaitForShrooms(){
        //Checks for the Corruption level
        while(TurtleController.Instance.shrooms < 2){
            yield return new WaitForSeconds(0.5f);
        }
        source.Stop();
        if(clip2 != null){
            source.clip = clip2;
            source.Play();
        }
    }
}
