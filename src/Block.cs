/*
 * Controls one falling piece until it settles. Each frame, player input moves it sideways, rotates
 * it about z and sets or pushes its vertical Rigidbody velocity; with no vertical input,
 * FallControl holds a fixed fall velocity. While it touches anything, restTime counts down. At
 * zero, collideCheck stops all input handling and the piece moves to the Default layer, or, for a
 * roof clone, to the Roof layer and tag.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    private Vector3 blockMove;
    public Rigidbody rb;
    public float maxSpeed;
    public float fallSpeed;
    public float rotateSpeed;
    public float horizoMoveSpeed;
    public float restTime;
    private bool collideCheck;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        collideCheck = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (collideCheck == false)
        {
            Move();
        }
          
    }
    void FallControl()
    {
        blockMove = new Vector3(0, fallSpeed, 0);

        // Together the two comparisons mean the speed differs from fallSpeed, so the velocity is
        // replaced by the fixed vector and any x or z speed is dropped, unless its length already
        // equals fallSpeed exactly.
        if (rb.velocity.magnitude > fallSpeed || rb.velocity.magnitude < fallSpeed)
        {
            rb.velocity = blockMove;
        }
    }

    void Move()
    {
        //Horizontal movement
        float xAxis = Input.GetAxis("Horizontal") * Time.deltaTime;
        float xTrans = transform.position.x + xAxis * horizoMoveSpeed;
        transform.position = new Vector3(xTrans, transform.position.y, transform.position.z);
        
        //Down(+)/Up(-) movement
        float zAxis = Input.GetAxis("Vertical") * Time.deltaTime;
        if (zAxis > 0)
        {
            blockMove = new Vector3(0, fallSpeed/2, 0);
            rb.velocity = blockMove;
        }
        else if (zAxis < 0)
        {
            // Below maxSpeed, a force of maxSpeed along +y is added each frame; once the speed
            // reaches maxSpeed, the velocity is set directly to (0, maxSpeed, 0).
            if (rb.velocity.magnitude < maxSpeed)
            {
                rb.AddForce(0, maxSpeed, 0);
            }
            else if (rb.velocity.magnitude >= maxSpeed)
            {
                blockMove = new Vector3(0, maxSpeed, 0);
                rb.velocity = blockMove;
            }

        }
        else if (zAxis == 0)
        {
            FallControl();
        }

        //Rotation movement
        float rotAxis = Input.GetAxis("Rotation") * Time.deltaTime;

        // Only the sign of the axis is used, so each frame the key is held turns the piece by
        // rotateSpeed degrees, whatever the frame time.
        if (rotAxis < 0)
        {
            transform.Rotate(0, 0, rotateSpeed);
        }
        else if (rotAxis > 0)
        {
            transform.Rotate(0, 0, -rotateSpeed);
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (gameObject.name != "Roof(Clone)")
        {
            // restTime is only reduced and never restored, so contact time adds up across separate
            // touches.
            restTime -= 1.0f * Time.deltaTime;
            if (restTime <= 0.0f)
            {
                collideCheck = true;
                gameObject.layer = LayerMask.NameToLayer("Default");
            }
        }
        else if (gameObject.name == "Roof(Clone)")
        {
            restTime -= 1.0f * Time.deltaTime;
            if (restTime <= 0.0f)
            {
                collideCheck = true;
                gameObject.layer = LayerMask.NameToLayer("Roof");
                gameObject.tag = "Roof";
            }
        }
    }
}
