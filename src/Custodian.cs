/*
 * Keeps the sound, effect and push on/off flags in static fields, mirrored to PlayerPrefs as plain
 * ints (1 on, 0 off), and applies them to background music and effect volume. Start seeds each
 * missing key with 1, loads existing ones, and copies the inspector-assigned AudioSource into the
 * static audioBGM, which the static SwitchSound methods use, so they need Start to have run first.
 */
using UnityEngine;

public class Custodian : Singleton<Custodian> {
	
	private const string PREFABKEY_SOUND_ON = "Custodian_SOUND";
	private const string PREFABKEY_EFFECT_ON = "Custodian_EFFECT";
	private const string PREFABKEY_PUSH_ON = "Custodian_PUSH";
	
	public static bool IsSoundOn = true;
	public static bool IsEffectOn = true;
	public static bool IsPushOn = true;
	
	public AudioSource getAudioBGM;
	/// <summary>
	/// Static copy of getAudioBGM so the static methods can reach the music player without an
	/// instance.
	/// </summary>
	public static AudioSource audioBGM;
	public void Start () {
		
		if(!PlayerPrefs.HasKey(PREFABKEY_SOUND_ON)) {
			IsSoundOn = true;
			PlayerPrefs.SetInt(PREFABKEY_SOUND_ON, 1);
		} else {
			// Any stored value other than 1 reads as off.
			IsSoundOn = PlayerPrefs.GetInt(PREFABKEY_SOUND_ON) == 1;
		}
		
		if(!PlayerPrefs.HasKey(PREFABKEY_EFFECT_ON)) {
			IsEffectOn = true;
			PlayerPrefs.SetInt(PREFABKEY_EFFECT_ON, 1);
		} else {
			IsEffectOn = PlayerPrefs.GetInt(PREFABKEY_EFFECT_ON) == 1;
		}
		
		if(!PlayerPrefs.HasKey(PREFABKEY_PUSH_ON)) {
			IsPushOn = true;
			PlayerPrefs.SetInt(PREFABKEY_PUSH_ON, 1);
		} else {
			IsPushOn = PlayerPrefs.GetInt(PREFABKEY_PUSH_ON) == 1;
		}
		
		audioBGM = getAudioBGM;
		if(IsSoundOn) {
			audioBGM.Play();
		}
	}
	#region Custodian Configs
	
	
	/// <summary>
	/// Toggle form: flips the flag, then saves it and starts or stops the music through the bool
	/// overload.
	/// </summary>
	public static void SwitchSound() {
		SwitchSound(!IsSoundOn);
	}
	public static void SwitchSound(bool _on) {
		IsSoundOn = _on;
		
		PlayerPrefs.SetInt(PREFABKEY_SOUND_ON, _on ? 1 : 0);
		
        if(IsSoundOn) {
			audioBGM.Play();
		} else {
			audioBGM.Stop();
		}
	}
	
	public static void SwitchEffect() {
		SwitchEffect(!IsEffectOn);
	}
	/// <summary>
	/// Turning effects on sets fixed levels, 0.6 for NGUI sounds and 0.5 for GameManger's
	/// EffectSound, rather than restoring earlier ones.
	/// </summary>
	public static void SwitchEffect(bool _on) {
		IsEffectOn = _on;
		
		PlayerPrefs.SetInt(PREFABKEY_EFFECT_ON, _on ? 1 : 0);
		
		if(IsEffectOn) {
			NGUITools.soundVolume = 0.6f;
			GameManger.GetInstance.EffectSound.volume = 0.5f;
		} else {
			NGUITools.soundVolume = 0f;
			GameManger.GetInstance.EffectSound.volume = 0f;
		}
	}
	
	public static void SwitchPush() {
		SwitchPush(!IsPushOn);
	}
	/// <summary>
	/// Only the flag and its stored value change; no audio is touched.
	/// </summary>
	public static void SwitchPush(bool _on) {
		IsPushOn = _on;
		
		PlayerPrefs.SetInt(PREFABKEY_PUSH_ON, _on ? 1 : 0);
	}
	
	#endregion
}
