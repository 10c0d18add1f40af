/*
 * Turns keyboard input into game events while a match runs. GameStart adds Input_Keyboard to a
 * delegate that Update calls every frame, and GameEnd clears it, so input only flows between the
 * two calls. Each frame the axes become a move event and the mapped keys become action events, all
 * passed to UI_GameEvent.Instance.
 */
using UnityEngine;

public class Input_Manager : MonoBehaviour {
	public static Input_Manager Instance;
	public GameObject virtualPad;
	System.Action  inputDelegate;
	void Awake()
	{
		// Each Awake overwrites the static instance, so the last one to wake is the one others
		// reach.
		Instance = this;
	}

	// Use this for initialization
	void Start () {

	}

    public void GameStart()
    {
		// Each call adds one more subscription, and GameEnd's null assignment removes every one.
		inputDelegate += Input_Keyboard;
		if(virtualPad != null) {
			virtualPad.SetActive(true);
		}
    }
    public void GameEnd()
    {
		inputDelegate	= null;
		if(virtualPad != null) {
			virtualPad.SetActive(false);
		}
    }
	// Update is called once per frame
	void Update () {
		// Nothing runs before GameStart or after GameEnd, because the delegate is null then.
		if(inputDelegate != null)   inputDelegate();
	}

	bool	prevPressed = false;
	void Input_Keyboard()
	{
		// Input is dropped until the event hub exists.
		if(UI_GameEvent.Instance == null) {
			return;
		}
		//------------------------moving
		Vector3 direction 	= Vector3.zero;
		direction.x = Input.GetAxis("Vertical");
		// The vertical axis drives x and the negated horizontal axis drives y.
		direction.y = -1f * Input.GetAxis("Horizontal");
		// The sum of absolute axis values sets the dead zone. For example, vertical 0.2 and
		// horizontal 0.15 sum to 0.35, which passes the 0.3 threshold, and normalising gives (0.8,
		// -0.6).
		float 	delta		= (Mathf.Abs(direction.x) + Mathf.Abs(direction.y));

		if(delta >= 0.3f) { 
			direction.Normalize();
			UI_GameEvent.Instance.DistributeDelegate_Move(direction, true);
			prevPressed = true;
		}
		else {
			// Only the first frame below the threshold sends a stop event, so there is one (zero,
			// false) per release.
			if(prevPressed) {
				UI_GameEvent.Instance.DistributeDelegate_Move(Vector3.zero, false);
			}
			prevPressed = false;
			
		}
		//------------------------
		if(Input.GetKeyUp(KeyCode.A)) {
			// Because of the else-if, releasing A suppresses the B check in the same frame.
			UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_Abutton);
		}
		else if(Input.GetKeyUp(KeyCode.S) || Input.GetKeyDown(KeyCode.Keypad0)) {
			UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_Bbutton);
		}
		
		if(Input.GetKeyDown(KeyCode.D)) {
			UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_CbuttonPress);
		}
		else if(Input.GetKeyUp(KeyCode.D)) {
			UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_CbuttonRelese);
		}

		if(Input.GetKeyDown(KeyCode.Space)) {
			UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_DbuttonPress);
		}
		else if(Input.GetKeyUp(KeyCode.Space)) {
			UI_GameEvent.Instance.DistributeDelegate_Action(UIEventEnum_Action.UIGameEvent_DbuttonRelese);
		}
	}
}
