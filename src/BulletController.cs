/*
 * Unity component whose collision callback takes no action when this object touches another
 * collider.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    void OnCollisionEnter(Collision col)
    {
    }
}
