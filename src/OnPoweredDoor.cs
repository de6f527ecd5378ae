/*
 * Slides the Left and Right panels apart once powered; isOpen is only ever set true, so they stay
 * open.
 */
using UnityEngine;

public class OnPoweredDoor : PowerPlugin
{
    public Transform Left;
    public Transform Right;

    private bool isOpen;

    protected void Update()
    {
        if (isOpen)
        {
            // Eases toward 1.25 units out with factor 2·deltaTime, about 0.033 per frame at 60
            // fps.
            Left.localPosition = Methods.Lerp(Left.localPosition, Vector3.right * 1.25f, Time.deltaTime * 2f);
            Right.localPosition = Methods.Lerp(Right.localPosition, -Vector3.right * 1.25f, Time.deltaTime * 2f);
        }
    }

    public override void InputPowered()
    {
        isOpen = true;
    }
}
