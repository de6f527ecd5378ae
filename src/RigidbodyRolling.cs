/*
 * Each physics step derives rotation from the x and z position, 180 degrees per unit, so the body
 * appears to roll.
 */
using UnityEngine;

public class RigidbodyRolling : MonoBehaviour
{
  private Rigidbody rigidbody;

  protected void Awake()
  {
    rigidbody = GetComponent<Rigidbody>();
  }

  protected void FixedUpdate()
  {
    rigidbody.rotation = Quaternion.Euler(rigidbody.position.z * 180, 0, -rigidbody.position.x * 180);
  }
}
