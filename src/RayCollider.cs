/*
 * Component that only holds a reference to a 2D rigidbody.
 */
using UnityEngine;

public class RayCollider : MonoBehaviour
{
    public Rigidbody2D rigidBody;
}
