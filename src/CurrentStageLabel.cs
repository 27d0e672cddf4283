/*
 * Shows "LEVEL " followed by the user's current stage, set in Start and refreshed every frame.
 */
using UnityEngine;

public class CurrentStageLabel : MonoBehaviour
{
    private UILabel _label;

    private void Start()
    {
        _label = (GetComponent(typeof(UILabel)) as UILabel);
        _label.text = "LEVEL " + UserManager.GetInstance().Stage;
    }

    private void Update()
    {
        _label.text = "LEVEL " + UserManager.GetInstance().Stage;
    }
}
