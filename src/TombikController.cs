using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the runner: it runs forward in state 0, turns swipes into lane, jump and crouch moves
/// (each also queued into the chaser), collects coins and power-ups, spends a life or ends the run
/// on a barrier, flies during a head start and teaches the four moves on the first run.
/// </summary>
public class TombikController : MonoBehaviour {
	
	private Transform trans;
	private Rigidbody rBody;
	private Animator anim;
	private CapsuleCollider cCollider;
	private CameraControl cameraScript;
	private MorukController morukScript;
	
	public GameObject storm;
	public GameObject eaglePrefab;
	
	public static Vector3 currentPos;
	/// <summary>
	/// Target lane on x: -2, 0 or 2. The chaser copies it once it is close behind.
	/// </summary>
	public static float horizontalPosition=0;
	public static float baseForwardCoef=10;
	public static float forwardCoef=baseForwardCoef;
	
	public static bool isHeadStart=false;
	public static bool isMagnetic=false;
	public static bool isX2=false;
	public static bool isZipzip=false;
	public static bool isStorm=false;
	
	// Each power-up lasts its timeout plus twice its GameData.UpdateVal... level.
	public static float headStartTimeCount=0;
	public static float headStartTimeout=10;
	public static float magneticTimeCount=0;
	public static float magneticTimeout=10;
	public static float x2TimeCount=0;
	public static float x2Timeout=10;
	public static float zipzipTimeCount=0;
	public static float zipzipTimeout=10;
	public static float stormTimeCount=0;
	public static float stormTimeout=10;
	
	public static bool isInside=false;
	public static bool isGateInside=false;
	
	private const float SWIPE_DIST=50f;
	private const float DOUBLE_TAP_TIME=0.4f;
	private const float HEAD_START_HEIGHT=9f;
	
	private bool isInAir=false;
	private bool isCrouch=false;
	private float crouchTimeout=0;
	private float speedUpTime=0;
	
	private Vector2 startPos;
	private bool isSwiping=false;
	private float tapTime=10f;
	
	private float blinkTimeout=0;
	private bool isLanding=false;
	private float landingTimeout=0;
	
	private int lastGameState=-1;
	private Vector3 pausedVelocity;
	
	/// <summary>
	/// First-run help: 0 left, 1 right, 2 jump, 3 crouch, 4 done.
	/// </summary>
	private int helpStep=0;
	private GUIStyle helpStyle;
	
	private int isInAirDef=0;
	private int isCrouchDef=0;
	private int runSpeedDef=0;
	
	void Awake(){
		trans=transform;
		rBody=rigidbody;
		cCollider=GetComponent<CapsuleCollider>();
		anim=GetComponent<Animator>();
	}
	
	void Start () {
		GameObject cam=GameObject.Find("Main Camera");
		if(cam){
			cameraScript=cam.GetComponent<CameraControl>();
		}
		GameObject moruk=GameObject.Find("Moruk");
		if(moruk){
			morukScript=moruk.GetComponent<MorukController>();
		}
		isInAirDef=Animator.StringToHash("isInAir");
		isCrouchDef=Animator.StringToHash("isCrouch");
		runSpeedDef=Animator.StringToHash("runSpeed");
		helpStyle=new GUIStyle();
		helpStyle.fontSize=30;
		helpStyle.alignment=TextAnchor.MiddleCenter;
		helpStyle.normal.textColor=Color.white;
		
		if(storm){
			storm.SetActive(false);
		}
		// The camera instantiates the runner where it stands; it belongs at the start.
		resetCharacter();
	}
	
	void Update () {
		int state=GameLogic.CURRENT_GAME_STATE;
		if(state!=lastGameState){
			changeGameState(lastGameState,state);
			lastGameState=state;
		}
		
		if(state==0){
			controlTouch();
			runTombik();
			countFeatures();
			// Kept to go on with a jump after a pause.
			pausedVelocity=rBody.velocity;
		}else{
			// Standing still outside the run: no gravity, so it does not fall in the menus.
			rBody.useGravity=false;
			rBody.velocity=Vector3.zero;
			setAnim(0);
		}
		currentPos=trans.position;
	}
	
	void FixedUpdate(){
		if(GameLogic.CURRENT_GAME_STATE==0){
			rBody.useGravity=!isHeadStart;
			if(isHeadStart){
				rBody.velocity=Vector3.zero;
			}
		}else{
			rBody.useGravity=false;
			rBody.velocity=Vector3.zero;
		}
	}
	
	private void changeGameState(int oldState,int newState){
		if(newState==0){
			if(oldState==9 || oldState==7){
				rBody.velocity=pausedVelocity;
			}else{
				// A new run.
				resetFeatures();
				forwardCoef=baseForwardCoef;
				speedUpTime=0;
				isSwiping=false;
				tapTime=10f;
			}
		}
		if(newState==2){
			// The run is over: the power-ups and the storm end with it.
			resetFeatures();
			setCrouch(false);
		}
	}
	
	/// <summary>
	/// Moves forward and toward the target lane, keeps the distance and checks for a fall into
	/// the water.
	/// </summary>
	private void runTombik(){
		// Every 0.5 s forward speed rises 0.1 until 30, as the chaser's does.
		speedUpTime+=Time.deltaTime;
		if(speedUpTime>=0.5f){
			speedUpTime=0;
			if(forwardCoef<30){
				forwardCoef+=0.1f;
				if(anim){
					anim.speed=0.8f+((forwardCoef/8f)*0.15f);
				}
			}
		}
		
		float speed=forwardCoef;
		Vector3 pos=trans.position;
		if(isHeadStart){
			// Flies above the coin row (laid at 8.5) and faster.
			speed=forwardCoef+10;
			pos.y=Mathf.Lerp(pos.y,HEAD_START_HEIGHT,3*Time.deltaTime);
		}
		pos.z+=speed*Time.deltaTime;
		
		// Eases toward the lane like the chaser's movePath, then snaps inside 0.1 so coins in
		// the lane line up exactly.
		if(Mathf.Abs(horizontalPosition-pos.x)>0.1f){
			float movePath=(horizontalPosition-(Mathf.Min(2,Mathf.Abs(pos.x))*Mathf.Sign(pos.x)))*9;
			pos.x+=movePath*Time.deltaTime;
			if((movePath>0 && pos.x>horizontalPosition) || (movePath<0 && pos.x<horizontalPosition)){
				pos.x=horizontalPosition;
			}
		}else{
			pos.x=horizontalPosition;
		}
		trans.position=pos;
		// The storm stays on the track while the runner jumps: StromFollow switches off an empty
		// whirlwind that rises above 1.5, which a jump would otherwise do.
		if(isStorm && storm && !isHeadStart){
			storm.transform.position=new Vector3(pos.x,0,pos.z);
		}
		
		if(isCrouch){
			crouchTimeout-=Time.deltaTime;
			if(crouchTimeout<=0){
				setCrouch(false);
			}
		}
		
		bool grounded=isGrounded();
		isInAir=!grounded && !isHeadStart;
		if(isLanding){
			landingTimeout+=Time.deltaTime;
			if(grounded || landingTimeout>2f){
				isLanding=false;
			}
		}
		
		if(blinkTimeout>0){
			blinkTimeout-=Time.deltaTime;
		}
		
		GameLogic.currentDistance=(int)trans.position.z;
		
		// Off the track: into the water.
		if(trans.position.y<-1 && !isHeadStart){
			CameraControl.isWater=true;
			CameraControl.waterX=trans.position.x;
			playSound(CameraControl.SOUND_EFFECT_CRASH);
			catchTombik();
		}
		
		setAnim(5);
	}
	
	/// <summary>
	/// On the ground when not moving up or down and something lies just under the feet. The ray
	/// starts 0.5 up, inside the runner's own box (standing or crouched), so it is skipped.
	/// </summary>
	private bool isGrounded(){
		if(isHeadStart || Mathf.Abs(rBody.velocity.y)>0.05f){
			return false;
		}
		Ray checkGrRay=new Ray(trans.position+new Vector3(0,0.5f,0),Vector3.down);
		RaycastHit hit;
		if(Physics.Raycast(checkGrRay,out hit)){
			return hit.distance<0.8f;
		}
		return false;
	}
	
	/// <summary>
	/// Touch Began records the start; a move past SWIPE_DIST decides the swipe once. Two touches
	/// beginning within DOUBLE_TAP_TIME start a storm.
	/// </summary>
	private void controlTouch(){
		tapTime+=Time.deltaTime;
		if(Input.touchCount<=0){
			return;
		}
		Touch touch=Input.GetTouch(0);
		if(touch.phase==TouchPhase.Began){
			startPos=touch.position;
			isSwiping=true;
			if(tapTime<DOUBLE_TAP_TIME){
				tapTime=10f;
				startStorm();
			}else{
				tapTime=0;
			}
			return;
		}
		if(!isSwiping){
			return;
		}
		Vector2 delta=touch.position-startPos;
		if(Mathf.Abs(delta.x)>SWIPE_DIST || Mathf.Abs(delta.y)>SWIPE_DIST){
			isSwiping=false;
			// A swipe is no tap.
			tapTime=10f;
			if(Mathf.Abs(delta.x)>Mathf.Abs(delta.y)){
				doCommand(delta.x<0 ? Commands.LEFT : Commands.RIGHT);
			}else{
				doCommand(delta.y>0 ? Commands.JUMP : Commands.CROUCH);
			}
		}else if(touch.phase==TouchPhase.Ended || touch.phase==TouchPhase.Canceled){
			isSwiping=false;
		}
	}
	
	private void doCommand(Commands cmd){
		bool isDone=false;
		switch(cmd){
			case Commands.LEFT:
				crouchTimeout=0;
				if(horizontalPosition>0){
					horizontalPosition=0;
				}else{
					horizontalPosition=-2;
				}
				playSound(CameraControl.SOUND_EFFECT_TOLEFT);
				isDone=true;
				break;
			case Commands.RIGHT:
				crouchTimeout=0;
				if(horizontalPosition<0){
					horizontalPosition=0;
				}else{
					horizontalPosition=2;
				}
				playSound(CameraControl.SOUND_EFFECT_TORIGHT);
				isDone=true;
				break;
			case Commands.JUMP:
				if(!isHeadStart && isGrounded()){
					crouchTimeout=0;
					if(isCrouch){
						setCrouch(false);
					}
					float jumpSpeed=7f;
					if(isZipzip){
						jumpSpeed=10f;
						playSound(CameraControl.SOUND_EFFECT_ZIPZIP_JUMP);
					}else{
						playSound(CameraControl.SOUND_EFFECT_JUMP);
					}
					rBody.velocity=new Vector3(rBody.velocity.x,jumpSpeed,rBody.velocity.z);
					isInAir=true;
					MissionControl.jumpCount++;
					isDone=true;
				}
				break;
			case Commands.CROUCH:
				if(!isHeadStart){
					if(isInAir){
						// Dives back down.
						rBody.velocity=new Vector3(rBody.velocity.x,-7f,rBody.velocity.z);
					}
					setCrouch(true);
					playSound(CameraControl.SOUND_EFFECT_CROUCH);
					isDone=true;
				}
				break;
		}
		if(isDone){
			if(morukScript){
				morukScript.commands.Enqueue(cmd);
			}
			checkHelp(cmd);
		}
	}
	
	/// <summary>
	/// Crouching lays the capsule along z (direction 2) and keeps its bottom on the feet, so it
	/// is 0.8 high; it lasts 0.7 s.
	/// </summary>
	private void setCrouch(bool crouch){
		isCrouch=crouch;
		if(crouch){
			crouchTimeout=0.7f;
			cCollider.direction=2;
			cCollider.center=new Vector3(0,cCollider.radius,0);
		}else{
			crouchTimeout=0;
			cCollider.direction=1;
			cCollider.center=new Vector3(0,1,0);
		}
		if(anim){
			anim.SetBool(isCrouchDef,isCrouch);
		}
	}
	
	private void startStorm(){
		if(!GameData.isHelpFinished || isStorm || GameData.StormCount<=0){
			return;
		}
		GameData.StormCount--;
		GameData.SaveGameData();
		isStorm=true;
		stormTimeCount=0;
		if(storm){
			storm.SetActive(true);
			// Whirlwinds switch themselves off after rising empty; bring them all back.
			StromFollow[] winds=storm.GetComponentsInChildren<StromFollow>(true);
			for(int i=0;i<winds.Length;i++){
				winds[i].gameObject.SetActive(true);
			}
		}
		if(cameraScript){
			cameraScript.isTornadoSound=true;
		}
	}
	
	private void stopStorm(){
		isStorm=false;
		stormTimeCount=0;
		if(storm){
			storm.SetActive(false);
		}
		if(cameraScript){
			cameraScript.isTornadoSound=false;
		}
	}
	
	/// <summary>
	/// Counts the running power-ups (state 0 only, so a pause stops the clocks) and ends each
	/// after its timeout plus twice its upgrade level.
	/// </summary>
	private void countFeatures(){
		float dt=Time.deltaTime;
		if(isMagnetic){
			magneticTimeCount+=dt;
			if(magneticTimeCount>magneticTimeout+GameData.UpdateValMagnet*2){
				isMagnetic=false;
				magneticTimeCount=0;
			}
		}
		if(isX2){
			x2TimeCount+=dt;
			if(x2TimeCount>x2Timeout+GameData.UpdateValX2*2){
				isX2=false;
				x2TimeCount=0;
			}
		}
		if(isZipzip){
			zipzipTimeCount+=dt;
			if(zipzipTimeCount>zipzipTimeout+GameData.UpdateValZipzip*2){
				isZipzip=false;
				zipzipTimeCount=0;
			}
		}
		if(isStorm){
			stormTimeCount+=dt;
			if(stormTimeCount>stormTimeout+GameData.UpdateValStorm*2){
				stopStorm();
			}
		}
		if(isHeadStart){
			headStartTimeCount+=dt;
			// The count is left past the limit: BarrierGenerator reads it to stop the wide rows.
			if(headStartTimeCount>headStartTimeout+GameData.UpdateValHeadStart*2){
				isHeadStart=false;
				// Drops back with gravity onto a lane with ground under it; barriers are passed
				// until it lands.
				isLanding=true;
				landingTimeout=0;
				horizontalPosition=findLandingLane();
			}
		}
	}
	
	/// <summary>
	/// The lane, from its own then the middle, whose ground lies where the fall from the head
	/// start height ends (about 1.4 s ahead).
	/// </summary>
	private float findLandingLane(){
		float[] lanes=new float[]{horizontalPosition,0,-2,2};
		float landZ=trans.position.z+forwardCoef*1.4f;
		for(int i=0;i<lanes.Length;i++){
			Ray groundRay=new Ray(new Vector3(lanes[i],trans.position.y-0.5f,landZ),Vector3.down);
			RaycastHit hit;
			if(Physics.Raycast(groundRay,out hit) && !hit.collider.isTrigger){
				return lanes[i];
			}
		}
		return horizontalPosition;
	}
	
	void OnTriggerEnter(Collider other){
		if(GameLogic.CURRENT_GAME_STATE!=0){
			return;
		}
		string otherTag=other.tag;
		if(otherTag.Equals("inside")){
			isInside=true;
			return;
		}
		if(otherTag.Equals("gate")){
			isGateInside=true;
			return;
		}
		// Pickups must be at the runner, not at a whirlwind of the storm ahead of it.
		if(other.transform.position.z-trans.position.z>2f){
			return;
		}
		if(otherTag.Equals("credit")){
			GameLogic.currentCredit+=isX2 ? 2 : 1;
			playSound(CameraControl.SOUND_EFFECT_COLLECTCOIN);
			other.gameObject.SetActive(false);
		}else if(otherTag.Equals("magnetic")){
			isMagnetic=true;
			magneticTimeCount=0;
			takeBonus(other.gameObject);
		}else if(otherTag.Equals("x2")){
			isX2=true;
			x2TimeCount=0;
			takeBonus(other.gameObject);
		}else if(otherTag.Equals("zipzip")){
			isZipzip=true;
			zipzipTimeCount=0;
			takeBonus(other.gameObject);
		}else if(otherTag.Equals("health")){
			GameData.LifeCount++;
			GameData.SaveGameData();
			CameraControl.isHealthCloudPSys=true;
			takeBonus(other.gameObject);
		}else if(otherTag.Equals("headStart")){
			// Calls the eagle as the run menu's button does, but free.
			if(!GameObject.FindGameObjectWithTag("eagle")){
				EagleController.EAGLE_CURRENT_STATE=(int)EagleController.eagleState.EAGLE_ST_START;
				Instantiate(eaglePrefab,new Vector3(0f,10f,trans.position.z),Quaternion.identity);
			}
			takeBonus(other.gameObject);
		}
	}
	
	void OnTriggerExit(Collider other){
		string otherTag=other.tag;
		if(otherTag.Equals("inside")){
			isInside=false;
		}else if(otherTag.Equals("gate")){
			isGateInside=false;
		}
	}
	
	private void takeBonus(GameObject bonus){
		playSound(CameraControl.SOUND_EFFECT_BONUS);
		ObjectPooling.Despawn(bonus);
	}
	
	void OnCollisionEnter(Collision c){
		if(GameLogic.CURRENT_GAME_STATE!=0 || isHeadStart || isLanding){
			return;
		}
		GameObject barrier=c.gameObject;
		if(!barrier.tag.Equals("barrier") && !barrier.tag.Equals("barrierRamp")){
			return;
		}
		// Landing on top of a barrier is no hit: then the barrier lies right under the feet.
		Ray checkGrRay=new Ray(trans.position+new Vector3(0,0.5f,0),Vector3.down);
		RaycastHit hit;
		if(Physics.Raycast(checkGrRay,out hit) && hit.transform==barrier.transform && hit.distance<0.8f){
			return;
		}
		if(blinkTimeout>0){
			return;
		}
		if(GameData.LifeCount>0){
			// A life is spent: the barrier goes and the runner blinks for a second, passing
			// whatever it touches meanwhile.
			GameData.LifeCount--;
			GameData.SaveGameData();
			Destroy(barrier);
			blinkTimeout=1.0f;
		}else{
			playSound(CameraControl.SOUND_EFFECT_CRASH);
			CameraControl.iswibrate=true;
			catchTombik();
		}
	}
	
	/// <summary>
	/// Ends the run: the chaser catches up in state 2.
	/// </summary>
	private void catchTombik(){
		GameLogic.CURRENT_GAME_STATE=2;
		rBody.velocity=Vector3.zero;
		rBody.useGravity=false;
		setAnim(0);
	}
	
	private void checkHelp(Commands cmd){
		if(GameData.isHelpFinished || helpStep>3){
			return;
		}
		if(cmd==helpCommand(helpStep)){
			helpStep++;
			if(helpStep>3){
				GameData.isHelpFinished=true;
				GameData.SaveGameData();
			}
		}
	}
	
	private Commands helpCommand(int step){
		switch(step){
			case 0: return Commands.LEFT;
			case 1: return Commands.RIGHT;
			case 2: return Commands.JUMP;
			default: return Commands.CROUCH;
		}
	}
	
	void OnGUI(){
		if(GameLogic.CURRENT_GAME_STATE!=0 || GameData.isHelpFinished || helpStep>3){
			return;
		}
		string helpText;
		switch(helpStep){
			case 0: helpText="Swipe left"; break;
			case 1: helpText="Swipe right"; break;
			case 2: helpText="Swipe up to jump"; break;
			default: helpText="Swipe down to crouch"; break;
		}
		GUI.Label(new Rect(0,Screen.height*0.3f,Screen.width,60),helpText,helpStyle);
	}
	
	private void playSound(int i){
		if(cameraScript){
			cameraScript.playSoundEffect(i);
		}
	}
	
	private void setAnim(float runSpeed){
		if(!anim){
			return;
		}
		anim.SetFloat(runSpeedDef,runSpeed);
		anim.SetBool(isInAirDef,isInAir);
		anim.SetBool(isCrouchDef,isCrouch);
	}
	
	/// <summary>
	/// Back to the start: (0,0,0), middle lane, base speed, at rest and standing.
	/// </summary>
	public void resetCharacter(){
		trans.position=Vector3.zero;
		currentPos=trans.position;
		horizontalPosition=0;
		forwardCoef=baseForwardCoef;
		speedUpTime=0;
		rBody.velocity=Vector3.zero;
		pausedVelocity=Vector3.zero;
		isInAir=false;
		isLanding=false;
		blinkTimeout=0;
		isSwiping=false;
		setCrouch(false);
	}
	
	/// <summary>
	/// Switches every power-up and the storm off with their counts at 0.
	/// </summary>
	public void resetFeatures(){
		isHeadStart=false;
		isMagnetic=false;
		isX2=false;
		isZipzip=false;
		headStartTimeCount=0;
		magneticTimeCount=0;
		x2TimeCount=0;
		zipzipTimeCount=0;
		isInside=false;
		isGateInside=false;
		isLanding=false;
		stopStorm();
	}
	
	/// <summary>
	/// Puts the animator back to its standing parameters.
	/// </summary>
	public void jumpToDeathAnim(){
		if(!anim){
			return;
		}
		anim.speed=0.8f;
		isInAir=false;
		setAnim(0);
	}
}
