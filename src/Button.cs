/*
 * Loads the scene named Level when ChangeScene is invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Button : MonoBehaviour
{
    public void ChangeScene()
    {
        SceneManager.LoadScene("Level");
    }
}
