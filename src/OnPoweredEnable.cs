/// <summary>
/// Shows or hides the object per Default on Start, then activates it when powered.
/// </summary>
public class OnPoweredEnable : PowerPlugin
{
    public bool Default;

    protected void Start()
    {
        gameObject.SetActive(Default);
    }

    public override void OnDisable()
    {
    }

    public override void InputPowered()
    {
        gameObject.SetActive(true);
    }
}
