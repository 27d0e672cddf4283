using UnityEngine;

/// <summary>
/// The coins a flying coin carries. CubeBuletScript credits them when the flight ends.
/// </summary>
public class ScoreBulet : MonoBehaviour
{
	private int _score = 0;

	public void SetScore(int score)
	{
		_score = score;
	}

	public int GetScore()
	{
		return _score;
	}
}
