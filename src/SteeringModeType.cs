/// <summary>
/// Integer codes for the two steering modes: Tilt is 0, Wheel is 1.
/// </summary>
[System.Serializable]
public class SteeringModeType
{
	public const int Tilt = 0;
	public const int Wheel = 1;
}
