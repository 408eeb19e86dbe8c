/*
 * Moves the camera after a running character, plays music and sound effects, and spawns the
 * character model. Update sets music and tornado audio from GameData flags and
 * GameLogic.CURRENT_GAME_STATE, and handles static one-shot flags (isWater, isHealthCloudPSys,
 * playMusicFromZero) that other scripts can raise. When GameLogic.CURRENT_CHARACTER changes,
 * Update also replaces the spawned character. LateUpdate places and turns the camera: in state 0
 * it follows the character through smoothed offsets, in state 1 it plays its Animation, in state 4
 * it frames a close view, and in state 2 it tracks depth. cameraYPos is shared: LateUpdate smooths
 * it during head start and FixedUpdate smooths it the rest of the time.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
	/// <summary>
	/// Each SOUND_EFFECT value is an index into soundEffects used by playSoundEffect, so the array
	/// needs an entry for every index that gets played.
	/// </summary>
	public const int SOUND_EFFECT_COLLECTCOIN = 0;
	public const int SOUND_EFFECT_JUMP = 1;
	public const int SOUND_EFFECT_ZIPZIP_JUMP = 2;
	public const int SOUND_EFFECT_CROUCH = 3;
	public const int SOUND_EFFECT_CRASH = 4;
	public const int SOUND_EFFECT_TOLEFT = 5;
	public const int SOUND_EFFECT_TORIGHT = 6;
	public const int SOUND_EFFECT_BONUS = 7;
	public const int SOUND_EFFECT_SUPRISE = 8;
	public const int SOUND_EFFECT_MORUK = 9;
	public const int SOUND_EFFECT_FART = 10;
	public AudioClip[] soundEffects;
	/// <summary>
	/// Written at the start of every LateUpdate so other scripts can read where the camera is.
	/// </summary>
	public static Vector3 currentPosition;
	private Transform trans;
	public GameObject mainCharacterPrefab;
	public GameObject girlCharacterPrefab;
	public GameObject foxCharacterPrefab;
	/// <summary>
	/// Starts at -1 so the first Update never matches GameLogic.CURRENT_CHARACTER and always spawns
	/// a character.
	/// </summary>
	private int currentCharacterId=-1;
	private GameObject currentCharacter;
	private Transform currentCharacterTrans;
	public float yPos=1;
	private float cameraYPos;
	public float zPos=3;	
	public bool isFollowYPos=true;
	private Quaternion defRot;
	private float insideYPos=0.0f;
	private Quaternion insideDefRot;
	private Quaternion insideDefRot2;
	private Quaternion stormDefRot;
	private Quaternion startDefRot;
	private float followTimeOut=0.0f;
	private float eagleCoef;
	private float xFactor;
	private float insideZ=0.0f;
	private float goZCoef=0.0f;
	public static bool iswibrate;
	public static bool isIstifView;
	public static bool playMusicFromZero;
	private float halfYposVal=1.0f;
	public static bool isHealthCloudPSys=false;
	public ParticleSystem healthCloudPSys;
	public GameObject water;
	
	private Animation cameraAnim;
	
	private float vibrateVal=0.0f;
	public AudioHighPassFilter hpFilter;
	private bool slowRot;
	
	public AudioSource tornadoSound;
	public AudioSource collectCoinSound;
	public bool isTornadoSound;
	
	public static bool isWater;
	public static float waterX;
	
	void Awake(){
		trans=transform;
		
		// Each tilted view is built from the starting rotation by shifting only its x component: a
		// lower tilt for gate interiors, a higher one for storms and a higher one again for the
		// start view.
		defRot=trans.rotation;
		insideDefRot=new Quaternion(defRot.x-0.15f,defRot.y,defRot.z,defRot.w);
		insideDefRot2=new Quaternion(defRot.x-0.3f,defRot.y,defRot.z,defRot.w);
		stormDefRot=new Quaternion(defRot.x+0.1f,defRot.y,defRot.z,defRot.w);
		startDefRot=new Quaternion(defRot.x+0.2f,defRot.y,defRot.z,defRot.w);
		
		insideYPos=0.0f;
		
		cameraAnim=gameObject.GetComponent<Animation>();
	} // ends Awake ()
	
	void Start() {
		// Following height is the sum cameraYPos + yPos - insideYPos, so with yPos 1 the camera
		// starts at height 2 before smoothing moves cameraYPos toward the character's height.
		cameraYPos=yPos;
	}	
	
	public GameObject getCurrentCharacter(){
		return currentCharacter;
	}
	
	private float pitchTimeout=0.0f;
	private float pitchVal=1.0f;
	
	void Update(){
		pitchTimeout+=Time.deltaTime;
		// Coin pitch climbs with each collect in playSoundEffect; 0.5 s without a coin drops it
		// straight back to 1.
		if(pitchTimeout>=0.5f && pitchVal!=1){
			pitchVal=1;
			
			collectCoinSound.pitch=pitchVal;
		}
		
		if(isWater){
			isWater=false;			
			// One-shot request: the flag is cleared first, so each raise spawns exactly one water
			// object at waterX, height -2, level with the player's z.
			Instantiate(water,new Vector3(waterX,-2,TombikController.currentPos.z),Quaternion.identity);						
		}
		if(GameData.isMusicEnabled){
			// Music runs in every state except 10; states 0 and 1 play it louder and unfiltered,
			// all others quieter through the high-pass filter.
			if(GameLogic.CURRENT_GAME_STATE!=10){
				if(!audio.isPlaying){
					audio.Play();
				}
			}else{
				if(audio.isPlaying){
					audio.Stop();
				}
			}
			if(GameLogic.CURRENT_GAME_STATE==1 || GameLogic.CURRENT_GAME_STATE==0){
				hpFilter.enabled=false;
				audio.volume=0.4f;
			}else{
				hpFilter.enabled=true;
				audio.volume=0.2f;
			}
		}else{
			if(audio.isPlaying){
				audio.Stop();
			}
		}
		
		if(playMusicFromZero){
			playMusicFromZero=false;
			audio.time=0.0f;
		}
		
		if(GameData.isSoundEnabled){
			if(isTornadoSound){
				if(!tornadoSound.isPlaying){
					tornadoSound.Play();
				}
				// Fades in toward 0.25 and fades out three times faster; it stops only below 0.01,
				// so a restart begins almost silent.
				tornadoSound.volume=Mathf.Lerp(tornadoSound.volume,0.25f,1*Time.deltaTime);
			}else{
				tornadoSound.volume=Mathf.Lerp(tornadoSound.volume,0,3*Time.deltaTime);
				if(tornadoSound.isPlaying && tornadoSound.volume<0.01f){
					tornadoSound.Stop();
				}
			}
		}else{
			if(tornadoSound.isPlaying){
				tornadoSound.Stop();
			}
		}
		
		if(isHealthCloudPSys){
			isHealthCloudPSys=false;
			healthCloudPSys.Emit(30);
		}
		
		// Ids 0, 1 and 2 each spawn their prefab at the camera's position after the old character
		// is destroyed.
		if(currentCharacterId!=GameLogic.CURRENT_CHARACTER){
			currentCharacterId=GameLogic.CURRENT_CHARACTER;
			if(currentCharacter){
				DestroyObject(currentCharacter);
			}
			switch(GameLogic.CURRENT_CHARACTER){
				case 0:
					currentCharacter=(GameObject)Instantiate(mainCharacterPrefab,transform.position,Quaternion.identity);
					currentCharacterTrans=currentCharacter.transform;
					break;
				case 1:
					currentCharacter=(GameObject)Instantiate(girlCharacterPrefab,transform.position,Quaternion.identity);
					currentCharacterTrans=currentCharacter.transform;
					break;
				case 2:
					currentCharacter=(GameObject)Instantiate(foxCharacterPrefab,transform.position,Quaternion.identity);
					currentCharacterTrans=currentCharacter.transform;
					break;
			}
		}// ends update ()
	}
	
	void LateUpdate(){
		currentPosition=trans.position;		
		
		// In state 2, once the animation has ended, goZCoef eases toward -2, so with zPos 3 the
		// camera slides from 3 to 5 units behind the character.
		if(GameLogic.CURRENT_GAME_STATE == 2  && !cameraAnim.isPlaying){
			goZCoef = Mathf.Lerp(goZCoef,-2f,1*Time.deltaTime);
		}else{
			goZCoef = 0.0f;
		}
		
		float vibrateMod=0.0f;
		if(iswibrate){
			// Shake advances at 100 radians per second and gives a sideways offset of up to 0.2;
			// it ends when vibrateVal passes 15, about 0.15 s later.
			vibrateVal+=100.0f * Time.deltaTime;
			vibrateMod = Mathf.Sin(vibrateVal)*0.2f;
			if(vibrateVal>15){
				vibrateVal=0;
				iswibrate=false;
			}
		}

		
		if(GameLogic.CURRENT_GAME_STATE==0 && !cameraAnim.isPlaying){
			// Checked in priority order. The start view snaps the rotation and sets slowRot, so
			// the later return to defRot uses rate 1 instead of 5.
			if(BarrierGenerator.marginVal<45 && GameData.isHelpFinished && !TombikController.isStorm){
				slowRot=true;
				trans.rotation=startDefRot;
			}else if(TombikController.isGateInside)
			{
				slowRot=false;
				xFactor=Mathf.Lerp(xFactor,1.0f,3*Time.deltaTime);
				insideYPos=Mathf.Lerp(insideYPos,1.3f,3*Time.deltaTime);
				trans.rotation=Quaternion.Lerp(trans.rotation,insideDefRot,3*Time.deltaTime);
			}else if(TombikController.isStorm && !TombikController.isInside){
				slowRot=false;
				insideZ=Mathf.Lerp(insideZ,-1,10*Time.deltaTime);
				insideYPos=Mathf.Lerp(insideYPos,-4f,3*Time.deltaTime);
				trans.rotation=Quaternion.Lerp(trans.rotation,stormDefRot,10*Time.deltaTime);
			}else{
				xFactor=Mathf.Lerp(xFactor,0.75f,1.0f*Time.deltaTime);
				insideYPos=Mathf.Lerp(insideYPos,0.0f,5f*Time.deltaTime);
				insideZ=Mathf.Lerp(insideZ,0.0f,1f*Time.deltaTime);
				if(slowRot){
					trans.rotation=Quaternion.Lerp(trans.rotation,defRot,1*Time.deltaTime);
				}else{
					trans.rotation=Quaternion.Lerp(trans.rotation,defRot,5*Time.deltaTime);
				}
			}
			
			// Inside, only half of the character's height is followed.
			if(TombikController.isInside){
				halfYposVal=Mathf.Lerp(halfYposVal,0.5f,3*Time.deltaTime);
			}else{
				halfYposVal=Mathf.Lerp(halfYposVal,1.0f,3*Time.deltaTime);
			}
			
			if(TombikController.isHeadStart){
				// During head start the camera falls back up to 3 extra units.
				eagleCoef=Mathf.Lerp(eagleCoef,3,1*Time.deltaTime);
			}else{
				eagleCoef=Mathf.Lerp(eagleCoef,0f,1*Time.deltaTime);
			}
			
			// After state 4, following waits 0.4 s. Example: with xFactor 0.75 a character at x 2
			// puts the camera at x 1.5, zPos + eagleCoef - insideZ behind it.
			if(followTimeOut<=0.0f){
				trans.position=new Vector3(currentCharacterTrans.position.x* xFactor + vibrateMod,cameraYPos + yPos- insideYPos, currentCharacter.transform.position.z - zPos - eagleCoef + insideZ);
			}else{
				followTimeOut-=1.0f*Time.deltaTime;
			}
			
			// The isHeadStart check makes this and FixedUpdate exclusive, so cameraYPos is
			// smoothed in only one place at a time.
			if(currentCharacterTrans && TombikController.isHeadStart){
				cameraYPos = isFollowYPos ? Mathf.Lerp(cameraYPos,(currentCharacterTrans.position.y*halfYposVal),8.0f*(Time.deltaTime)) : cameraYPos;
			}
		}else{
			if(!cameraAnim.isPlaying && GameLogic.CURRENT_GAME_STATE==1){
				
				cameraAnim.Play();			
			}
			if(GameLogic.CURRENT_GAME_STATE==4 && !cameraAnim.isPlaying){
				followTimeOut=0.4f;
				// Close view 3 to the right, 2 up and 3 behind, turned to face the character.
				trans.position=new Vector3(currentCharacterTrans.position.x + 3,currentCharacterTrans.position.y + 2, currentCharacterTrans.position.z - 3);
				trans.LookAt(currentCharacterTrans.position);
			}
			if(GameLogic.CURRENT_GAME_STATE==2){
				trans.position=new Vector3(trans.position.x + vibrateMod*0.25f,trans.position.y,currentCharacterTrans.position.z - zPos + goZCoef);
			}
		}
	}
	
	void FixedUpdate(){
		if(GameLogic.CURRENT_GAME_STATE==0 
			&& currentCharacterTrans 
			&& !TombikController.isHeadStart ){
			cameraYPos = isFollowYPos ? Mathf.Lerp(cameraYPos,(currentCharacterTrans.position.y*halfYposVal),8.0f*(Time.fixedDeltaTime)) : cameraYPos;
		}
	}
	
	/// <summary>
	/// Each coin raises pitch by 0.03 up to 2, and volume falls by twice the rise but not below
	/// 0.35. Example: after 5 coins, pitch 1.15 and volume 0.6; after 10, pitch 1.3 and volume
	/// 0.35.
	/// </summary>
	public void playSoundEffect(int i){
		if(GameData.isSoundEnabled){
			if(i==SOUND_EFFECT_COLLECTCOIN){
				pitchTimeout=0.0f;
				pitchVal=Mathf.Min(2.0f,pitchVal+0.03f);
				collectCoinSound.pitch = pitchVal;
				collectCoinSound.volume=Mathf.Max(0.35f,0.9f - 2f*(pitchVal - 1f));
				collectCoinSound.PlayOneShot(soundEffects[i]);
			}else{
				audio.PlayOneShot(soundEffects[i]);	
			}			
		}
	}
}
