using UnityEngine;

/// <summary>
/// Base of the scripts that act when their object is powered or unpowered; a plug-in that is
/// disabled is unpowered.
/// </summary>
public abstract class PowerPlugin : MonoBehaviour
{
  public abstract void InputPowered();

  public virtual void InputUnpowered()
  {
  }

  public virtual void OnDisable()
  {
    InputUnpowered();
  }
}
