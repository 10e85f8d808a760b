/// <summary>
/// State shared across the game's screens.
/// </summary>
public static class Common
{
	public static int stageStartCount = 0;
	public static int nonStopStartCount = 0;
	public static InGameManager InGameManager;
}
