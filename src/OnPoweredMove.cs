/*
 * Eases the object toward its start position plus Offset while powered, and back to the start when
 * unpowered.
 */
using UnityEngine;

public class OnPoweredMove : PowerPlugin
{
    public Vector3 Offset;
    public float Duration;

    private bool isPowered;
    private Vector3 originalPosition;

    protected void Awake()
    {
        // Captured once, so every target is measured from this fixed world position.
        originalPosition = transform.position;
    }

    protected void Update()
    {
        // Larger Duration slows the motion: Duration 2 at 60 fps gives a factor of about 0.0083.
        Methods.LerpPosition(transform, originalPosition + (isPowered ? Offset : Vector3.zero), Time.deltaTime / Duration);
    }

    public override void InputPowered()
    {
        isPowered = true;
    }

    public override void InputUnpowered()
    {
        isPowered = false;
    }
}
