/*
 * Plays game audio through three AudioSource components on one scene instance: one-shot effects
 * looked up by SoundClipType in an inspector list, a main music track, and a second track used
 * only for the fever clip. Awake stores the instance in a static field. While that field is null,
 * every public static method does nothing, except GetVolume, which returns 0. Effect and music
 * playback read the on/off flags from Account_Manager's game data at the moment of each call, so
 * that manager must exist by then. SwitchVolume_All also keeps a toggled volume in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SoundClipInfo
{
	public SoundClipType				clipType;		//재생하고 싶은 사운드의 타입을 선택 합니다.
	public AudioClip						clip;					//재생하고 싶은 사운드를 선택 합니다.
}

public class Sound_Manager : MonoBehaviour
{
	/// <summary>
	/// Searched front to back, so if two entries share a clipType only the first is used; a type
	/// with no entry or a null clip plays nothing.
	/// </summary>
	public List<SoundClipInfo> soundInfoList	= new List<SoundClipInfo> ();

	public AudioSource									source_BGM;
	public AudioSource									source_Effect;
	public AudioSource									source_BGM2;

	public AudioClip										bgm_InGame;
	public AudioClip										bgm_Win;
	public AudioClip										bgm_Lose;
	
	public AudioClip										bgm_Fever;

	/// <summary>
	/// Assigned in Awake, so if several Sound_Manager objects wake, the static calls reach the one
	/// that woke last.
	/// </summary>
	private static Sound_Manager instance = null;

	void Awake()
	{
		instance	= this;
	}

	void Start()
	{		
	}

	// 이펙트 사운드
	private void _PlaySound_Effect(SoundClipType clipType)
	{
		SoundClipInfo foundClip = soundInfoList.Find(x => x.clipType == clipType);
		if (foundClip == null || foundClip.clip == null)
		{
			return ;
		}

		// Checked after the lookup, so a missing clip and muted effects both end silently.
		if(false == Account_Manager.instance.gameData.Is_Sound_ON)
		{
			return ;
		}
		
		// PlayOneShot layers the clip over any effect already sounding on source_Effect instead of
		// replacing it.
		source_Effect.PlayOneShot(foundClip.clip);
	}

	// PlaySound_Effect
	public static void PlaySound_Effect(SoundClipType clipType)
	{
		if (instance == null)
		{
			return ;
		}
		
		instance._PlaySound_Effect(clipType);
	}

	/// <summary>
	/// Runs on this component, so deactivating or destroying it before delayTime ends drops the
	/// effect; the sound flag is read when the delay ends, not when the effect was requested.
	/// </summary>
	IEnumerator Co_DelayPlaySound_Effect(SoundClipType clipType, float delayTime )
	{
		yield return new WaitForSeconds(delayTime);
		_PlaySound_Effect(clipType);
	}
	
	public static void DelayPlaySound_Effect(SoundClipType clipType, float delayTime)
	{
		if (instance == null)
		{
			return ;
		}
		
		instance.StartCoroutine(instance.Co_DelayPlaySound_Effect(clipType, delayTime));
	}
	
	// 배경음악 정지
	public static void Stop_BGM()
	{
		if (instance == null)
		{
			return ;
		}
		
		instance._Stop_BGM();
	}

	// 배경음악 정지
	public static void Stop_BGM2()
	{
		if (instance == null)
		{
			return ;
		}
		
		instance.source_BGM2.Stop();
		// With the clip cleared, a later Play on this source is silent until a new clip is
		// assigned.
		instance.source_BGM2.clip	= null;
	}	
	
	/// <summary>
	/// Looks only at source_BGM; the fever track on source_BGM2 is not counted.
	/// </summary>
	public bool _Is_Playing_BGM()
	{
		bool isPlaying	= false;
		if(true == source_BGM.isPlaying)
		{
			isPlaying	= true;
		}
		return isPlaying;
	}

	void _Pause_BGM()
	{		
		source_BGM.Pause ();
	}	
	
	void _Resume_BGM()
	{
		source_BGM.UnPause();
	}

	//////////////////////////////////////////////////////////
	public static void PlaySound_InGameBGM( )
	{
		if (instance == null)
		{
			return ;
		}
		
		instance._PlaySound_BGM( instance.bgm_InGame);
	}
	
	public static void PlaySound_InGameBGMWin( )
	{
		if (instance == null)
		{
			return ;
		}
		
		instance._PlaySound_BGM( instance.bgm_Win);
	}
	
	public static void PlaySound_InGameBGMLose( )
	{
		if (instance == null)
		{
			return ;
		}
		
		instance._PlaySound_BGM( instance.bgm_Lose);
	}
	//////////////////////////////////////////////////////////
	// Fever time
	public static void PlaySound_InGameBGMFever( )
	{
		// With music off nothing plays, as in _PlaySound_BGM.
		if (instance == null || false == Account_Manager.instance.gameData.Is_Music_ON)
		{
			return ;
		}
		
		// Stopping first restarts the fever clip from its beginning if it was already playing;
		// source_BGM is left untouched, so any main track keeps playing alongside.
		Stop_BGM2 ();
		instance.source_BGM2.clip	= instance.bgm_Fever;
		instance.source_BGM2.Play();
	}

	// BGM은 꼭 하나만 있어야 하기 때문에 기존에 있던 BGM은 정지 시키고 요청 BGM을 바꿔 재생시킨다.
	private void _PlaySound_BGM(AudioClip clip)
	{
		// With music off, the current track is not stopped either, so whatever is on source_BGM
		// keeps playing.
		if(false == Account_Manager.instance.gameData.Is_Music_ON)
		{
			return ;
		}
		
		// BGM은 꼭 하나만 있어야 합니다.
		_Stop_BGM();
		
		source_BGM.clip	= clip;
		source_BGM.Play();
	}

	private void _Stop_BGM()
	{
		source_BGM.Stop();
		source_BGM.clip	= null;
	}
	
	public static void SetVolume_BGM (float vol)
	{
		if (instance == null)
		{
			return ;
		}
		
		instance.source_BGM.volume = vol;
	}

	public static void SetVolume_Effect (float vol)
	{
		if (instance == null)
		{
			return ;
		}
		
		instance.source_Effect.volume = vol;
	}

	public static void SetVolume_All (float vol)
	{
		SetVolume_BGM (vol);
		SetVolume_Effect (vol);

		// SetVolume_BGM and SetVolume_Effect check instance themselves; the fever source needs its
		// own check.
		if (instance != null)
		{
			instance.source_BGM2.volume = vol;
		}
	}

	public static float GetVolume()
	{
		if (instance == null)
		{
			return 0.0f;
		}
		
		// Reports only the main music volume, which matches the other sources only after
		// SetVolume_All.
		return instance.source_BGM.volume;
	}

	public static void SwitchVolume_All()
	{
		if (instance == null)
		{
			return ;
		}
		
		// Toggles between exactly 0 and 1 based on the stored "Sound" value, not the live volume;
		// a missing key counts as 1, so the first call mutes. Example: stored 0.4 becomes 0,
		// stored 0 becomes 1, and the result goes to all three sources and back to PlayerPrefs.
		float vol = PlayerPrefs.GetFloat("Sound", 1.0f);
		
		if(vol > 0)
		{
			vol = 0;
		}
		else
		{
			vol = 1;
		}
		
		SetVolume_All(vol);
		PlayerPrefs.SetFloat("Sound", vol);
	}
}
