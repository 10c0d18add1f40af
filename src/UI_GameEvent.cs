/*
 * Relays UI input to subscribers over two channels, movement vectors and discrete actions. Other
 * code adds or removes handlers, and UI controls call the Distribute methods to invoke them. The
 * enableEvent flag blocks both channels, and movement is remapped from screen axes to ground axes
 * before delivery.
 */
using UnityEngine;

public class UI_GameEvent : MonoBehaviour
{
	/*******************add delegate ***************/
	System.Action<Vector3, bool> delegate_Move;
	System.Action<UIEventEnum_Action>
			delegate_Action;
	/*******************add delegate ***************/

	public static UI_GameEvent Instance;

	void Awake()
	{
        // A later Awake overwrites this, so with several instances only the last one is reachable
        // through Instance.
        Instance = this;
        
    }


    /***************for test ******************/
    public float test_MoveDir_x;
    public float test_MoveDir_y;
    /***************for test ******************/ 

    public bool                             enableEvent = true;
    
    //add move event
    public void RegisterDelegate_Move(System.Action<Vector3, bool> del)
	{
		// Adding the same handler twice makes it run twice per event, and each -= removes one
		// copy.
		delegate_Move += del;
	}
	public void RemoveDelegate_Move(System.Action<Vector3, bool> del)
	{
		delegate_Move -= del;
	}
	//distribute move event
	public void DistributeDelegate_Move(Vector3 moveDir, bool pressed)
	{
        // Returning here also skips the test fields, so they keep the last values recorded while
        // events were enabled.
        if (!enableEvent)
            return;

        /***************for test ******************/
        test_MoveDir_x = moveDir.x;
        test_MoveDir_y = moveDir.y;
        /***************for test ******************/

        if (delegate_Move != null)
		{
            #region rollin_camera
            // For example, input (0.3, 0.8, 0) becomes (-0.3, 0, -0.8); z must be read from y
            // before y is set to zero.
            moveDir.x = -moveDir.x;
            moveDir.z = -moveDir.y;
            moveDir.y = 0;
            #endregion
            delegate_Move(moveDir, pressed);
		}
	}


	//add action event
	public void RegisterDelegate_Action(System.Action<UIEventEnum_Action> del)
	{
		delegate_Action += del;
	}
	public void RemoveDelegate_Action(System.Action<UIEventEnum_Action> del)
	{
		delegate_Action -= del;
	}

	//distribute action event
	public void DistributeDelegate_Action(UIEventEnum_Action action)
	{
        if (!enableEvent)
            return;

        // The check is needed because invoking a delegate with no subscribers throws.
        if (delegate_Action != null)
		{
			delegate_Action(action);
		}
	}
}
