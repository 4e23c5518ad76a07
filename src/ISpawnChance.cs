/// <summary>
/// A weight for RandomPicker: higher chances are picked more often.
/// </summary>
public interface ISpawnChance
{
	float spawnChance { get; }
}
