using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquirtleSquad : MonoBehaviour
{
    private float jmpInterval;
    private Vector3 ogPos;
    private Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        // Each instance picks its own interval once, so the jumps fall out of step but each keeps
        // a fixed rhythm.
        jmpInterval = UnityEngine.Random.Range(1.5f, 4f);
        rb = GetComponent<Rigidbody>();
        ogPos = this.transform.position; 
        StartCoroutine("ExcitedJump");
    }

    // Update is called once per frame
    void Update()
    {
        //Makes the squirtles all look at the player and not move out of their positions
        this.transform.LookAt(TurtleController.Instance.transform);
        // Keeps x and z pinned to the start point so jumps and pushes only change height.
        this.transform.position = new Vector3(ogPos.x, this.transform.position.y, ogPos.z);
    }
    IEnumerator ExcitedJump(){
        while(true){
            //Makes the squirtles jump
            rb.AddForce(new Vector3(0, 100, 0), ForceMode.Impulse);
            yield return new WaitForSeconds(jmpInterval);
        }
    }
}
