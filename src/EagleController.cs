using UnityEngine;

/// <summary>
/// The head-start eagle: it comes down to the runner from where it was made, starts the head
/// start, carries the runner while it lasts, then flies off and destroys itself.
/// </summary>
public class EagleController : MonoBehaviour {
	
	public enum eagleState { EAGLE_ST_START, EAGLE_ST_CARRY, EAGLE_ST_LEAVE }
	
	/// <summary>
	/// Set to EAGLE_ST_START by whoever calls the eagle, just before instantiating it.
	/// </summary>
	public static int EAGLE_CURRENT_STATE;
	
	private Transform trans;
	private float leaveTimeout=0.0f;
	/// <summary>
	/// The eagle holds on 2 above the runner's feet.
	/// </summary>
	private Vector3 carryOffset=new Vector3(0,2,0);
	/// <summary>
	/// Where the eagle is, seen from its place over the runner, while it comes down.
	/// </summary>
	private Vector3 offset;
	private bool isOffsetSet=false;
	
	void Awake(){
		trans=transform;
	}
	
	void Update () {
		// It waits in the air while the run is paused.
		if(GameLogic.CURRENT_GAME_STATE!=0){
			return;
		}
		Vector3 target=TombikController.currentPos+carryOffset;
		switch(EAGLE_CURRENT_STATE){
			case (int)eagleState.EAGLE_ST_START:
				// The gap to the runner shrinks at three times its length a second (at least 8 a
				// second); it is kept relative to the runner, so the eagle keeps up with its run.
				if(!isOffsetSet){
					isOffsetSet=true;
					offset=trans.position-target;
				}
				float speed=Mathf.Max(8.0f,offset.magnitude*3.0f);
				offset=Vector3.MoveTowards(offset,Vector3.zero,speed*Time.deltaTime);
				trans.position=target+offset;
				if(offset.magnitude<0.5f){
					trans.position=target;
					TombikController.isHeadStart=true;
					TombikController.headStartTimeCount=0;
					EAGLE_CURRENT_STATE=(int)eagleState.EAGLE_ST_CARRY;
				}
				break;
			case (int)eagleState.EAGLE_ST_CARRY:
				trans.position=target;
				if(!TombikController.isHeadStart){
					leaveTimeout=0.0f;
					EAGLE_CURRENT_STATE=(int)eagleState.EAGLE_ST_LEAVE;
				}
				break;
			default:
				// Flies up and ahead of the runner, then goes.
				leaveTimeout+=Time.deltaTime;
				trans.position=trans.position+new Vector3(0,8.0f,TombikController.forwardCoef+5.0f)*Time.deltaTime;
				if(trans.position.y>30 || leaveTimeout>4.0f){
					Destroy(gameObject);
				}
				break;
		}
	}
}
