using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour
{
    [SerializeField] GameObject target;
    [SerializeField] Vector3 followDistance = new Vector3(0, 5.0f, 5.0f);
    [SerializeField] Vector3 followAngle = new Vector3(0, 0, 45);

    // Start is called before the first frame update
    void Start()
    {
        // The angle is set only once; the camera follows position but never turns with the target.
        transform.eulerAngles = followAngle;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = target.transform.position + followDistance;
    }
}
