/*
 * Destroys every object whose collider enters this trigger.
 */
using UnityEngine;

public class Shredder : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        Destroy(other.gameObject);
    }
}
