/*
 * Base for trigger volumes. It tracks the rigidbodies inside the trigger through the enter and
 * exit events, and each physics step it calls PhysicsTick on each of them, which subclasses
 * override to act on them.
 */
using System.Collections.Generic;

using UnityEngine;

public class TriggerBehaviour : MonoBehaviour
{
  /// <summary>
  /// A set, so a body is ticked at most once per step even if several of its colliders enter.
  /// </summary>
  private HashSet<Rigidbody> rigidbodies;

  protected virtual void Awake()
  {
    rigidbodies = new HashSet<Rigidbody>();
  }

  protected virtual void OnTriggerEnter(Collider collider)
  {
    var body = collider.GetComponent<Rigidbody>();

    // Colliders without a Rigidbody are ignored.
    if (body)
    {
      rigidbodies.Add(body);
    }
  }

  protected virtual void OnTriggerExit(Collider collider)
  {
    var body = collider.GetComponent<Rigidbody>();

    if (body)
    {
      rigidbodies.Remove(body);
    }
  }

  protected virtual void FixedUpdate()
  {
    if (Application.isPlaying)
    {
      foreach (var body in rigidbodies)
      {
        PhysicsTick(body);
      }
    }
  }

  protected virtual void PhysicsTick(Rigidbody body)
  {
  }
}
