/*
 * Moves the character along a circle of radius Radius around the origin, has the camera follow it,
 * and lets it tie a rope and then jump across to the top of the circle. Button clicks reach
 * checkButton, which only sets target_angle and flags. Every time_rate seconds, Update steps angle
 * toward the target and stops it at two blocked arcs. When the walk ends, Update calls oddyStop,
 * which finishes a pending rope tie or scene exit. Quest variables in engine link this class to
 * other scripts: it sets 60 and 61, and it starts the jump when variable 62 becomes nonzero.
 */
using UnityEngine;

public class S1E2_minigame_ship : MonoBehaviour 
{
	public GameObject oddy;
	private Vector2 _centre=Vector2.zero;//Circle centre
	private float RotateSpeed = 5f;
	private float Radius = 2.8f;
	/// <summary>
	/// Position on the circle in radians, kept within -π..π. The world offset is (sin, cos)·Radius,
	/// so π is the bottom (0,-2.8) and 0 is the top.
	/// </summary>
	private float angle= 3.14f;//Initial angle
	/// <summary>
	/// Angle where the current walk ends; it equals angle while standing.
	/// </summary>
	private float target_angle;
	/// <summary>
	/// Update's body runs at most once per 0.03 s, so the per-step amounts below are per tick, not
	/// per frame.
	/// </summary>
	private float time_rate=0.03f;
	private float time_counter; 
	
	private bool goingToExit;
	private bool tieRope;
	/// <summary>
	/// True for 0.5 s after a first exit click. A second exit click inside that window snaps
	/// straight to the exit.
	/// </summary>
	private bool quickExit;
	private string exitDestination;
	private bool ropeIsOn;
	private bool playingWalk;
	public GameObject ropeTied;
	public GameObject ropeOnOddy;
	public GameObject ropeOnHandle;
	
	private bool inJump;
	private Vector2 movingTarget;
	/// <summary>
	/// Chord length measured when the jump starts. Remaining distance divided by this value drives
	/// the rotation and the ball pickup.
	/// </summary>
	private float baseDistance;
	public GameObject bball;
	public GameObject exitToWarehouse;
	private bool bballTaken;
	
	/// <summary>
	/// Rope sprite x scale per world unit of distance in Strech.
	/// </summary>
	public float scaleCoeff=0.7f;
	
	/// <summary>
	/// Jump speed in world units per second.
	/// </summary>
	private float realSpeed=3f;
	
	// Use this for initialization
	void Start () 
	{
		engine.Instance.globalQuestVariables[76]=0;
		_centre=new Vector3(0,0);
		target_angle=angle;
		// Camera sits halfway between the centre and the character. At angle 3.14 that is about
		// (0,-1.4).
		Vector2 _pos = new Vector2(Mathf.Sin(angle),Mathf.Cos(angle))* Radius;
		Camera.main.transform.position=new Vector3(0,0,-10)+new Vector3(_pos.x/2, _pos.y/2, 0);
		// The inventory UI root, two parents above inventoryObject, is kept at the camera's x and
		// y.
		game_interface.Instance.inventoryObject.transform.parent.transform.parent.transform.position=new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0 );
		engine.Instance.globalQuestVariables[61]=0;
		// Quest state decides which props exist: 63 at 1 hides the ball, 64 below 3 hides the
		// warehouse exit, and 67 picks the rover or the rover set.
		if (engine.Instance.globalQuestVariables[63]==1)
		{
			bball.SetActive(false);
			// GameObject.Find returns null for inactive objects, hence the check.
			if (GameObject.Find("S1E2_ship_fly_bball")!=null)
			{
				GameObject.Find("S1E2_ship_fly_bball").SetActive(false);
			}
		}
		if (engine.Instance.globalQuestVariables[64]<3)
		{
			exitToWarehouse.SetActive(false);
		}
		if (engine.Instance.globalQuestVariables[67]==0 || engine.Instance.globalQuestVariables[67]==1)
		{
			GameObject.Find("S1E2_ship_rover_set").SetActive(false);
		}
		if (engine.Instance.globalQuestVariables[67]==2)
		{
			GameObject.Find("S1E2_ship_rover").SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The body runs only once Time.time passes time_counter, which gives a fixed step per 0.03
		// s.
		if (Time.time > time_counter)
		{	
			time_counter=	Time.time+time_rate;	

			Vector2 _pos = new Vector2(Mathf.Sin(angle),Mathf.Cos(angle))* Radius;

			if (!inJump)
			{
				if (target_angle==angle)
				{
					oddyStop ();
				}
				if (target_angle!=angle)
				{
					// This takes the short way across the ±π seam. Here 0.01 is added and 0.005 is
					// taken off below, so angle rises 0.005 and wraps. Example: angle 3.0 with
					// target -2.98 becomes 3.005.
					if (target_angle<0 && angle>0 && target_angle<-2.5)
					{
						angle+=0.01f;
					}
				
					if (target_angle>0 && angle<0 && target_angle>2.5)
					{
						angle-=0.01f;
					}
				
					// Walking moves 0.005 rad per tick, so a 0.3 rad click takes 60 ticks, about
					// 1.8 s.
					if (target_angle<angle)
					{
						angle-=0.005f;
					}
					if (target_angle>angle)
					{
						angle+=0.005f;
					}
                	
					if (angle<-Mathf.PI)
					{
						angle+=Mathf.PI*2;
					}
					if (angle>Mathf.PI)
					{
						angle-=Mathf.PI*2;
					}
					
					// Within 0.01 counts as arrived, because the 0.005 steps can miss the float
					// target.
					if (Mathf.Abs(target_angle-angle)<0.01f)
					{
						oddyStop ();
					}
				}
				
				// Two blocked arcs act as walls. Entering 0.2–0.3 pins angle at 0.2, entering
				// 2.05–2.15 pins it at 2.15, and oddyStop ends the walk there.
				if (angle>0.2f && angle<0.3f)
				{
					angle=0.2f;
					oddyStop ();
				}
				
				if (angle<2.15f && angle>2.05f)
				{
					angle=2.15f;
					oddyStop ();
				}
						
				_pos = new Vector2(Mathf.Sin(angle),Mathf.Cos(angle))* Radius;
        		oddy.transform.position =_centre + _pos;
				// Rotation is 180 minus angle in degrees: 0° at the bottom (π) and 180° at the top
				// (0).
				oddy.transform.eulerAngles=new Vector3(0,0,180-(angle/Mathf.PI*180));
			}
			if (!inJump)
			{
				// During a jump the camera is moved by the jump block instead.
				Camera.main.transform.position=new Vector3(0,0,-10)+new Vector3(_pos.x/2, _pos.y/2, 0);
			}
			game_interface.Instance.inventoryObject.transform.parent.transform.parent.transform.position=new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0 );
			// The aspect checks run in sequence and later matches overwrite earlier ones. At
			// aspect 2.2 the offset ends at +0.7, at 1.3 it ends at -0.8, and between 1.7 and
			// 1.799 there is no shift.
			if (Camera.main.aspect>1.799f)
			{
				game_interface.Instance.inventoryObject.transform.parent.transform.parent.transform.position=new Vector3(Camera.main.transform.position.x+0.5f, Camera.main.transform.position.y, 0 );
			}
			if (Camera.main.aspect>2.1f)
			{
				game_interface.Instance.inventoryObject.transform.parent.transform.parent.transform.position=new Vector3(Camera.main.transform.position.x+0.7f, Camera.main.transform.position.y, 0 );
			}
			if (Camera.main.aspect<1.7f)
			{
				game_interface.Instance.inventoryObject.transform.parent.transform.parent.transform.position=new Vector3(Camera.main.transform.position.x-0.33f, Camera.main.transform.position.y, 0 );
			}
			if (Camera.main.aspect<1.4f)
			{
				game_interface.Instance.inventoryObject.transform.parent.transform.parent.transform.position=new Vector3(Camera.main.transform.position.x-0.8f, Camera.main.transform.position.y, 0 );
			}
			game_interface.Instance.screenShiftObject.transform.localScale=new Vector3(1, 1, 1);
			
			// Runs every tick, so variable 60 always reflects the current angle.
			checkReadyToJump();
			
				if (ropeIsOn)
				{
					Strech (ropeTied, ropeOnOddy.transform.position, ropeOnHandle.transform.position, false);
				}
				
				// Runs before the jump block, so a jump that starts this tick already moves this
				// tick.
				checkJumpNow();
				if (inJump)
				{
					float _step = realSpeed*Time.deltaTime;
					oddy.transform.position=Vector2.MoveTowards(oddy.transform.position, movingTarget, _step);
					// Rotation goes from 0 at the start, when remaining distance equals
					// baseDistance, to 180 on arrival. This matches the walking rotation at the
					// top.
					oddy.transform.eulerAngles=new Vector3(0,0,180-(Vector2.Distance(oddy.transform.position, movingTarget)/baseDistance*180));
					
					// The ball is taken once, when 60% of the path remains. bballTaken prevents it
					// from repeating.
					if (!bballTaken && Vector2.Distance(oddy.transform.position, movingTarget)/baseDistance<0.6f)
					{
						bballTaken=true;
						bball.SetActive(false);
						if (GameObject.Find("S1E2_ship_fly_bball")!=null)
						{
							GameObject.Find("S1E2_ship_fly_bball").SetActive(false);
						}
						oddy.GetComponent<Animator>().Play("char_use");
					}
					
					// Camera slides toward (0,1.4), which is half the top position, and turns with
					// the character.
					Vector2 _cam=Vector2.MoveTowards(Camera.main.transform.position, new Vector2(0, 1.4f), _step);
					Camera.main.transform.position=new Vector3(_cam.x, _cam.y, -10);
					
					Camera.main.transform.eulerAngles=new Vector3(0,0,180-(Vector2.Distance(oddy.transform.position, movingTarget)/baseDistance*180));
					
					// On arrival within 0.02 the character snaps to the target, the jump and the
					// rope end, and both angles become 0 so walking resumes at the top. The action
					// is then reported to engine.
					if (Vector2.Distance(oddy.transform.position, movingTarget) < 0.02)
					{
						oddy.transform.position=movingTarget;
						inJump=false;
						ropeIsOn=false;
						angle=0;
						target_angle=0;
						oddy.transform.GetChild(0).transform.gameObject.SetActive(true);
						engine.Instance.checkAction("USE", "S1E2_ship_bball_taken");
						
					}
				}
		}
	}
	
	/// <summary>
	/// Clears variable 60 every tick. It is set to 1 only while the rope is tied and angle is
	/// within about 0.14 rad of the bottom (|angle| &gt; 3).
	/// </summary>
	private void checkReadyToJump()
	{
		engine.Instance.globalQuestVariables[60]=0;
		if (!ropeIsOn)
		{
			return;
		}
		if (angle>3f || angle<-3f)
		{
			engine.Instance.globalQuestVariables[60]=1;
		}
	}
	
	/// <summary>
	/// Consumes a nonzero variable 62 once, clearing it and 60. It then aims at the top of the
	/// circle (0, Radius), records the start distance and hides child 0 for the flight.
	/// </summary>
	private void checkJumpNow()
	{
		if (engine.Instance.globalQuestVariables[62]==0)
		{
			return;
		}
		engine.Instance.globalQuestVariables[62]=0;
		engine.Instance.globalQuestVariables[60]=0;
		inJump=true;
		movingTarget=new Vector2(0f,Radius);
		oddy.GetComponent<Animator>().Play("char_fly");
		baseDistance=Vector2.Distance(oddy.transform.position, movingTarget);
		oddy.transform.GetChild(0).transform.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Resolves the pending action when a walk ends. A rope tie comes first and returns early; the
	/// actual tie runs 1 s later. Otherwise the walk animation stops and any exit fires. The
	/// changingScene guard stops the exit firing again on later ticks.
	/// </summary>
	private void oddyStop()
	{
		if (engine.Instance.changingScene)
		{
			return;
		}
		
		target_angle=angle; // Оставлять на месте
		if (tieRope)
		{
			tieRope=false;
			oddy.GetComponent<Animator>().Play("char_to_floor_and_back");
			playingWalk=false;
			Invoke("oddyTieRope",1f);
			return;
		}
		if (playingWalk) // Если ходит - останавливается
		{
			oddy.GetComponent<Animator>().Play("stand");
			playingWalk=false;
		}
		if (goingToExit)
		{
			engine.Instance.changingScene=true;
			engine.Instance.checkAction("USE", exitDestination);
		}
	}
	
	/// <summary>
	/// Invoked 1 s after the tie animation. It sets variable 61 to 1, which enables the ready
	/// check, and makes the handle rope opaque.
	/// </summary>
	private void oddyTieRope()
	{
		ropeIsOn=true;
		engine.Instance.globalQuestVariables[61]=1;
		ropeOnHandle.GetComponent<SpriteRenderer>().color=new Color(1, 1, 1, 1);
		engine.Instance.playSoundByID("sound_rope_set");
	}
	
	public void checkButton(string buttonType)
	{
		if (game_interface.Instance.textOnScreen || game_interface.Instance.falseClickCheck)
		{
			return;
		}
		
		// Each click cancels any pending tie or exit, so only the latest command is carried out.
		tieRope=false;
		goingToExit=false;
		if (buttonType=="move_right")
		{
			// The target moves 0.3 rad from the current angle and is wrapped into -π..π. Example:
			// angle -3.0 becomes -3.3 + 2π ≈ 2.98.
			target_angle=angle-0.3f;
			if (target_angle<-Mathf.PI)
			{
				target_angle+=Mathf.PI*2;
			}

			oddy.GetComponent<SpriteRenderer>().flipX=false;
			oddy.GetComponent<Animator>().Play("walks");
			playingWalk=true;
		}
		if (buttonType=="move_left")
		{
			target_angle=angle+0.3f;
			if (target_angle>Mathf.PI)
			{
				target_angle=target_angle-Mathf.PI*2;
			}
			oddy.GetComponent<SpriteRenderer>().flipX=true;
			oddy.GetComponent<Animator>().Play("walks");
			playingWalk=true;
		}
		if (buttonType=="exitToRepair")
		{
			target_angle=Mathf.PI;
			goingToExit=true;
			setOddyFlip();
			oddy.GetComponent<Animator>().Play("walks");	
			playingWalk=true;
			exitDestination="exit_to_S1E1_repair";
			
			// First click walks and opens a 0.5 s window. A second click inside it sets angle to
			// the target, so the next tick's oddyStop exits at once.
			if (!quickExit)
			{
				quickExit=true;
				Invoke("disableGoingToExit", 0.5f);
			}
			else
			{
				angle=target_angle;
			}
		}
		if (buttonType=="exitToWarehouse")
		{
			target_angle=-0.8f;
			goingToExit=true;
			setOddyFlip();
			oddy.GetComponent<Animator>().Play("walks");
			playingWalk=true;
			exitDestination="exit_to_S1E2_warehouse";
			
			if (!quickExit)
			{
				quickExit=true;
				Invoke("disableGoingToExit", 0.5f);
			}
			else
			{
				angle=target_angle;
			}
		}
		// Needs the rubber rope selected and no rope yet. The character walks to -0.02 and ties on
		// arrival.
		if (buttonType=="S1E2_ship_rover_set" && game_interface.Instance.inventoryObjectSelected && game_interface.Instance.currentInventoryActiveObject.name=="inventory_obj_S1E1_rubber_rope" && !ropeIsOn)
		{
			target_angle=-0.02f;
			setOddyFlip();
			oddy.GetComponent<Animator>().Play("walks");	
			playingWalk=true;
			tieRope=true;
		}
	}
	
	private void disableGoingToExit()
	{
		quickExit=false;
	}
	
	/// <summary>
	/// flipX is false when angle will decrease and true when it will increase. When the short way
	/// crosses ±π, the seam rule from Update overrides this.
	/// </summary>
	private void setOddyFlip()
	{
		if (target_angle<angle)
		{
				oddy.GetComponent<SpriteRenderer>().flipX=false;
		}
		if (target_angle>angle)
		{
				oddy.GetComponent<SpriteRenderer>().flipX=true;
		}
		if (target_angle<0 && angle>0 && target_angle<-2.5)
		{
			oddy.GetComponent<SpriteRenderer>().flipX=true;
		}
		if (target_angle>0 && angle<0 && target_angle>2.5)
		{
			oddy.GetComponent<SpriteRenderer>().flipX=false;
		}		
	}
	
	/// <summary>
	/// Centres the sprite between two points and points its right axis along the segment, reversed
	/// if _mirrorZ. The x scale is length × scaleCoeff, so anchors 2 apart give 1.4.
	/// </summary>
	private void Strech (GameObject _sprite, Vector3 _initialPosition, Vector3 _finalPosition, bool _mirrorZ = false)
	{
	Vector3 align = (_initialPosition + _finalPosition)/2.0f;
	_sprite.transform.position = align;
	
	Vector3 pos = _finalPosition - _initialPosition;
		pos = Vector3.Normalize(pos);
	_sprite.transform.right = pos;
		if (_mirrorZ)
			_sprite.transform.right *= -1.0f;
	
	Vector3 size = new Vector3(1.0f, 1.0f, 1.0f);
		size.x = Vector3.Distance(_initialPosition, _finalPosition)*scaleCoeff;
		_sprite.transform.localScale = size; 
	}
}
