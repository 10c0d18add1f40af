using UnityEngine;
using System.Collections;

/// <summary>
/// The on-screen move stick and buttons, sent through UI_GameEvent like the keys, and the booster
/// gauge, which drains while the booster is on and refills while it is off.
/// </summary>
public class UI_JoyStick : MonoBehaviour {

	public float boosterGage;
	const float boosterUseSpeed = 0.25f;	// gauge a second while boosting
	const float boosterFillSpeed = 0.1f;	// gauge a second while not
	public UISprite sprite_BoosterGage;

	public Transform thumb;
	const float radius = 60f;		// how far the thumb moves, in pixels
	const float tapTime = 0.1f;	// how long a tap on a button lasts

	Vector3 dragOffset;
	bool isBoosting;
	bool isRegistered;

	public void Start_BoosterGage()
	{
		boosterGage = 1f;
		isBoosting = false;
		if (!isRegistered)
		{
			UI_GameEvent.Instance.RegisterDelegate_Action(UIEvent_Action);
			isRegistered = true;
		}
		StopAllCoroutines();
		StartCoroutine(Co_BoosterGage());
	}

	void UIEvent_Action(UIEventEnum_Action action)
	{
		if (action == UIEventEnum_Action.UIGameEvent_DbuttonPress)
			isBoosting = true;
		else if (action == UIEventEnum_Action.UIGameEvent_DbuttonRelese)
			isBoosting = false;
	}

	IEnumerator Co_BoosterGage()
	{
		while (true)
		{
			if (isBoosting)
			{
				boosterGage -= boosterUseSpeed * Time.deltaTime;
				if (boosterGage <= 0f)
				{
					boosterGage = 0f;
					Send_Action(UIEventEnum_Action.UIGameEvent_DbuttonRelese);
					isBoosting = false;
				}
			}
			else
			{
				boosterGage = Mathf.Clamp(boosterGage + boosterFillSpeed * Time.deltaTime, 0f, 1f);
			}
			sprite_BoosterGage.fillAmount = boosterGage;
			yield return null;
		}
	}

	// ---- the stick ----

	void OnPress(bool isPressed)
	{
		if (!isPressed)
		{
			dragOffset = Vector3.zero;
			thumb.localPosition = Vector3.zero;
			UI_GameEvent.Instance.DistributeDelegate_Move(Vector3.zero, false);
		}
	}

	/// <summary>
	/// Screen up is the keyboard's up arrow and screen right its right arrow; under a third of the
	/// radius nothing moves.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		dragOffset += new Vector3(delta.x, delta.y, 0f);
		if (dragOffset.magnitude > radius)
			dragOffset = dragOffset.normalized * radius;
		thumb.localPosition = dragOffset;
		if (dragOffset.magnitude < radius * 0.3f)
			return;

		Vector3 direction = new Vector3(dragOffset.y, -dragOffset.x, 0f);
		direction.Normalize();
		UI_GameEvent.Instance.DistributeDelegate_Move(direction, true);
	}

	// ---- the buttons ----

	public void ButtonDelegate_A()
	{
		Send_Action(UIEventEnum_Action.UIGameEvent_Abutton);
	}

	public void ButtonDelegate_B()
	{
		Send_Action(UIEventEnum_Action.UIGameEvent_Bbutton);
	}

	// A tap: pressed, then let go a finger's tap later (a shot released early). A release within
	// 0.05 s of the press would be a pump fake (AIStateShoot).
	public void ButtonDelegate_C()
	{
		Send_Action(UIEventEnum_Action.UIGameEvent_CbuttonPress);
		StartCoroutine(Co_ReleaseC(Time.realtimeSinceStartup));
	}

	IEnumerator Co_ReleaseC(float pressTime)
	{
		while (Time.realtimeSinceStartup - pressTime < tapTime)
			yield return null;
		Send_Action(UIEventEnum_Action.UIGameEvent_CbuttonRelese);
	}

	// Booster on with a full enough gauge, off at the next tap.
	public void ButtonDelegate_D()
	{
		if (isBoosting)
			Send_Action(UIEventEnum_Action.UIGameEvent_DbuttonRelese);
		else if (boosterGage > 0f)
			Send_Action(UIEventEnum_Action.UIGameEvent_DbuttonPress);
	}

	void Send_Action(UIEventEnum_Action action)
	{
		UI_GameEvent.Instance.DistributeDelegate_Action(action);
	}
}
