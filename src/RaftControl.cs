using UnityEngine;

public class RaftControl : MonoBehaviour
{
    [SerializeField] GameObject raft;
    [SerializeField] GameObject dest;
    private bool safe;
    // Start is called before the first frame update
    void Start()
    {
        safe = false;
    }

    // Update is called once per frame
    void Update()
    {
        //Moves the raft once on the log
        if(safe && Vector3.Distance(transform.position, dest.transform.position) > 20){
            raft.transform.position -= new Vector3(0.6f, 0, 0);
            transform.position -= new Vector3(0.6f, 0, 0);
        }
    }
    /// <summary>
    /// Only the most recent collision counts, so touching anything untagged after the log clears
    /// safe.
    /// </summary>
    void OnCollisionEnter(Collision other){
        //Checks if the log is safe for the raft
        if(other.gameObject.CompareTag("Log")){
            safe = true;
        }else{
            safe = false;
        }
    }
}
