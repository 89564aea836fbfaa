/// <summary>
/// Numbers six control kinds from 0 to 5, with no gaps between values.
/// </summary>
public enum ControlType
{
	controlBase = 0,
	controlFood = 1,
	controlPlayer = 2,
	controlPlayerNpc = 3,
	controlProtect = 4,
	controlStaticMove = 5,
}
