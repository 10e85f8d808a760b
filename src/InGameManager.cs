using UnityEngine;

/// <summary>
/// The in-game screen, with its labels for the player's global ranks and best distances. It
/// registers itself as Common.InGameManager.
/// </summary>
public class InGameManager : MonoBehaviour
{
	public UILabel stageRankLabel;
	public UILabel infinityRankLabel;
	public UILabel stageBestDistanceLabel;
	public UILabel infinityBestDistanceLabel;

	void Awake()
	{
		Common.InGameManager = this;
	}
}
