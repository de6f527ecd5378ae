/*
 * When powered, switches the attached Rigidbody from kinematic to simulated, so physics starts
 * moving it.
 */
using UnityEngine;

public class OnPoweredRigidbody : PowerPlugin
{
  private Rigidbody rigidbody;

  protected void Awake()
  {
    rigidbody = GetComponent<Rigidbody>();
  }

  public override void InputPowered()
  {
    rigidbody.isKinematic = false;
    rigidbody.AddForce(Vector3.zero);
  }
}
