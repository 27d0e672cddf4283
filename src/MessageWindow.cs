/*
 * Manages the game's popups: a simple message window for prompts and warnings, one slide-in dialog
 * at a time for results, pause and purchases, a separate stage-intro dialog, and a stashed backup
 * dialog. Dialogs spawn above the screen at y 1136, tween to -40 and then to 0 for a small bounce,
 * and close by the reverse path before being destroyed. Each tween names its next step as a string
 * callback on this object, so renaming those methods breaks the chain. Button scripts reach this
 * class through the static instance and read Type to pick the confirm action.
 */
using UnityEngine;

public class MessageWindow : MonoBehaviour {

	/// <summary>
	/// These prompt kinds are stored in _type, and MessageOKButton switches on them to choose its
	/// action.
	/// </summary>
	public const int MESSAGE_WINDOW_NEW_GAME_CONFIRM = 1;
	public const int MESSAGE_WINDOW_BUY_CORNS_CONFIRM = 2;
	public const int MESSAGE_WINDOW_WARNING = 3;
	public const int MESSAGE_WINDOW_PRUCHASE_CORNS = 4;
	public const int MESSAGE_WINDOW_PURCHASE_IN_GAME = 5;
	public const int MESSAGE_WINDOW_CUSTOMER_REVIEW = 6;
	public const int MESSAGE_WINDOW_EXIT_GAME_CONFIRM = 7;

	public GameObject messageWindowPrefab;
	public GameObject goldCornsPurchaseWindowPrefab;
	public GameObject StagePassDialogPrefab;
	public GameObject StageFailedDialogPrefab;
	public GameObject PauseDialogPrefab;
	public GameObject StagePlayDialogPrefab;
	public GameObject StepUpDialogPrefab;
	public GameObject TimeUpDialogPrefab;
	public GameObject GamePassDialogPrefab;
	/// <summary>
	/// Holds the one slide-in dialog on screen; each Show method destroys the old one first.
	/// </summary>
	private GameObject _dialog;
	private GameObject _stagePlayDialog;
	/// <summary>
	/// Holds the dialog set aside by BackupDialog while a purchase prompt runs; ResumeDialog slides
	/// it back in.
	/// </summary>
	private GameObject _backupDialog;
	private GameObject _window;
	private GameObject _purchaseWindow;
	static private MessageWindow _instance;
	private float tweenTime = 0.2f;
	/// <summary>
	/// Overshoot distance: dialogs slide past the centre to -40 before settling at 0.
	/// </summary>
	private float boundValue = 40f;
	/// <summary>
	/// Computed in ShowStagePass and paid out once by AddBonus, which then zeroes it.
	/// </summary>
	private int bonus;
	private int _type = 0;
	
	// Use this for initialization
	void Start () {
		// Set here, so GetInstance returns null until Start has run.
		_instance = this;
	}
	static public MessageWindow GetInstance(){
		return _instance;
	}
	
	/// <summary>
	/// Reuses the message prefab as a one-button alert. The OK button is scaled to zero and the NO
	/// button is relabelled, so the press goes to MessageNOButton, which hides this window and
	/// resumes any backup. Any slide-in dialog is destroyed.
	/// </summary>
	public void ShowWarning(string message) {

		Hide();

		if(_dialog != null){
			Destroy (_dialog);
			_dialog = null;
		}

		_window = Instantiate (messageWindowPrefab) as GameObject;
		_window .transform.parent = transform;
		_window.transform.localScale = new Vector3(1,1,1);
		
		_window.transform.localPosition = new Vector3(0, 0, -9.0f);
		UILabel label;
		UILabel _title = (_window.transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel);
		
		label = (_window.transform.FindChild("Message-Label").GetComponent(typeof(UILabel)) as UILabel);
		label.text = message;
		_title.text = "";
		
		UIImageButton btn = (_window.transform.FindChild("OKButton").GetComponent(typeof(UIImageButton)) as UIImageButton);
		UIImageButton noBtn = (_window.transform.FindChild("NOButton").GetComponent(typeof(UIImageButton)) as UIImageButton);
		btn.transform.localScale = new Vector3(0,0,0);
		UILabel lab = (noBtn.transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel);
		lab.text = "OK";
		_type = MESSAGE_WINDOW_WARNING;
	}
	
	/// <summary>
	/// Shows a titled two-button prompt; type decides what MessageOKButton does when the prompt is
	/// confirmed.
	/// </summary>
	public void ShowMessage(string title, string message, int type) {

		Hide();

		if(_dialog != null){
			Destroy (_dialog);
			_dialog = null;
		}
		
		_window = Instantiate (messageWindowPrefab) as GameObject;
		_window .transform.parent = transform;
		_window.transform.localScale = new Vector3(1,1,1);
		
		_window.transform.localPosition = new Vector3(0, 0, -8);
		UILabel label;
		UILabel _title = (_window.transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel);
		
		label = (_window.transform.FindChild("Message-Label").GetComponent(typeof(UILabel)) as UILabel);
		label.text = message;
		_title.text = title;

		_type = type;

	}

	/// <summary>
	/// Slides the stage-intro dialog down to -40 and then up off screen to 1136; OnOutComplete12
	/// destroys it.
	/// </summary>
	public void CloseStagePlayDialog(){
		if(_stagePlayDialog != null){
			iTween.MoveTo(_stagePlayDialog, iTween.Hash("position", new Vector3(0,-boundValue,-8f),"time", tweenTime,"islocal", true,"onComplete","OnOutComplete11","onCompleteTarget", gameObject));
		}
	}

	void OnOutComplete11(){
		iTween.MoveTo(_stagePlayDialog, iTween.Hash("position", new Vector3(0,1136f,-8f),"time", tweenTime,"islocal", true,"onComplete","OnOutComplete12","onCompleteTarget", gameObject));
	}

	void OnOutComplete12(){
		if(_stagePlayDialog != null){
			Destroy(_stagePlayDialog);
			_stagePlayDialog = null;
		}
	}
	
	/// <summary>
	/// This dialog is tracked apart from _dialog, so CloseDialog and DialogOn ignore it. Any
	/// current _dialog and any earlier intro dialog are destroyed first.
	/// </summary>
	public void ShowStagePlayDialog(){
		
		if(_dialog != null){
			Destroy (_dialog);
			_dialog = null;
		}

		if(_stagePlayDialog != null){
			Destroy(_stagePlayDialog);
			_stagePlayDialog = null;
		}
		
		_stagePlayDialog = Instantiate (StagePlayDialogPrefab) as GameObject;
		_stagePlayDialog .transform.parent = transform;
		_stagePlayDialog.transform.localScale = new Vector3(1,1,1);
		_stagePlayDialog.transform.localPosition = new Vector3(0,1136f,-8f);
		
		iTween.MoveTo(_stagePlayDialog, iTween.Hash("position", new Vector3(0,-boundValue,-9f),"time", tweenTime,"islocal", true,"onComplete","OnInComplete11","onCompleteTarget", gameObject));

		return;
	}
	

	public void OnInComplete11(){
		iTween.MoveTo(_stagePlayDialog, iTween.Hash("position", new Vector3(0,0,-9f),"time", tweenTime,"islocal", true));
	}
	
	public void ShowGamePassDialog(){

		Hide();
		
		if(_dialog != null){
			Destroy (_dialog);
			_dialog = null;
		}
		
		_dialog = Instantiate (GamePassDialogPrefab) as GameObject;
		_dialog .transform.parent = transform;
		_dialog.transform.localScale = new Vector3(1,1,1);
		
		_dialog.transform.localPosition = new Vector3(0,1136f,-8f);
		
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,-boundValue,-8f),"time", tweenTime,"islocal", true,"onComplete","OnInComplete1","onCompleteTarget", gameObject));

	}
	

	/// <summary>
	/// Spawns a score effect from GameEngine's prefab under the UI camera, just in front of this
	/// object at z minus 0.1, carrying the bonus. It spawns only when bonus is positive and clears
	/// bonus either way, so a second call adds nothing.
	/// </summary>
	public void AddBonus(){
		if(bonus > 0){
			GameObject beat;
			beat = Instantiate(GameEngine.GetInstance().cubeBuletFire) as GameObject;
			beat.transform.parent = UIManager.GetInstance().GetUICamera().transform;
			beat.transform.localScale = new Vector3(1,1,1);
			beat.transform.position = new Vector3(transform.position.x, transform.position.y , transform.position.z - 0.1f);
			ScoreBulet _score = beat.GetComponent(typeof(ScoreBulet)) as ScoreBulet;
			_score.SetScore(bonus);
		}
		bonus = 0;
	}
	private void OnStagePassInComplete1(){
		AddBonus();
	}
	/// <summary>
	/// Second leg of the stage-pass bounce; once the dialog settles, OnStagePassInComplete1 pays
	/// the bonus.
	/// </summary>
	private void OnStagePassInComplete(){
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,0,-8f),"time", tweenTime,"islocal", true,"onComplete", "OnStagePassInComplete1","onCompleteTarget", gameObject));
	}
	
	/// <summary>
	/// s is the time or steps left. At or past stage 4 times STAGE_NUM_PER_PLANET, the game-pass
	/// dialog is shown instead.
	/// </summary>
	public void ShowStagePass(int s){

		if(StageManager.GetInstance().CurrentStage >= 4 * StagePanel.STAGE_NUM_PER_PLANET){
			ShowGamePassDialog();
			return;
		}

		Hide();
		
		if(_dialog != null){
			Destroy (_dialog);
			_dialog = null;
		}
		
		_dialog = Instantiate (StagePassDialogPrefab) as GameObject;
		_dialog .transform.parent = transform;
		_dialog.transform.localScale = new Vector3(1,1,1);

		_dialog.transform.localPosition = new Vector3(0,1136f,-8f);

		UILabel _bonus = (_dialog.transform.FindChild("Bonus-Label").GetComponent(typeof(UILabel)) as UILabel);
		UILabel _score = (_dialog.transform.FindChild("score-Label").GetComponent(typeof(UILabel)) as UILabel);
		if(StageManager.GetInstance().IsTimePlayMode()){
			// Time mode pays 1 per second left and step mode pays 2 per step, so 7 steps left
			// gives a bonus of 14.
			bonus = s;
			_score.text = "TIME LEFT: " + s.ToString();
			_bonus.text = "BONUS: +" + bonus.ToString() ;
		}else{
			bonus = s * 2;
			_score.text = "STEP LEFT: " + s.ToString();
			_bonus.text = "BONUS: +" + bonus.ToString() ;
		}
		
		// This dialog chains through OnStagePassInComplete so the bonus fires only after the
		// dialog settles.
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,-boundValue,-8f),"time", tweenTime,"islocal", true,"onComplete","OnStagePassInComplete","onCompleteTarget", gameObject));
		
	}
	
	/// <summary>
	/// Shared second leg for most dialogs: moves the dialog from -40 to rest at 0.
	/// </summary>
	void OnInComplete1(){
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,0,-8f),"time", tweenTime,"islocal", true));
	}
	
	public void ShowStageFailed(){

		if(_dialog != null){
			Destroy (_dialog);
			_dialog = null;
		}

		Hide();
		Debug.Log("ShowStageFailed  enter");
		_dialog = Instantiate (StageFailedDialogPrefab) as GameObject;
		_dialog .transform.parent = transform;
		_dialog.transform.localScale = new Vector3(1,1,1);
		
		_dialog.transform.localPosition = new Vector3(0,1136f,-8f);
		
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,-boundValue,-8f),"time", tweenTime,"islocal", true,"onComplete","OnInComplete1","onCompleteTarget", gameObject));
		
	}
	
	
	public void ShowPauseDialog(){
		
		Hide();
		
		if(_dialog != null){
			Destroy (_dialog);
			_dialog = null;
		}
		
		_dialog = Instantiate (PauseDialogPrefab) as GameObject;
		_dialog .transform.parent = transform;
		_dialog.transform.localScale = new Vector3(1,1,1);
		
		_dialog.transform.localPosition = new Vector3(0,1136f,-8f);
		
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,-boundValue,-8f),"time", tweenTime,"islocal", true,"onComplete","OnInComplete1","onCompleteTarget", gameObject));
		
	}

	public void ShowStepUp(){
		
		Hide();
		
		if(_dialog != null){
			Destroy (_dialog);
			_dialog = null;
		}
		
		_dialog = Instantiate (StepUpDialogPrefab) as GameObject;
		_dialog .transform.parent = transform;
		_dialog.transform.localScale = new Vector3(1,1,1);
		
		_dialog.transform.localPosition = new Vector3(0,1136f,-8f);
		
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,-boundValue,-8f),"time", tweenTime,"islocal", true,"onComplete","OnInComplete1","onCompleteTarget", gameObject));
		
	}
	
	public void ShowTimeUp(){
		
		Hide();
		
		if(_dialog != null){
			Destroy (_dialog);
			_dialog = null;
		}
		
		_dialog = Instantiate (TimeUpDialogPrefab) as GameObject;
		_dialog .transform.parent = transform;
		_dialog.transform.localScale = new Vector3(1,1,1);
		
		_dialog.transform.localPosition = new Vector3(0,1136f,-8f);
		
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,-boundValue,-8f),"time", tweenTime,"islocal", true,"onComplete","OnInComplete1","onCompleteTarget", gameObject));
		
	}

	/// <summary>
	/// Slides the dialog down and then off the top. _dialog stays set, and DialogOn stays true,
	/// until OnOutComplete2 destroys it.
	/// </summary>
	public void CloseDialog(){
		if(_dialog != null){
			iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,-boundValue,-8f),"time", tweenTime,"islocal", true,"onComplete","OnOutComplete1","onCompleteTarget", gameObject));
		}
	}

	void OnOutComplete1(){
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,1136f,-8f),"time", tweenTime,"islocal", true,"onComplete","OnOutComplete2","onCompleteTarget", gameObject));
	}

	void OnOutComplete2(){
		if(_dialog != null){
			Destroy(_dialog);
			_dialog = null;
		}
	}

	public void PurchaseClose(){
		if(_purchaseWindow != null){
			Destroy(_purchaseWindow);
			_purchaseWindow = null;
		}
		CloseDialog();
	}

	/// <summary>
	/// Sets the type to the purchase value, which MessageOKButton has no case for, so a later
	/// confirm press only hides the window.
	/// </summary>
	public void PurchaseGoldCorns(){

		if(_dialog != null){
			Destroy(_dialog);
			_dialog = null;
		}

		Hide();
		
		_dialog = Instantiate (goldCornsPurchaseWindowPrefab) as GameObject;
		_dialog .transform.parent = transform;
		_dialog.transform.localScale = new Vector3(1,1,1);
		
		_dialog.transform.localPosition = new Vector3(0,1136f,-8f);

		_type = MESSAGE_WINDOW_PRUCHASE_CORNS;
		
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,-boundValue,-8f),"time", tweenTime,"islocal", true,"onComplete","OnInComplete1","onCompleteTarget", gameObject));
		
	}

	/// <summary>
	/// Stashes the current dialog: it slides out to 1136 but stays alive, and _dialog is cleared so
	/// the next Show call does not destroy it. Any older backup is destroyed first, so only one is
	/// kept.
	/// </summary>
	public void BackupDialog(){
		if(_backupDialog != null){
			Destroy(_backupDialog);
			_backupDialog = null;
		}
		if(_dialog != null){
			_backupDialog = _dialog;
			_dialog = null;
			Debug.Log("IIIIIIIIIIII back up dialog");
			iTween.MoveTo(_backupDialog, iTween.Hash("position", new Vector3(0,-boundValue,-8f),"time", tweenTime,"islocal", true,"onComplete","OnBackupOutComplete","onCompleteTarget", gameObject));
		}
	}

	public void OnBackupOutComplete(){
		iTween.MoveTo(_backupDialog, iTween.Hash("position", new Vector3(0,1136f,-8f),"time", tweenTime,"islocal", true));
	}

	/// <summary>
	/// Destroys whatever dialog is showing, then moves the backup into _dialog, resets it above the
	/// screen and slides it in with the usual bounce. With no backup, this method only destroys.
	/// </summary>
	public void ResumeDialog(){
		if(_dialog != null){
			Destroy(_dialog);
			_dialog = null;
		}
		if(_backupDialog != null){
			_dialog = _backupDialog;
			_backupDialog = null;

			_dialog .transform.parent = transform;
			_dialog.transform.localScale = new Vector3(1,1,1);
			
			_dialog.transform.localPosition = new Vector3(0,1136f,-8f);

			iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0,-boundValue,-8f),"time", tweenTime,"islocal", true,"onComplete","OnInComplete1","onCompleteTarget", gameObject));
		}
	}
	
	/// <summary>
	/// Removes only the simple message window and leaves slide-in dialogs alone.
	/// </summary>
	public void Hide() {
		if(_window != null){
			GameObject.Destroy(_window);
			_window = null;
		}
	}

	public int Type{
		get{
			return _type;
		}
	}

	/// <summary>
	/// True while a slide-in dialog exists, including during its slide-out until it is destroyed.
	/// </summary>
	public bool DialogOn{
		get{
			return (_dialog != null);
		}
	}
}
