/*
 * Shows one friend's score and picture on a scene object and bends the score label along a curve
 * as the camera approaches, destroying the object once the camera passes it. It reads
 * GameData.friendList[friendIndex], so friendIndex must point at an entry whose picture download
 * has started.
 */
using UnityEngine;
using SimpleJSON;

public class FriendBoard : MonoBehaviour {
	
	public EasyFontTextMesh friendScoreText;
	public GameObject picPlane;
	public Transform scoreTextHolder;
	private bool isInit = false;
	private Vector3 holderPos;
	private Vector3 curved;
	public int friendIndex=-1;
	
	// Use this for initialization
	void Start () {
		
		holderPos = new Vector3(scoreTextHolder.position.x,scoreTextHolder.position.y,scoreTextHolder.position.z);
		// The full offset applies at 100 units from the camera and scales with the square of the
		// distance.
		curved = new Vector3(8.5f,-7.0f,0.0f);

	}
	
	// Update is called once per frame
	void Update () {
		
		// Runs only once; -1 means no friend is assigned, and the texture is taken only after its
		// download finishes.
		if(friendIndex >-1 && !isInit && GameData.friendList[friendIndex].picWWW.isDone)		
		{			
			isInit = true;
			friendScoreText.Text = GameData.friendList[friendIndex].score;			
	    	picPlane.renderer.material.mainTexture = GameData.friendList[friendIndex].picWWW.texture;
		}

		// Example: 50 units ahead gives sp 0.5, moving the holder by curved*0.25 = (2.125, -1.75,
		// 0). At the camera the offset is zero, and once behind it sp is negative and the object
		// is destroyed.
		float sp = (scoreTextHolder.position.z - CameraControl.currentPosition.z )/100.0f;
		scoreTextHolder.position = holderPos + ( curved * (sp*sp));

		if(sp<0)
		{
			DestroyObject(gameObject);
		}

		
	}
}
