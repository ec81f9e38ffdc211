/// <summary>
/// Names the panel types that MainUI.OnPushPanel parses from strings.
/// </summary>
public enum UIPanelType
{
	MainPanel,
}
