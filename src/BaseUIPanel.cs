/// <summary>
/// Full-screen panel; UICenter shows one at a time.
/// </summary>
public class BaseUIPanel : BaseUI<UIPanelType>
{
    public UIReference ref_obj;

    public override void Awake()
    {
        ref_obj = GetComponent<UIReference>();
    }
}
