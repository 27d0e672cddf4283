/*
 * Drives a countdown display from elapsed milliseconds and a total in seconds, draining a filled
 * sprite and printing the remaining time as m:ss. Start must run first because it looks up the
 * "Time-Label" child. UpdateTime also sounds a warning in the last 20 seconds.
 */
using UnityEngine;

public class GameClock : MonoBehaviour {

    static private GameClock _instance;

    public UIFilledSprite _fillSprite;
    private UILabel _timeLabel;
    private int _lastSecond;


	// Use this for initialization
	void Start () {
        _instance = this;
        _fillSprite.fillAmount = 1f;
        _timeLabel = transform.FindChild("Time-Label").GetComponent (typeof (UILabel)) as UILabel;
        _timeLabel.text = "0";
        _lastSecond = 60;
	}



	// Update is called once per frame
	void Update () {
	

	}

    static public GameClock GetInstance()
    {
        return _instance;
    }

    public void UpdateTime(double mSecs, int totalTime)
	{
        // With 30000 ms elapsed of 60 s, the fill is 1 - 30000/60000 = 0.5.
        _fillSprite.fillAmount = 1- (float)(mSecs / (totalTime*1000));
		_timeLabel.text = (totalTime - Mathf.Floor ((float)(mSecs / 1000))).ToString ();

        int left = (int)(totalTime - Mathf.Floor((float)(mSecs / 1000)));
        // Minutes and two-digit seconds, e.g. 80 seconds left gives "1:20" and 65 gives "1:05".
        _timeLabel.text = (left/60).ToString() + ":" + (left%60).ToString("00");

        // _lastSecond, starting at 60, makes each whole second trigger at most once across frames.
        // The warning plays at 20, 18, … 2, but not at 0.
        if (left <= 20 && left != _lastSecond)
        {
            _lastSecond = left;
            if (left % 2 == 0 && left != 0)
            {

                MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_WARNING, 100, 2);
            }
        }
	}


    public void UpdateTimeEx(double mSecs, int totalTime)
    {
        _fillSprite.fillAmount = 1 - (float)(mSecs / (totalTime * 1000));
        // Same arithmetic done in floats. It plays no warning and calls MarkAsChanged so the
        // sprite redraws.
        float left = totalTime - Mathf.Floor((float)(mSecs / 1000));
        _timeLabel.text = Mathf.Floor(left / 60f).ToString() + ":" + (left % 60f).ToString("00");
        _fillSprite.MarkAsChanged();
    }


}
