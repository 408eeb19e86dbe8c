/*
 * Moves a chasing character that runs behind the player, whose position it reads from
 * TombikController.currentPos. Every LateUpdate runs controlMoruk, which dequeues Commands from
 * the public commands queue to pick a lane target, jump or crouch. controlMoruk then moves the
 * body toward that lane and to a depth behind the player, and passes the results to the Animator.
 * FixedUpdate raycasts down at intervals to set isInAir, and it switches gravity by game state.
 * The statics currentPos, isCrouch and forwardCoef are visible to other scripts.
 */
using UnityEngine;
using System.Collections;

public class MorukController : MonoBehaviour {
	
	private Transform trans;
	public GameObject shadow;
	public static Vector3 currentPos;
	private Animator anim;
	private float verticalSpeed;
	private float horizontalSpeed;
	private bool isInAir=false;
	private bool airAnim=false;
	private bool isHorizontalSpeed=false;
	public Queue commands=new Queue();
	private int verticalSpeedDef=0;
	private int horizontalSpeedDef=0;
	private int isInAirDef=0;
	private int airAnimDef=0;
	private int isHorizontalSpeedDef=0;
	private int isCrouchDef=0;
	/// <summary>
	/// Static, so every instance and every other script sees the same crouch flag.
	/// </summary>
	public static bool isCrouch=false;
	private float horizontalPosition;
	public float minSwipeDist = 10;
	private float crouchTimeout=0;
	private Vector3 moveVector;
	/// <summary>
	/// Reset to baseForwardCoef in Start, raised by 0.1 every 0.5 s of running, and zeroed in
	/// states 3 and 4.
	/// </summary>
	public static float baseForwardCoef=10;
	public static float forwardCoef=baseForwardCoef;
	private float speedUpTime=0;
	private CameraControl followTombikScript;
	private Vector2 startPos;
	private bool isGameOver=false;
	private float closeCoef=0.0f;
	private bool canJump=true;
	private bool isCatch=false;
	private float commandDelay=0.0f;
	private bool continueCommand=false;
	private bool isFirstRun=false;
	private float correctionDelay=0.0f;
	private float distanceCoef=0.0f;
	private CapsuleCollider cCollider;
	
	/// <summary>
	/// While true, distanceCoef decays to 0 so the chaser stays 1 unit behind the player; after 7 s
	/// in state 0 it turns false and the gap grows toward 3.
	/// </summary>
	public bool closeTrace=true;
	private float closeTraceTimeout=0.0f;
	
	private string hitTag = string.Empty;
	
	private Rigidbody rBody;
	/// <summary>
	/// Accumulates fixed steps so the ground check runs only once 0.025 s has built up.
	/// </summary>
	private float fixedTimeWall;
	
	void Awake(){
		trans=transform;
		rBody=rigidbody;
	}
	
	void Start () {
		forwardCoef=baseForwardCoef;
		followTombikScript=GameObject.Find("Main Camera").GetComponent< CameraControl>();
		cCollider=GetComponent<CapsuleCollider>();
		moveVector=new Vector3();
		anim=GetComponent<Animator>();
		anim.SetLayerWeight (0, 1.0f);
		anim.speed=0.8f;
		// Parameter names are hashed once here so every frame's Animator calls skip string
		// lookups.
		verticalSpeedDef=Animator.StringToHash("verticalSpeed");
		horizontalSpeedDef=Animator.StringToHash("horizontalSpeed");
		isHorizontalSpeedDef=Animator.StringToHash("isHorizontalSpeed");
		isInAirDef=Animator.StringToHash("isInAir");
		airAnimDef=Animator.StringToHash("airAnim");
		isCrouchDef = Animator.StringToHash("isCrouch");
	}
	
	void LateUpdate () {
		shadow.SetActive(!isInAir);
		
		controlMoruk();
		
		if(GameLogic.CURRENT_GAME_STATE==9){
			anim.enabled=false;			
		}else{
			anim.enabled=true;		
		}
		
		// States 3 and 4 park the body at a fixed spot and stop its speed and gap.
		if(GameLogic.CURRENT_GAME_STATE==4 || GameLogic.CURRENT_GAME_STATE==3){
			trans.position=new Vector3(0.0f,1f,-8.3f);
			distanceCoef=0.0f;
			forwardCoef=0.0f;
		}
		
		if(GameLogic.CURRENT_GAME_STATE==2){
			trans.position=new Vector3(TombikController.currentPos.x,trans.position.y,trans.position.z);
		}
		
		
		if(GameLogic.CURRENT_GAME_STATE == 0){
			if(closeTrace){
				closeTraceTimeout+=Time.deltaTime;
				if(closeTraceTimeout>7.0f){
					closeTraceTimeout=0.0f;
					closeTrace=false;
				}
			}
		}else{
			closeTrace=true;
			closeTraceTimeout=0.0f;
		}
		
		// While a gap is open, the lane target copies the player's lane.
		if(distanceCoef>0.1f){
			horizontalPosition=TombikController.horizontalPosition;
		}
		currentPos=trans.position;
	}
	
	private void controlMoruk(){
		checkGameState();
		// Every 0.5 s forwardCoef rises by 0.1 until it reaches 30, and animation speed follows.
		// Example: at 10 the speed is 0.8 + 10/8 × 0.15 ≈ 0.99.
		if(speedUpTime>=0.5f && forwardCoef>1){ 
			speedUpTime=0;
			if(forwardCoef < 30){
				forwardCoef+=0.1f;
				anim.speed=0.8f + ((forwardCoef / 8f)*0.15f);
			}
		}
		
		commandDelay+=Time.deltaTime;
		
		// commandDelay grows only while commands wait, so the first command waits 0.1 s;
		// continueCommand then drains one per frame until the queue is empty. Commands wait in the
		// queue outside state 0.
		if(commands.Count==0){
			commandDelay=0.0f;
		}
		
		if(commandDelay>0.1f || continueCommand){
			if(GameLogic.CURRENT_GAME_STATE==0){
				
				commandDelay=0.0f; //reset delay
				
				if(commands.Count>0){
					continueCommand=true;
					Commands cmd_command=(Commands)commands.Dequeue();
					switch (cmd_command) {
						case Commands.LEFT:
							// Side commands are ignored while still moving sideways. LEFT from
							// lane 2 goes to 0, and from 0 or -2 it goes to -2.
							if(!isHorizontalSpeed){
								crouchTimeout = 0;
								if(horizontalPosition > 0){
									horizontalPosition = 0;
								}else{
									horizontalPosition = -2;
								}
							}
							break;
						case Commands.RIGHT:
				  			if(!isHorizontalSpeed){
								crouchTimeout =0;
								if(horizontalPosition < 0){
									horizontalPosition = 0;
								}else{
									horizontalPosition = 2;
								}
							}
							break;
						case Commands.JUMP:
						  	if(!isInAir){
								crouchTimeout = 0;
								float jumpSpeed=7f;
								canJump = true;
								rigidbody.velocity = new Vector3 (rigidbody.velocity.x,jumpSpeed,rigidbody.velocity.z);
							}
						  	
							break;
						case Commands.CROUCH:
						  	// Crouching in mid-air also forces a downward velocity of -7.
						  	if(!isCrouch){
						  		if(!isInAir){
									setCrouchMode();
						  		}else{
									setCrouchMode();
									rigidbody.velocity = new Vector3 (rigidbody.velocity.x,-7f,rigidbody.velocity.z);
						  		}
						  	}
							break;
						default:
						  break;
					} // ends switch
				}else{
				  continueCommand=false;
				} // ends if dequeue command
			}
		}else{
			// force to correct moruk when see tombik
			if(GameLogic.CURRENT_GAME_STATE==0 && commands.Count==0){
				// When idle in its lane but more than 0.1 off the player's x for 1 s, the chaser
				// retargets toward the player's side. Example: at x 2 with the player at -2, the
				// target becomes -2 directly.
				if(horizontalPosition <= trans.position.x+0.1f&&horizontalPosition >= trans.position.x-0.1f){
					if(Mathf.Abs(trans.position.x-TombikController.currentPos.x)>0.1f){
						correctionDelay+=Time.deltaTime;
						if(correctionDelay>=1.0f){
							correctionDelay=0.0f;
							if(trans.position.x > TombikController.currentPos.x){
								if(TombikController.currentPos.x < 0){
									horizontalPosition = -2;
								}else{
									horizontalPosition = 0;
								}
							}else{
								//moruk stay left side
								if(TombikController.currentPos.x>0){
									horizontalPosition=2;
								}else{
									horizontalPosition = 0;
								}
							}
						}
					}else{
						correctionDelay=0.0f;
					}// ends if equal near tombik
				}
			}
		}
		
		// Crouch lasts 0.7 s from setCrouchMode; then the capsule returns to the Y axis.
		if(isCrouch){
			crouchTimeout-=Time.deltaTime;
			if(crouchTimeout <= 0){
				isCrouch = false;
				anim.SetBool(isCrouchDef,isCrouch);
				cCollider.direction=1;
			}
		}
		
		float movePath = 0;
		if(GameLogic.CURRENT_GAME_STATE==0 || distanceCoef > 0){
			speedUpTime += Time.deltaTime;
			if(horizontalPosition < trans.position.x-0.1f){
				// Lateral speed is 9 times the distance from x, clamped to ±2, to the target lane.
				// Example: from 0 to lane 2 the speed is 18 units/s, applied through Translate.
				movePath = ((horizontalPosition - (Mathf.Min(2,Mathf.Abs(trans.position.x))*Mathf.Sign(trans.position.x))) * 9);
				isHorizontalSpeed = true;
				horizontalSpeed = -1;
			}else if(horizontalPosition > trans.position.x + 0.1f){
				movePath = ((horizontalPosition - (Mathf.Min(2,Mathf.Abs(trans.position.x))*Mathf.Sign(trans.position.x))) * 9);
				isHorizontalSpeed = true;
				horizontalSpeed = 1;
			}else{
				isHorizontalSpeed = false;
				horizontalSpeed = 0;
			}
			
			if(!isCatch){
				// Before the catch, depth lerps toward 1 ahead of the player with a factor that
				// grows by 0.05 per second; once the gap is at most 1.1, the chaser locks on.
				if((TombikController.currentPos.z-trans.position.z)>1.1f){
					closeCoef+=0.05f*Time.deltaTime;
					trans.position = Vector3.Lerp(trans.position,new Vector3(trans.position.x,trans.position.y,TombikController.currentPos.z+1),closeCoef);
					
				}else{
					// catch tombik
					isCatch=true;
				}
			}
			
			if(isCatch){
				if(closeTrace){
					float lerpVal=1;
					if(GameLogic.CURRENT_GAME_STATE==2){
						lerpVal=5;
					}
					distanceCoef=Mathf.Lerp(distanceCoef,0.0f,lerpVal*Time.deltaTime);
				}else{
					distanceCoef=Mathf.Lerp(distanceCoef,3.0f,0.5f*Time.deltaTime);
				}
				// After the catch, depth is pinned to 1 + distanceCoef behind the player.
				trans.position = new Vector3(trans.position.x,trans.position.y,TombikController.currentPos.z-1-distanceCoef);
			}
			
			
			trans.Translate(new Vector3(movePath * Time.deltaTime,0,0));
			anim.SetFloat("runSpeed",5);
		}else{
			if(GameLogic.CURRENT_GAME_STATE==1){
				// State 1 pulls the body to (0, 0, -5.3); the run animation stops once z passes
				// -5.4.
				trans.position=Vector3.Lerp(trans.position,new Vector3(0,0,-5.3f),10*Time.deltaTime);
				if(trans.position.z>-5.4f){
					anim.SetFloat("runSpeed",0);
				}else{
					anim.SetFloat("runSpeed",5);
				}
			}else{
				anim.SetFloat("runSpeed",0);
			}
			isCatch = false;
		} // ends if play game start
		
		// The catch flag is cleared as soon as the Animator moves into the catch state, so it
		// fires once.
		if (Animator.StringToHash("Base Layer.catch") == anim.GetNextAnimatorStateInfo(0).nameHash) {
            anim.SetBool("catch", false);
        }
		
		anim.SetBool(isInAirDef,isInAir);
		anim.SetBool(airAnimDef,airAnim);
		anim.SetBool(isHorizontalSpeedDef,isHorizontalSpeed);
		anim.SetFloat(horizontalSpeedDef,horizontalSpeed);
		anim.SetFloat(verticalSpeedDef,verticalSpeed);
		
        if (GameLogic.CURRENT_GAME_STATE==4 || GameLogic.CURRENT_GAME_STATE==5){
            anim.SetBool("see", true);
            anim.SetBool("catch", false);
        }
        else if (GameLogic.CURRENT_GAME_STATE==1){
            anim.SetBool("see", true);
            anim.SetBool("catch",false);
			closeCoef = 0;
			horizontalPosition=0;
        }else if(GameLogic.CURRENT_GAME_STATE==0){
            anim.SetBool("see", false);
            anim.SetBool("catch",false);
            // isFirstRun is set in state 3; the next state-0 frame recentres x and resets the lane
            // and approach.
            if(isFirstRun){
				closeCoef = 0;
				horizontalPosition=0;
				isFirstRun=false;
				trans.position=new Vector3(0,0,trans.position.z);
            }
        }
		
		if(GameLogic.CURRENT_GAME_STATE==3){
			isFirstRun=true;
		}
		

	}
	
	void FixedUpdate(){
		
		if(GameLogic.CURRENT_GAME_STATE==1 || GameLogic.CURRENT_GAME_STATE==0){
			fixedTimeWall+=Time.fixedDeltaTime;
			
			if(fixedTimeWall<0.025f){
				return;
			}
			fixedTimeWall=0;
			verticalSpeed = rigidbody.velocity.y;
			
			// The ray starts 1 unit up and 0.5 ahead. A hit 1.2 or more away means the ground is
			// over 0.2 below the body, so it counts as airborne. "credit" hits leave isInAir
			// unchanged, and no hit means airborne.
			Ray checkGrRay=new Ray(trans.position+new Vector3(0,1,0.5f),new Vector3(0,-1.5f,0));
		    RaycastHit hit;
			if (Physics.Raycast(checkGrRay,out hit)) {
				hitTag = hit.transform.tag;
				
		        if(!hitTag.Equals("credit")){
		            if(hit.distance >= 1.2f){
			            if(!isInAir){
							crouchTimeout = 0;
							isInAir = true;
				            // On takeoff, one of two air animations is picked at random; the
				            // integer overload returns 0 or 1.
				            if(Random.Range(0,2)==0){
				            	airAnim = false;
				            }else{
				            	airAnim= true;
				            }
			            }
		    		}else{
			            isInAir=false;
		            }
	           }
	        }else{
				isInAir=true;
			}
			
			if(!canJump){
				if(rigidbody.velocity.y > 0  && !hitTag.Equals("barrierRamp")){
					moveVector.y = 0;
				}
			}
		}
		
		// disable gravity barrier
		if(GameLogic.CURRENT_GAME_STATE==1 
			|| GameLogic.CURRENT_GAME_STATE==0
			|| GameLogic.CURRENT_GAME_STATE==2){
			
			// During head start, gravity is off below height 0.1 so the body holds its level;
			// outside states 0 to 2, gravity is always off.
			if( TombikController.isHeadStart){
				if(trans.position.y < 0.1f ){
					rBody.useGravity=false;
				}else{
					rBody.useGravity=true;
				}
			}else{
				rBody.useGravity=true;
			}
		}else{
			rBody.useGravity=false;
		}
		
	}
	
	/// <summary>
	/// After a fall below -0.5, the body respawns at the player's x and the lane target is set to
	/// that x, so no sideways move follows.
	/// </summary>
	public void checkYPosition(){
		if(trans.position.y<-0.5f){
			trans.position=new Vector3(TombikController.currentPos.x,0.5f,trans.position.z);
			horizontalPosition=trans.position.x;
		}
	}
	
	private void setCrouchMode(){
			isCrouch = true;
			// CapsuleCollider direction 2 lays the capsule along Z while crouched.
			cCollider.direction=2;
			crouchTimeout = 0.7f;
			anim.SetBool(isCrouchDef, isCrouch);
	}
	
	private void checkGameState(){
		// In state 2, isGameOver lets the catch animation start only once; each other state clears
		// the latch so a later state 2 triggers it again.
		switch(GameLogic.CURRENT_GAME_STATE){
			case 2:
				if(!isGameOver){
					isGameOver=true;
					anim.SetBool("exitAnyState", false);	
					anim.SetBool("catch",true);
				}
				break;
			case 0:
					anim.SetBool("exitAnyState", true);
					isGameOver=false;
				break;
			case 4:
					anim.SetBool("exitAnyState", true);
					isGameOver=false;
				break;	
			default:
				isGameOver=false;
				break;
		}
	
	}
	
}
