/// <summary>
/// The game's graphics quality, picked at boot by GameInfo; ordered so levels compare.
/// </summary>
public enum QualityLevel
{
	Low,
	Medium
}
