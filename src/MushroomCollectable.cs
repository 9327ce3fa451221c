using System.Numerics;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class MushroomCollectable : MonoBehaviour
{
    private Vector3 ogPos;
    private bool up;
    // Start is called before the first frame update
    void Start()
    {
        ogPos = transform.position;
        up = true;
    }

    // Update is called once per frame
    void Update()
    {
        //Bouncing and spinning animation for mushrooms
        transform.Rotate(new Vector3(0,30,0) * Time.deltaTime);
        // Moves 0.01 units per frame, not per second, so bounce speed depends on frame rate; the
        // mushroom turns around once it is 1.5 above or below its start height.
        if(up){
            transform.position += new Vector3(0, 0.01f, 0);
            if(transform.position.y >= ogPos.y + 1.5){
                up = false;
            }
        }else{
            transform.position -= new Vector3(0, 0.01f, 0);
            if(transform.position.y <= ogPos.y - 1.5){
                up = true;
            }
        }
    }
}
