/*
 * Names the effect sounds that callers pass to Sound_Manager.PlaySound_Effect; the members are
 * sorted by name and numbered from 0 in that order.
 */
using UnityEngine;

/// <summary>
/// An effect sound of Sound_Manager.
/// </summary>
public enum SoundClipType
{
	SoundClipType_AlaramFinish,
	SoundClipType_AlarmCount,
	SoundClipType_AlarmCount2,
	SoundClipType_BallCheck,
	SoundClipType_Change,
	SoundClipType_Cheer1,
	SoundClipType_Cheer2,
	SoundClipType_Cheer3,
	SoundClipType_ComboFail,
	SoundClipType_ComboOk,
	SoundClipType_DoubleClutch,
	SoundClipType_Dribble,
	SoundClipType_DunkTwoHand,
	SoundClipType_EndLost,
	SoundClipType_EndWin,
	SoundClipType_FeverShootingOk,
	SoundClipType_FeverStart,
	SoundClipType_Jump,
	SoundClipType_LevelUpFail,
	SoundClipType_LevelUpSuccess,
	SoundClipType_LevelUpTry,
	SoundClipType_Pass,
	SoundClipType_Receive,
	SoundClipType_Shooting,
	SoundClipType_ShootingBackBoard,
	/// <summary>
	/// BasketBall plays ShottingBounce when a ball in its shooting state hits a Goal collider, and
	/// ShottingOk on a made shot.
	/// </summary>
	SoundClipType_ShottingBounce,
	SoundClipType_ShottingOk,
	SoundClipType_Start,
	SoundClipType_Steal,
}
