/*
 * Keeps the camera on the ball or on whoever holds it, and plays two scripted camera moves: a dunk
 * replay and a move to the result view. Each LateUpdate, while following is on, the mouse wheel
 * sets the distance and a middle-button drag orbits or tilts the camera. The yaw then comes from
 * either `y` or `final_rot_y`, the look height is picked from the ball's height and state, and the
 * camera is lerped toward a point behind the target. `Start_DunkMove` and `Start_ResultMove` start
 * coroutines that turn following off and drive the transform directly. `isFollow`, `ingDunkMove`,
 * `Time.timeScale` and `inPlay.enableThrow` are shared by both paths, so a coroutine that is cut
 * short must have them handed back, as `Start_ResultMove` does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ARPGCameraController : MonoBehaviour 
{
	
	/** The target we are following */
	public BasketBall target_BasketBall;
	
	/// <summary>
	/// When not in the tutorial, LateUpdate reads both teams each frame to decide whether to follow
	/// a ball owner instead of the ball.
	/// </summary>
	public Team team_North;
	public Team team_South;
	
	/// <summary>
	/// Reassigned every LateUpdate, so a value set from outside lasts only until the next frame.
	/// </summary>
	public Transform target;
    public bool isFollow = true;
	/** The distance in the x-z plane to the target */
    public float startingDistance = 10.0f;
    public float maxDistance = 20f; //최대 줌아웃 사이즈 설정
    public float minDistance = 3f; //최대 줌인 사이즈 설정
    public float zoomSpeed = 20f; //줌인,아웃 속도
	/** the height we want the camera to be above the target */
    public float targetHeight = 1.0f;
	/** How fast the camera will rotate around the target */
    public float camRotationSpeed = 70f;
	/** The angle up and down from the target */
    public float camXAngle = 45;
	public bool fadeObjects = false;
	public List<int> layersToTransparent = new List<int>();
	public float alpha = 0.3f;
	
    /// <summary>
    /// Camera yaw in degrees; written by the horizontal orbit and copied to or from `final_rot_y`
    /// every frame.
    /// </summary>
    private float y = 0.0f;
    public Transform myTransform; //used to cache transform
    private Transform prevHit; //used to compare objects in fading
	
	/// <summary>
	/// Tilt drag keeps `camXAngle` between these limits, from level (0) to straight down (90).
	/// </summary>
	private float maxCameraAngle = 90;
	private float minCameraAngle = 0;
	
	public float t_distance = -1.0f;
	
	public bool isTutorial;
	public BasketBall_Tutorial target_BasketBall_Tutorial;
	/// <summary>
	/// When manual rotation is off, the yaw is taken from this field every frame; when it is on,
	/// this field mirrors `y`.
	/// </summary>
	public float final_rot_y;
	/// <summary>
	/// Fraction of the remaining gap closed per second of Lerp; at 60 fps a value of 3 closes about
	/// 5% per frame.
	/// </summary>
	public float damp = 3;
	 
	
	/// <summary>
	/// Last mouse axes seen, updated only while dragging with manual rotation enabled.
	/// </summary>
	public float Mouse_X_h;
	public float Mouse_Y_v;
	
	public bool isRotateY_mouse_Manually;
	
	
	Vector3 t_position;
	public InPlayManager inPlay;

	/**
     * Camera logic on LateUpdate to only update after all character movement logic has been handled. 
     */

    Vector3 position;
    Quaternion rotation;

    /// <summary>
    /// Real time when the last dunk move ended; 0 means none has run yet, which lets the first one
    /// through.
    /// </summary>
    float prevDunkMoveTime = 0f;
    /// <summary>
    /// True while the dunk coroutine holds `Time.timeScale` and throwing.
    /// </summary>
    public bool ingDunkMove = false;
    
    void Start() 
    {
        if (!isTutorial) {
            target = target_BasketBall.transform;
        } else {
            target = target_BasketBall_Tutorial.transform;
        }

        myTransform = transform;

        myTransform.position = target.position + new Vector3(-17.3519f, 7.612793f, 7.451824f);
        // Only the y component of these angles is used; the pitch comes from `camXAngle`.
        Vector3 startAngles = new Vector3(15.5722f, 104.5079f, 0f);


        y = startAngles.y;

        if (target == null) 
        {
            Debug.LogWarning("No taget added, please add target Game object ");
        }
    }
    
    //camera main funtion, update position in LateUpdate
    void LateUpdate () 
    {
        // Coroutines set this false so LateUpdate does not fight them over the transform.
        if (!isFollow) {
            return;
        }
        if (target == null) 
        {
            //check target
            return;
        }
		//Get mouse wheel input
		float t_zoom = Input.GetAxis("Mouse ScrollWheel");
		
		//In or out zoom function
		if (t_zoom > 0)
		{
			
			// The step depends only on the sign of the wheel, not its amount: at zoomSpeed 20 and
			// 0.016 s per frame, each frame with wheel input moves 0.32 units.
			startingDistance -= Time.deltaTime * zoomSpeed;
		
			if (startingDistance < minDistance) 
			{
				startingDistance = minDistance;
			}
		}
		else if (t_zoom < 0)
		{
			startingDistance += Time.deltaTime * zoomSpeed;
			
			if (startingDistance > maxDistance) 
			{
				startingDistance = maxDistance;
			}
			
		}
		
        //Rotate camera when the middle mouse button is pressed
		if (Input.GetButton("Fire3")) 
		{

            // A drag does nothing unless manual rotation is enabled.
            if (isRotateY_mouse_Manually) {

                //Calculate mouse axis
                float t_x = Input.GetAxis("Mouse X");
                float t_y = Input.GetAxis("Mouse Y");

                Mouse_X_h = t_x;
                Mouse_Y_v = t_y;

                //Rotate camera along X axis (Horizontal)
                if (t_x > 0 && t_x > Mathf.Abs(t_y))
                {
                    myTransform.RotateAround(target.position, new Vector3(0,1,0), camRotationSpeed*Time.deltaTime);
                    // Yaw is read back from the transform so the Euler rotation rebuilt below
                    // keeps the orbit.
                    y = myTransform.eulerAngles.y;
                }
                else if (t_x < 0 && t_x < -Mathf.Abs(t_y))
                {
                    myTransform.RotateAround(target.position, new Vector3(0,1,0), -camRotationSpeed*Time.deltaTime);
                    y = myTransform.eulerAngles.y;
                }
                else if (t_y > 0 && t_y > Mathf.Abs(t_x))
                {
                    camXAngle+= camRotationSpeed*Time.deltaTime;

                    if (camXAngle > maxCameraAngle) 
                    {
                        camXAngle = maxCameraAngle;
                    }
                }
                else if (t_y < 0 && t_y < -Mathf.Abs(t_x))
                {
                    camXAngle+= -camRotationSpeed*Time.deltaTime;
                    if (camXAngle < minCameraAngle) 
                    {
                        camXAngle = minCameraAngle;
                    }
                }
            }
		}

        if (isRotateY_mouse_Manually) {
            final_rot_y = y;
        } else {
            y = final_rot_y;
        }

        if (!isTutorial) {
            // The look height rises to 2.5 only when the ball is above 2.5 and shooting or free;
            // otherwise it is 1.
            if (target_BasketBall.transform.position.y > 2.5f) {
                if (target_BasketBall.state == StateDictionary.BallState.SHOOTING_BALL ||
                    target_BasketBall.state == StateDictionary.BallState.FREE) {
                    targetHeight = 2.5f;
                } else {
                    targetHeight = 1.0f;
                }
            } else {
                targetHeight = 1.0f;
            }
        } else {
            if (target_BasketBall_Tutorial.transform.position.y > 2.5f) {
                if (target_BasketBall_Tutorial.state == StateDictionary.BallState.SHOOTING_BALL ||
                    target_BasketBall_Tutorial.state == StateDictionary.BallState.FREE) {
                    targetHeight = 2.5f;
                } else {
                    targetHeight = 1.0f;
                }
            } else {
                targetHeight = 1.0f;
            }
        }
		
        // The rotation is rebuilt from pitch and yaw each frame with no roll, replacing whatever
        // RotateAround left.
        Quaternion rotation = Quaternion.Euler(camXAngle, y, 0);
		myTransform.rotation = rotation;

        if (!isTutorial) {
            // South is checked first, so if both teams report the ball, South's owner is followed.
            if (team_South.havingBall) {
                target = team_South.ballOwner.transform;
            } else if (team_North.havingBall) {
                target = team_North.ballOwner.transform;
            } else {
                target = target_BasketBall.transform;
            }
        } else {
            target = target_BasketBall_Tutorial.transform;
        }
		//calculate new position 
		Vector3 t_position = (rotation * Vector3.forward * startingDistance)+new Vector3(0,-1*targetHeight,0);
        // The target's own height is dropped, so with the numbers above the camera aims for y
        // 8.07, 7.07 units back horizontally.
        position = new Vector3(target.position.x, 0f, target.position.z) - t_position;
		
		//set camera to new position
        transform.position = Vector3.Lerp(transform.position, position, damp * Time.deltaTime);
	}

    /// <summary>
    /// Puts the camera exactly on the target and turns following back on; LateUpdate then lerps it
    /// back out to the orbit distance, keeping the current heading.
    /// </summary>
    public void Set_Trans() {
        isFollow = true;
        if (!isTutorial) {
            target = target_BasketBall.transform;
        } else {
            target = target_BasketBall_Tutorial.transform;
        }
        myTransform = transform;
        myTransform.position = target.position;
        y = myTransform.eulerAngles.y;
    }

	
	public void Start_ResultMove(bool win, bool draw, int basicRewardCoin)
	{
		// This also ends a running dunk replay before its closing steps, so game time and
		// throwing are given back here; the result move takes the camera from where it is.
		StopAllCoroutines();
		if (ingDunkMove) {
			Time.timeScale = 1f;
			ingDunkMove = false;
			inPlay.enableThrow = true;
		}
		// At speed 0.5, moveRate reaches 1 once `RealTime.deltaTime` totals 2.
		StartCoroutine(Co_ResultMove(0.5f, win, draw, basicRewardCoin));
	}
	
	IEnumerator Co_ResultMove(float speed, bool win, bool draw, int basicRewardCoin)
	{
		// Following is not turned back on here; the camera stays at the result view.
		isFollow = false;
		
		Vector3 moveStartPos = transform.position;
		Vector3 moveEndPos = new Vector3(-7f, 1.5f, 0f); 
		Vector3 lookTarget = new Vector3(0f, 1.5f, 0f); 
		// The end point sits at x -7, mirrored to +7 when the user's goal is the north team.
		if (inPlay.curUserTeamGoal == StateDictionary.TeamID.NORTH_TEAM) {
			moveEndPos.x *= -1f;
		}

		float moveRate = 0f;
        Quaternion toLook = Quaternion.LookRotation(lookTarget - moveEndPos);
		Quaternion fromLook = transform.rotation;
		while(true)
		{
			// While a popup is shown, the loop only yields, so the move pauses without losing
			// progress.
			if(!inPlay.isShowingExitPopUp && !inPlay.isShowingPausePopUp) {

				moveRate = Mathf.Clamp(moveRate + RealTime.deltaTime * speed, 0f, 1f);
				// `Vector3.Slerp` interpolates the positions as vectors from the world origin, so
				// the camera arcs rather than travelling straight.
				transform.position = Vector3.Slerp(moveStartPos, moveEndPos, moveRate);
				transform.rotation = Quaternion.Lerp (fromLook, toLook, moveRate);
				
				if(moveRate >= 1f)
				{
					moveRate = 0f;
					break;
				}
			}
			yield return null;
		} //while end
		
		// The result UI is shown only after the move completes.
		inPlay.root_InGameUI.Show_Result(win, draw, basicRewardCoin);
	}
	
	public bool Start_DunkMove()
	{
        // A 20-second real-time cooldown, measured from the end of the last dunk move. Returns
        // whether a move was started.
        if (Time.realtimeSinceStartup - prevDunkMoveTime >= 20f || prevDunkMoveTime <= 0f) {
            StartCoroutine(Co_DunkMove(0.7f));
            return true;
        }
        return false;
	}
	
	IEnumerator Co_DunkMove(float speed)
	{
        ingDunkMove = true;
		isFollow = false;
        if (!isTutorial) {
            inPlay.enableThrow = false;
        }

		Vector3 moveStartPos = transform.position;
        Vector3 moveEndPos;
        if (!isTutorial) {
            moveEndPos = target_BasketBall.transform.position;
        } else {
            moveEndPos = target_BasketBall_Tutorial.transform.position;
        }
		// The camera ends on the opposite side in x from the ball, at height 1.5, keeping the
		// ball's z.
		if(moveEndPos.x < 0f) {
			moveEndPos.x = 7f;
		} else {
			moveEndPos.x = -7f;
		}
		moveEndPos.y = 1.5f; 
		
		float moveRate = 0f;

        if (!isTutorial) {
            // Waits until the ball rises to 3 before freezing time, so the replay frames the ball
            // high.
            while (target_BasketBall.transform.position.y < 3f) {
                yield return null;
            }
        } else {
            while (target_BasketBall_Tutorial.transform.position.y < 3f) {
                yield return null;
            }
        }
		// Freezes scaled time, so the loops below advance with `RealTime.deltaTime`.
		Time.timeScale = 0f;

        Quaternion toLook;
        if (!isTutorial) {
            toLook = Quaternion.LookRotation(target_BasketBall.transform.position - transform.position);
        } else {
            toLook = Quaternion.LookRotation(target_BasketBall_Tutorial.transform.position - transform.position);
        }

        Quaternion fromLook = transform.rotation;

		while(true)
		{
			// At rate 2 the turn finishes once `RealTime.deltaTime` totals 0.5; unlike the later
			// loops, it does not pause for popups.
			moveRate = Mathf.Clamp(moveRate + RealTime.deltaTime * 2f, 0f, 1f);
			transform.rotation = Quaternion.Lerp (fromLook, toLook, moveRate);
			
			if(moveRate >= 1f)
			{
				moveRate = 0f;
				break;
			}
			yield return null;
		} //while end

		while(true)
		{
            if (!isTutorial) {
                if(!inPlay.isShowingExitPopUp && !inPlay.isShowingPausePopUp) {
                    moveRate = Mathf.Clamp(moveRate + RealTime.deltaTime * speed, 0f, 1f);
                    transform.position = Vector3.Slerp(moveStartPos, moveEndPos, moveRate);
                    // Keeps the camera facing the ball while it swings around it.
                    transform.forward = (target_BasketBall.transform.position - transform.position);
                    if(moveRate >= 1f)
                    {
                        moveRate = 0f;
                        break;
                    }
                }
            } else {
                moveRate = Mathf.Clamp(moveRate + RealTime.deltaTime * speed, 0f, 1f);
                transform.position = Vector3.Slerp(moveStartPos, moveEndPos, moveRate);
                transform.forward = (target_BasketBall_Tutorial.transform.position - transform.position);
                if(moveRate >= 1.0f)
                {
                    moveRate = 0f;
                    break;
                }
            }
			yield return null;
		} //while end
		// Time resumes here, then the camera holds still until `RealTime.deltaTime` totals 1.5
		// while play continues.
		Time.timeScale = 1f;
		
		moveRate = 0f;
		while(true)
		{
            if (!isTutorial) {
                if(!inPlay.isShowingExitPopUp && !inPlay.isShowingPausePopUp) {
                    moveRate += RealTime.deltaTime;
                    if(moveRate >= 1.5f)
                    {
                        moveRate = 0f;
                        break;
                    }
                }
            } else {
                moveRate += RealTime.deltaTime;
                if(moveRate >= 1.5f)
                {
                    moveRate = 0f;
                    break;
                }
            }
			yield return null;
		} //while end

		Time.timeScale = 1f;

        // Stamping the time at the end makes the cooldown count from when the replay finished.
        prevDunkMoveTime = Time.realtimeSinceStartup;

		transform.position = moveStartPos;
        ingDunkMove = false;
        if (!isTutorial) {
            inPlay.enableThrow = true;
        }
        // Hands control back to following, starting from the ball's position.
        Set_Trans();
	}

}
