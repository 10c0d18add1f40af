/*
 * Plays one-shot effects chosen by the nested SoundClipType_Simple enum and one music clip,
 * bgm_Lobby_New, through two AudioSource components. OnEnable, not Awake, registers the static
 * instance and copies the music and sound flags and volumes from Account_Manager's game data into
 * public fields. Playback itself reads those flags from the game data on each call. Most static
 * methods forward to the registered instance and do nothing while it is null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sound_Manager_Simple : MonoBehaviour
{
	public enum SoundClipType_Simple
	{
		SoundClipType_None,
		SoundClipType_Focused_Player_Selector,
		SoundClipType_Insert_Coin,
	}

	[System.Serializable]
	public class SoundClipInfo_Simple
	{
		public SoundClipType_Simple				clipType;		//재생하고 싶은 사운드의 타입을 선택 합니다.
		public AudioClip						clip;					//재생하고 싶은 사운드를 선택 합니다.
	}

	/// <summary>
	/// Looked up front to back; with duplicate clipType entries only the first counts, and a
	/// missing entry or null clip plays nothing.
	/// </summary>
	public List<SoundClipInfo_Simple> soundInfoList	= new List<SoundClipInfo_Simple> ();

	public AudioSource									source_BGM;
	public AudioSource									source_Effect;

	public AudioClip										bgm_Lobby_New;

	private static Sound_Manager_Simple instance = null;

	public bool												_Is_Music_ON;
	public bool												_Is_Sound_ON;
	
	public float											_Volume_Music;
	public float											_Volume_Sound;

	void Awake()
	{
	}

	void OnEnable()
	{
		// Reassigned on every enable, so with several copies the most recently enabled one
		// receives the static calls.
		instance	= this;

		// A snapshot taken at enable time; later changes to gameData reach these fields only on
		// the next OnEnable.
		_Is_Music_ON	= Account_Manager.instance.gameData.Is_Music_ON;
		_Is_Sound_ON	= Account_Manager.instance.gameData.Is_Sound_ON;
		
		_Volume_Music	= Account_Manager.instance.gameData.Volume_Music;
		_Volume_Sound	= Account_Manager.instance.gameData.Volume_Sound;
	}

	void Start()
	{		
	}

	// 이펙트 사운드
	private void _PlaySound_Effect(SoundClipType_Simple clipType)
	{
		SoundClipInfo_Simple foundClip = soundInfoList.Find(x => x.clipType == clipType);
		if (foundClip == null || foundClip.clip == null)
		{
			return ;
		}

		// Read from gameData at play time, not from _Is_Sound_ON.
		if(false == Account_Manager.instance.gameData.Is_Sound_ON)
		{
			return ;
		}
				
		source_Effect.PlayOneShot(foundClip.clip);
	}

	// PlaySound_Effect
	public static void PlaySound_Effect(Sound_Manager_Simple.SoundClipType_Simple clipType)
	{
		if (instance == null)
		{
			return ;
		}
		
		instance._PlaySound_Effect(clipType);
	}

	IEnumerator Co_DelayPlaySound_Effect(Sound_Manager_Simple.SoundClipType_Simple clipType, float delayTime )
	{
		// The coroutine lives on this component, so deactivating it before delayTime elapses drops
		// the effect.
		yield return new WaitForSeconds(delayTime);
		_PlaySound_Effect(clipType);
	}
	
	public static void DelayPlaySound_Effect(Sound_Manager_Simple.SoundClipType_Simple clipType, float delayTime)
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

	//////////////////////////////////////////////////////////
	public static void PlaySound_LobbyBGM()
	{
		if (instance == null)
		{
			return ;
		}
		
		instance._PlaySound_BGM( instance.bgm_Lobby_New);
	}
	
	// BGM은 꼭 하나만 있어야 하기 때문에 기존에 있던 BGM은 정지 시키고 요청 BGM을 바꿔 재생시킨다.
	private void _PlaySound_BGM(AudioClip clip)
	{
		// Music off returns before _Stop_BGM, so a track already playing continues.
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

	public static bool Is_Playing_BGM()
	{
		// Goes through instance without a null check, so an enabled Sound_Manager_Simple must have
		// registered first.
		return instance._Is_Playing_BGM();
	}
	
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

	/// <summary>
	/// Sets only the two source volumes; _Volume_Music and _Volume_Sound keep the values copied in
	/// OnEnable.
	/// </summary>
	public static void SetVolume_All (float vol)
	{
		SetVolume_BGM (vol);
		SetVolume_Effect (vol);
	}
}
