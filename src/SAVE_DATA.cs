/// <summary>
/// Save slots of the stores kept beside the progress save, which uses slot 0.
/// </summary>
public enum SAVE_DATA
{
	ACHIVEMENTS = 1,
	LEADERBOARDS = 2
}
