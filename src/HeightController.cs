/*
 * Moves a marker body up or down in steps and reports its height as the score. Update copies its y
 * position into the static currentScore and runs HeightChanger. Overlap with any trigger sets
 * liftTimer and the static timerActive, which lets Spawner drop the next piece. After timerLiftSet
 * seconds of overlap the marker gets upward speed 1, and after the same time without overlap it
 * gets downward speed 1. Entering a collider tagged Roof saves the height and loads the Scoreboard
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HeightController : MonoBehaviour
{
    public static bool timerActive;
    public float timerLiftSet;

    private float timerLift;
    private float timerSink;

    private bool liftTimer;
    public Rigidbody rb;
    private float height;
    private Vector3 markerVelocity;

    public static float currentScore;
    public static float finalScore;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        timerActive = true;
        liftTimer = false;
        timerLift = timerLiftSet;
        timerSink = timerLiftSet;
        finalScore = 0.0f;
        currentScore = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        currentScore = transform.position.y;

        // Y is zeroed so only the x/z speed carries over; the branches below set vertical speed.
        markerVelocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);

        HeightChanger();

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Roof")
        {
            finalScore = transform.position.y;
            Score.score = finalScore;
            SceneManager.LoadScene("Scoreboard");
        }
    }

    void OnTriggerStay(Collider other)
    {
        timerActive = true;
        liftTimer = true;
        HeightChanger();
    }

    void OnTriggerExit(Collider other)
    {
        liftTimer = false;
    }

    void HeightChanger()
    {
        // HeightChanger runs from both Update and OnTriggerStay, so during overlap the lift
        // countdown can advance more than once per frame.
        if (liftTimer == true && timerLift > 0.0f)
        {
            timerLift -= Time.deltaTime;
        }
        else if (liftTimer == false)
        {
            if (timerSink > 0.0f)
            {
                timerSink -= Time.deltaTime;
            }
            else if (timerSink <= 0.0f)
            {
                height = -1.0f;
                markerVelocity.y = height;
                rb.velocity = markerVelocity;

                timerSink = timerLiftSet;
            }
            // Whenever liftTimer is false the lift countdown restarts, so a lift needs
            // timerLiftSet seconds of unbroken overlap.
            timerLift = timerLiftSet;
        }
        else if (liftTimer == true && timerLift <= 0.0f)
        {
            height = 1.0f;
            markerVelocity.y = height;
            rb.velocity = markerVelocity;

            liftTimer = false;
        }
    }
}
