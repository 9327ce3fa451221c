/*
 * Drives the player character: each frame it reads the movement and mouse axes, turns the input
 * direction relative to the character's yaw, moves the transform directly and applies mouse look.
 * Jumping uses a Rigidbody impulse gated by the Animator's "Jumping" flag, which is set from
 * downward raycasts against the ground and log layers. Touching mushrooms raises a public count;
 * at 2 a halo is enabled and, near the totem, Return sets "FadeOut" on the level changer's
 * Animator, as touching lava also does. Instance is set in Awake, so scripts reading it from Start
 * or later find it.
 */
using UnityEngine;

public class TurtleController : MonoBehaviour
{
    [SerializeField] private float speed = 5f;
    [SerializeField] private float jumpForce = 50.0f;
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private LayerMask logLayer;
    [SerializeField] private GameObject totem;
    [SerializeField] private GameObject levelChanger;
    [SerializeField] private Behaviour halo;
    private float moveH;
    private float moveV;
    private float rotateX;
    private float rotateY;
    public float shrooms;
    private Vector3 velo;
    private Vector3 movement;
    private Rigidbody rb;
    private Animator anim;
    private Animator fadeAnim;
    public static TurtleController Instance;
    

    void Awake()
    {
        // Only the first instance to wake is kept; later ones leave Instance pointing at the
        // first.
        if (Instance == null){
            Instance = this;
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        fadeAnim = levelChanger.GetComponent<Animator>();
        velo = Vector3.zero;
        shrooms = 0;
        halo.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        //Movement
        moveH = Input.GetAxis("Horizontal");
        moveV = Input.GetAxis("Vertical");
        rotateX = Input.GetAxis("Mouse X");
        rotateY = Input.GetAxis("Mouse Y");
        movement = new Vector3(moveH, 0, moveV);
        // Input angle in degrees from the x axis, for example moveH 0 and moveV 1 give 90.
        Vector3 walk = orientMove(movement, Mathf.Atan2(moveV, moveH)*Mathf.Rad2Deg);
        CheckJump();
        CheckWalk(walk);
        //checks if the totem in the first level is still there somehow
        if(totem != null){
            CheckTotem();
        }

        transform.position += walk*speed*Time.deltaTime;
        // A smooth time of 0.001 makes this almost snap to the target; mouse Y pitches and mouse X
        // yaws.
        transform.eulerAngles = Vector3.SmoothDamp(transform.eulerAngles, transform.eulerAngles - new Vector3(rotateY, -rotateX, 0), ref velo, 0.001f);
    }
    void CheckJump(){
        //Jumping
        if(Input.GetKeyDown(KeyCode.Space) && anim.GetBool("Jumping") == false){
            // The flag still holds the previous frame's grounded state, because it is only updated
            // below.
            rb.AddForce(new Vector3(0, jumpForce, 0), ForceMode.Impulse);
        }
        if(grounded() == false){
            anim.SetBool("Jumping", true);
        }else{
            anim.SetBool("Jumping", false);
        }
    }
    void CheckWalk(Vector3 move){
        //Walk animation
        if(anim.GetBool("Jumping") == false){
            // While airborne the Walking state is left as it was.
            if(move != Vector3.zero){
                anim.SetBool("Walking", true);
            }else{
                anim.SetBool("Walking", false);
            }
        }
    }
    void CheckTotem(){
        //Checks if it is time to end the first level
        if(Vector3.Distance(totem.transform.position, transform.position) < 15 && Input.GetKeyDown(KeyCode.Return) && shrooms == 2){
                fadeAnim.SetBool("FadeOut", true);
        }
    }
    bool grounded(){
        Vector3 raycastDirection = Vector3.down;
        Vector3 raycastSource = transform.position;
        // Rays start at the pivot, so a gap of more than 3 units below it counts as airborne.
        float raycastDistance = 3f;
        if(Physics.Raycast(raycastSource, raycastDirection, raycastDistance, groundLayer)){
            return true;
        }
        if(Physics.Raycast(raycastSource, raycastDirection, raycastDistance, logLayer)){
            return true;
        }

        return false;
    }
    Vector3 orientMove(Vector3 move, float angle){
        //Aligns movement to forward direction
        float magnitude = Mathf.Sqrt(move.x*move.x + move.z*move.z);
        float playerAngle = this.transform.eulerAngles.y;
        // With input angle 90 and yaw 0, adjust is 90, giving x 0 and z equal to magnitude; with
        // yaw 90, adjust is 0, giving x equal to magnitude.
        float adjust = angle - playerAngle;
        float newX = magnitude*Mathf.Cos(adjust*Mathf.Deg2Rad);
        float newZ = magnitude*Mathf.Sin(adjust*Mathf.Deg2Rad);
        return new Vector3(newX, 0, newZ);
    }

    void OnTriggerEnter(Collider other){
        if(other.gameObject.CompareTag("Mushroom")){
            // Deactivating the mushroom stops it triggering again, so each one counts once.
            other.gameObject.SetActive(false);
            shrooms++;
            if(shrooms == 2){
                halo.enabled = true;
            }
        }
    }
    void OnCollisionEnter(Collision other){
        if(other.gameObject.CompareTag("Lava")){
            fadeAnim.SetBool("FadeOut", true);
        }
    }
}
