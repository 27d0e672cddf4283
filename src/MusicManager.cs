/*
 * Unity component that maps integer sound IDs to clips assigned in the Inspector and plays them
 * through SoundTool. It checks SettingManager's BGM or SE switch on every play call. Background
 * music goes through PlaySoundBGM, and effects are split by a source number between PlaySoundSE
 * and PlaySoundSE3. Start registers the singleton and begins the main-menu track, and the static
 * setters turn a 0 to 1 volume into SoundTool's integer scale.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	private static MusicManager _instance;
	
	/// <summary>
	/// BGM and SE IDs reuse numbers, with 1 to 3 in both sets, so an ID only has meaning together
	/// with the method it is passed to.
	/// </summary>
	public const int BGM_CLIP_ELECTRIC_ROMEO = 1;
	
	public const int BGM_CLIP_BG = 2;
	
	public const int BGM_CLIP_MAINMENU = 3;

	public const int SE_CLIP_DESTROYING = 1;

	public const int SE_CLIP_FALL_GROUND = 2;
	
	public const int SE_CLIP_DESTROY = 3;
	
	public const int SE_CLIP_MAGIC_LIGHT = 4;
	
	public const int SE_CLIP_MAGIC_FIRE = 5;
	
	public const int SE_CLIP_MAGIC_YELLOW = 6;
	
	public const int SE_CLIP_MAGIC_CLOCK = 7;
	
	public const int SE_CLIP_COMBO_2 = 8;
	
	public const int SE_CLIP_COMBO_3 = 9;
	
	public const int SE_CLIP_COMBO_4 = 10;
	
	public const int SE_CLIP_COMBO_5 = 11;
	
	public const int SE_CLIP_COMBO_6 = 12;
	
	public const int SE_CLIP_COMBO_7 = 13;
	
	public const int SE_CLIP_MGIC_ORIG = 14;
	
	public const int SE_CLIP_STAGE_COMPLETE = 15;
	
	public const int SE_CLIP_CHAIN_OUT = 16;
	
	public const int SE_CLIP_WARNING = 17;
	
	public const int SE_CLIP_CORNS = 18;
	
	public const int SE_CLIP_USE_CORNS = 19;
	
	public const int SE_CLIP_GEM_LAND = 20;
	
	public const int SE_CLIP_BREAK_GLASS = 21;
	
	/// <summary>
	/// Each clip field pairs with one ID constant, and that pairing exists only in the switch
	/// statements below.
	/// </summary>
	public AudioClip bgmClipElectricRomeo;

	public AudioClip bgmClipbg;
	
	public AudioClip bgmClipmainmenu;
	
	public AudioClip seClipDestroying;
	
	public AudioClip seClipFallGround;
	
	public AudioClip seClipDestroy;
	
	public AudioClip seMagicLight;

	public AudioClip seMagicFire;
	
	public AudioClip seMagicYellow;

	public AudioClip seMagicClock;
	
	public AudioClip seCombo2;
	
	public AudioClip seCombo3;
	
	public AudioClip seCombo4;
	
	public AudioClip seCombo5;
	
	public AudioClip seCombo6;
	
	public AudioClip seCombo7;
	
	public AudioClip seMagicOrig;
	
	public AudioClip seStageComplete;

    public AudioClip seChainOut;
	
	public AudioClip seWarning;
	
	public AudioClip seCorns;
	
	public AudioClip seUseCorns;
	
	public AudioClip seGemLand;
	
	public AudioClip seBreakGlass;

	// Use this for initialization
	void Start () {
		// The instance is registered before GetInstance is called on the next line.
		// SettingManager's instance must already exist, because PlayBGM queries it.
		_instance = this;
		Debug.Log("MusicManager start background music");
		GetInstance().PlayBGM(BGM_CLIP_MAINMENU, 100);

	}
	
	// Update is called once per frame
	void Update () {


	}
		
	public static MusicManager GetInstance(){
		return _instance;
	}
	
	/// <summary>
	/// The volume argument is replaced: it becomes 0 when BGM is disabled and 36 otherwise, so
	/// PlayBGM(id, 100) plays at 36. An id outside the three BGM constants plays nothing.
	/// </summary>
	public void PlayBGM(int id, int volume){
		if(!SettingManager.GetInstance().IsBGMEnable()){
			volume = 0;
		}else{
            volume = 36;
		}
		
		Debug.Log("Play bgm.");
		
		switch(id) {
		case BGM_CLIP_ELECTRIC_ROMEO:
			SoundTool.PlaySoundBGM(bgmClipElectricRomeo, volume, 1.0f, true);
			break;
			
		case BGM_CLIP_BG:
			SoundTool.PlaySoundBGM(bgmClipbg, volume, 1.0f, true);
			break;
			
		case BGM_CLIP_MAINMENU:
			SoundTool.PlaySoundBGM(bgmClipmainmenu, volume, 1.0f, true);
			break;
		}
		
	}
	
	/// <summary>
	/// Music and effects have separate SoundTool stop calls, so stopping one leaves the other
	/// playing.
	/// </summary>
	public void StopBGM(){
		SoundTool.StopSound();
	}
	
	public void StopSound() {
		SoundTool.StopSE();
	}
	
	public void PlaySEPending(int id, int volume){
		
	}
	
	/// <summary>
	/// Returns silently when SE is disabled, and otherwise forces the volume to 36. The source
	/// picks the SoundTool call: 1 uses PlaySoundSE, while 2 and 3 both use PlaySoundSE3.
	/// </summary>
	public void PlaySE(int id, int volume, int source = 1){
		if(!SettingManager.GetInstance().IsSEEnable()){
			return;
		}	
		
		
		volume = 36;
		
		// An id plays only under the source that lists it. PlaySE(SE_CLIP_WARNING, v) with the
		// default source 1 matches no case and plays nothing.
		switch(source){
		case 1:
			switch(id) {
			case SE_CLIP_DESTROYING:
				SoundTool.PlaySoundSE(seClipDestroying, volume, 1.0f, false);
				break;
			case SE_CLIP_FALL_GROUND:
				SoundTool.PlaySoundSE(seClipFallGround, volume, 1.0f, false);
				break;
			case SE_CLIP_DESTROY:
				SoundTool.PlaySoundSE(seClipDestroy, volume, 1.0f, false);
				break;
			case SE_CLIP_GEM_LAND:
				SoundTool.PlaySoundSE(seGemLand, volume, 1.0f, false);
				break;
			}
			break;
		case 2:
			switch(id) {
			case SE_CLIP_STAGE_COMPLETE:
				SoundTool.PlaySoundSE3(seStageComplete, volume, 1.0f, false);
				break;
			case SE_CLIP_CHAIN_OUT:
				SoundTool.PlaySoundSE3(seChainOut, volume, 1.0f, false);
				break;
			case SE_CLIP_WARNING:
				SoundTool.PlaySoundSE3(seWarning, volume, 1.0f, false);
				break;
			case SE_CLIP_CORNS:
				SoundTool.PlaySoundSE3(seCorns, volume, 1.0f, false);
				break;
			case SE_CLIP_USE_CORNS:
				SoundTool.PlaySoundSE3(seUseCorns, volume, 1.0f, false);
				break;
			case SE_CLIP_BREAK_GLASS:
				SoundTool.PlaySoundSE3(seBreakGlass, volume, 1.0f, false);
				break;
			}
			break;
		case 3:
			switch(id) {
			case SE_CLIP_MAGIC_LIGHT:
				SoundTool.PlaySoundSE3(seMagicLight, volume, 1.0f, false);
				break;
			case SE_CLIP_MAGIC_FIRE:
				SoundTool.PlaySoundSE3(seMagicFire, volume, 1.0f, false);
				break;
			case SE_CLIP_MAGIC_YELLOW:
				SoundTool.PlaySoundSE3(seMagicYellow, volume, 1.0f, false);
				break;
			case SE_CLIP_MAGIC_CLOCK:
				SoundTool.PlaySoundSE3(seMagicClock, volume, 1.0f, false);
				break;
			case SE_CLIP_MGIC_ORIG:
				SoundTool.PlaySoundSE3(seMagicOrig, volume, 1.0f, false);
				break;
			case SE_CLIP_COMBO_2:
				SoundTool.PlaySoundSE3(seCombo2, volume, 1.0f, false);
				break;
			case SE_CLIP_COMBO_3:
				SoundTool.PlaySoundSE3(seCombo3, volume, 1.0f, false);
				break;
			case SE_CLIP_COMBO_4:
				SoundTool.PlaySoundSE3(seCombo4, volume, 1.0f, false);
				break;
			case SE_CLIP_COMBO_5:
				SoundTool.PlaySoundSE3(seCombo5, volume, 1.0f, false);
				break;
			case SE_CLIP_COMBO_6:
				SoundTool.PlaySoundSE3(seCombo6, volume, 1.0f, false);
				break;
			case SE_CLIP_COMBO_7:
				SoundTool.PlaySoundSE3(seCombo7, volume, 1.0f, false);
				break;
			}
			break;		
		
		}
	}

	
	
	/**
	 * Sound effect setting, 0~1
	 */
	public static void SetSoundVolume(float volume){	
		Debug.Log("SetSoundVolume  volume="+volume);
		// Any positive value is snapped to 0.36 and passed on as 36, and 0 stays 0, so the slider
		// acts as an on/off switch.
		if (volume > 0) {
			
			volume = 0.36f;
			
		}	
		SoundTool.setVolumeSE((int)(volume*100));
	}
	
	/**
	 * Background music volume setting, 0~1
	 */
	public static void SetBGMVolume(float volume){
		Debug.Log("SetBGMVolume  volume="+volume);
		// This uses the same on/off mapping as SetSoundVolume: 0.8 becomes 36 and 0 becomes 0.
		if (volume > 0) {
			
			volume = 0.36f;
			
		}
		
		SoundTool.setVolumeBGM((int)(volume*100));
	}
	
	
	
	
	
	
	
	
}
