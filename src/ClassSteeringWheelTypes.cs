/// <summary>
/// Integer codes for the steering wheel kinds: Full is 0, Half is 1.
/// </summary>
[System.Serializable]
public class ClassSteeringWheelTypes
{
	public const int Full = 0;
	public const int Half = 1;
}
