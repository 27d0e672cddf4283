using UnityEngine;

/// <summary>
/// GameEngine's debug tile (testCube): shows its cell's coordinates "i,j" on the UILabel of the
/// same object.
/// </summary>
public class CubeTestScript : MonoBehaviour
{
	private UILabel _label;

	public void SetCoordinates(int i, int j)
	{
		// Looked up here, as GameEngine calls this right after Instantiate.
		if(_label == null)
		{
			_label = GetComponent(typeof(UILabel)) as UILabel;
		}
		_label.text = i + "," + j;
	}
}
