/// <summary>
/// Integer codes for the three race modes, numbered 0 to 2.
/// </summary>
[System.Serializable]
public class RaceModeType
{
	public const int Normal = 0;
	public const int TimeTrial = 1;
	public const int Elimination = 2;
}
