// Stand-in for the PlayHaven ad SDK (an ad service, not rebuilt): content requests are logged.
using UnityEngine;

public class PlayHavenManager
{
	public static readonly PlayHavenManager instance = new PlayHavenManager();

	public void ContentRequest(string placement, bool showsOverlayImmediately)
	{
		Debug.Log("[ads] PlayHaven content request: " + placement);
	}
}
