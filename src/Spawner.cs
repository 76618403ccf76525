/*
 * Spawns pieces at spawnOffset from its own position. While HeightController.timerActive is true,
 * timer counts down from spawnTimer. At zero, a random prefab from blockTypes is created and
 * timerActive is cleared, so the next countdown waits until HeightController sets it again.
 * Pressing Space creates roofPiece and stops block spawning for good.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject roofPiece;
    public GameObject[] blockTypes = new GameObject[5];
    private GameObject pickedBlock;
    public Vector3 spawnOffset;
    public float spawnTimer;
    private float timer;

    private bool roofAdded;

    private void Start()
    {
        timer = spawnTimer;
        roofAdded = false;
        
    }

    private void Update()
    {
        // This check runs before the roofAdded test, so every later Space press also creates a
        // roof piece.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            roofAdded = true;
            Instantiate(roofPiece, transform.position + spawnOffset, transform.rotation);
            Debug.Log("Roof was Released!");
            HeightController.timerActive = false;
            timer = spawnTimer;
        }

        if (roofAdded == false)
        {
            SpawnBlock(HeightController.timerActive);
        }
        else if (roofAdded == true)
        {
            return;
        }

    }
    private void OnTriggerEnter(Collider other)
    {
    }

    void SpawnBlock(bool timerActive)
    {
        if (timerActive == true && timer >= 0.0f)
        {
            timer -= Time.deltaTime;
        }
        else if (timerActive == true && timer <= 0.0f)
        {
            // With int arguments the upper bound is excluded, so the index runs from 0 to Length -
            // 1.
            int rand = Random.Range(0, blockTypes.Length);
            pickedBlock = blockTypes[rand];
            Instantiate(pickedBlock, transform.position + spawnOffset, transform.rotation);
            Debug.Log("Array number accessed: " + rand);
            HeightController.timerActive = false;
            timer = spawnTimer;
        }
    }
}
