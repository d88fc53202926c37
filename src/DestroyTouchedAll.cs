/*
 * Sends the removeThis message to whatever this object collides with, leaving the handling to that
 * object's own scripts.
 */
using UnityEngine;

public class DestroyTouchedAll : MonoBehaviour
{
    void OnCollisionEnter(Collision col)
    {
        col.gameObject.SendMessage("removeThis");
    }
}
