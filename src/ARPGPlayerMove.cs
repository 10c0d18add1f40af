using UnityEngine;

/// <summary>
/// Click-to-move character. It walks toward the clicked ground point until it arrives or hits an
/// obstacle.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class ARPGPlayerMove : MonoBehaviour
{
	private Camera myCamera;
	private Transform myTransform;
	
	private Vector3 currentMoveToPos;
	private bool hasTargetPosition = false;
	
	public int moveSpeed = 8;
	public int rotationSpeed = 8;
	public float distanceError = 0.5f;
	public float gravity = 0.4f;
	private CharacterController controller;
	private Animator animator;
	
	//raycast
	public float rayCastDisntance =  500f;
	public LayerMask  layerMask = 1 << 7; //ground layer
	
	//moved gui test, I put it because I had wiered bug
	public Rect guiRect = new Rect(10, 170, 240, 160);
	public bool guiRectYFromBottom = true;
	
	CollisionFlags collisionFlags;
	
	private bool buttonDown;
	
	
	void Start () 
	{
		myCamera = Camera.main;
		
		if (myCamera == null) 
		{
			Debug.LogError("No main camera, please add camera or set camera to MainCamera in the tag option.");
		}
		
		myTransform = transform;
		
		controller = myTransform.GetComponent<CharacterController>();
		
		try 
		{
			animator = myTransform.GetComponentInChildren<Animator>();
		} 
		catch (System.Exception e)
		{
			Debug.LogWarning("No animator attached to character." + e.Message);
		}
	}
	
	//Update character facing direction and player position
	public void Update() 
	{
		if ((Input.GetAxis ("Fire1") > 0 || Input.GetAxis("Fire2") > 0)) 
		{
			if(!isMouseHovering(Input.mousePosition, guiRect, guiRectYFromBottom))
			{
				Ray ray = myCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, rayCastDisntance, layerMask)) //only collide with ground
				{
					currentMoveToPos = hit.point;
					// Target is flattened to the character's height, so distance and facing ignore
					// height.
					currentMoveToPos.y = myTransform.position.y;
					
					// Clicks within distanceError of the character are ignored. That also keeps
					// LookRotation from getting a zero vector.
					if (Vector3.Distance(myTransform.position, currentMoveToPos) > distanceError)
					{
						hasTargetPosition = true;
					}
				}
				// Set even when the ray misses. While held, the character does not stop at
				// arrival.
				buttonDown = true;
			}
			else
			{
				buttonDown = false;
			}
		}
		else
		{
			buttonDown = false;
		}
		
		ApplyGravity();
		
		// Re-flattened every frame, since gravity changes y and MoveToPosition targets are not
		// flattened.
		currentMoveToPos.y = myTransform.position.y;
		
		if (hasTargetPosition)
		{
			// Turns rotationSpeed*deltaTime of the way each frame, about 0.13 at 8 and 60 fps.
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(currentMoveToPos - myTransform.position), rotationSpeed*Time.deltaTime);
			// Moves along the current facing, so the path curves while turning. verticalSpeed is
			// added as a per-frame displacement, without deltaTime.
			collisionFlags = controller.Move(myTransform.forward*moveSpeed*Time.deltaTime+new Vector3(0, verticalSpeed, 0));
			if (animator != null)
			{
				animator.SetBool("run", true);
			}
			
			//I had a obstrucle, so this prevent a endless movement wile charecter is sliding agains something
			if (collisionFlags.ToString().Equals("5"))
			{
				hasTargetPosition = false;
				//adding small ammount to allow "step up" if character is colliding with something
				collisionFlags = controller.Move(myTransform.forward*-1*moveSpeed*Time.deltaTime+new Vector3(0, verticalSpeed, 0));
				
				if (animator != null)
				{
					animator.SetBool("run", false);
				}
			}
			
			// Arrival counts only once the button is released.
			if (Vector3.Distance(myTransform.position, currentMoveToPos) <= distanceError && !buttonDown)
			{
				hasTargetPosition = false;
				
				if (animator != null)
				{
					animator.SetBool("run", false);
				}
			}
		}
		else
		{
			//Character movement vertically only when applying gravity
			if (verticalSpeed != 0)
				controller.Move(new Vector3(0, verticalSpeed, 0));
		}
	}
	
	bool IsGrounded() 
	{
		return controller.isGrounded;
	}
	
	private float verticalSpeed = 0.0f;

	//Controlling when is the gravity acting on the character, in this example if the character is on the ground then is gravitation reseted to 0
	//in all other cases we simply reduce vertical position of char with predefined 'gravity'
	void ApplyGravity() 
	{
		if (IsGrounded()) //The ground is on the 7 layer = 128
		{ 
			verticalSpeed = 0.0f;
		}
		else 
		{
			// At gravity 0.4 and 60 fps, downward motion grows about 0.0067 units per frame for
			// each airborne frame.
			verticalSpeed -= gravity * Time.deltaTime;
		}
	}
	
	//Sets a target for the charecter, but is upo to charecter to reach that postion, for example character must not walk onwater
	public void MoveToPosition(Vector3 target)
	{
		currentMoveToPos = target;
		
		if (Vector3.Distance(myTransform.position, currentMoveToPos) > distanceError)
		{
			hasTargetPosition = true;
		}
	}
	
	//Strict definition "here charecter must now be", it sets character position to parameter target position
	public void TeleportToPosition(Vector3 target)
	{
		myTransform.position = target;
	}
	
	//Raycast torwads the collider of pos in rect. In this case rect is gui space. Otherwise char moves to mouse position, even if an
	//gui element was in front
	public static bool isMouseHovering(Vector3 pos, Rect rect, bool yFromBottom)
	{
		// rect is a copy, so changing its y here leaves the caller's guiRect unchanged.
		float ScreenHeight = Screen.height;
		
		//invert y coordinate so upper left corner is 0,0
		float mousePosY = ScreenHeight - pos.y;
		
		if(yFromBottom)
		{
			// Converts a bottom-based y to top-based. At height 1080, y 170 becomes 910.
			rect.y = ScreenHeight - rect.y;
		}
		return rect.Contains(new Vector2(pos.x, (mousePosY)));
	}
}
