/// <summary>
/// Pop-up panel; UICenter shows one at a time over the current panel.
/// </summary>
public class BaseUIPopPanel : BaseUI<UIPopPanelType>
{
}
