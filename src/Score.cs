/*
 * Keeps a single score display alive across scenes: Awake destroys any extra copy and keeps the
 * survivor with DontDestroyOnLoad. Each frame it shows HeightController.currentScore, or
 * finalScore on the Scoreboard scene, times 100, so a height of 3.5 reads 350.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public static float score;

    public Text scorefield;

    Scene current;

    void Start()
    {
        score = 0;
    }

    // Update is called once per frame
    void Update()
    {
        current = SceneManager.GetActiveScene();

        if(current.name != "Scoreboard")
        {
            score = HeightController.currentScore;
            scorefield.text = "Current Height: " + score * 100;
        }

        if(current.name == "Scoreboard")
        {
            score = HeightController.finalScore;
            scorefield.text = "Congrats! Final Height: " + score * 100;
        }
        
    }

    void Awake()
    {
        int gameStatusCount = FindObjectsOfType<Score>().Length;

        if(gameStatusCount != 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        // The text is cleared on each scene load until the next Update fills it again.
        scorefield.text = "";
    }
}
