/*
 * Gives the game one entry point for Facebook: a lazily created singleton that forwards to a
 * single FaceBookOperations instance. Login runs FB.Init once, then searches /me/permissions for
 * publish_actions; without it, the user is logged out and asked to log in again with that
 * permission. The login paths end in writePermissionsOperations. On success it enables Facebook,
 * grants a one-time credit, fires OnFirstLogin and loads scores and requests; on failure it
 * disables Facebook. Methods that take a single string unpack '>'-separated arguments.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;

public class FacebookHelper  {
		
	private static FacebookHelper facebookHelper;

	/// <summary>
	/// Shared by both events; OnHide passes on the SDK's isGameShown flag as its bool.
	/// </summary>
	public delegate void FacebookInitAction(bool success);
	public static event FacebookInitAction OnFirstLogin;
	public static event FacebookInitAction OnHide;
	
	public static FacebookHelper getInstance(){
		if (facebookHelper == null){
			facebookHelper = new FacebookHelper();
		}
		return facebookHelper;
	}
	
	private FaceBookOperations fbOps = new FaceBookOperations();


	/// <summary>
	/// Static, so after FB.Init completes, later Init calls go straight to the permission check.
	/// </summary>
	private static bool isFbInit = false;
	public void Init(string requestedScript)
	{		
		if(isFbInit || FB.IsLoggedIn)			
			getWritePermissions();						
		else
			FB.Init(OnInitComplete,OnHideUnity);
	}
	
	/// <summary>
	/// Only a success while Facebook is disabled enables it, saves and fires OnFirstLogin(true).
	/// The 5000 credits are granted once ever, guarded by isFacebookLoginCreditEarned. Every
	/// success then refreshes scores and requests.
	/// </summary>
	private void writePermissionsOperations(bool res)	
	{
		if(res)
		{					
			if(!GameData.isFacebookEnabled)
			{
				GameData.isFacebookEnabled = true;
				
				if(!GameData.isFacebookLoginCreditEarned)
				{
					GameData.isFacebookLoginCreditEarned = true;
					GameData.EarnedCredit +=5000;
				}
											
				GameData.SaveGameData();				
				if(OnFirstLogin!=null)
					OnFirstLogin(true);
				GameData.trackEvent("facebook", "login", "", 1);
			}
			getFriendsScoreList();
			getRequestList();
		}			
		else
		{
			GameData.isFacebookEnabled = false;
			GameData.SaveGameData();
			if(OnFirstLogin!=null)
				OnFirstLogin(false);
		}
	}
	void OnHideUnity(bool isGameShown)	
	{
		if(OnHide!=null)
			OnHide(isGameShown);
	}
	void OnInitComplete()
	{
		isFbInit = true;
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		if(FB.IsLoggedIn){

			fbOps.getMeData();

			// publish_actions is detected by a plain substring search of the raw reply text.
			FB.API("/me/permissions", Facebook.HttpMethod.GET,delegate(FBResult response) {
				if(response.Text.Contains("publish_actions"))
				{
					writePermissionsOperations(true);
				}
				else
				{
					// Logging out first makes the next login ask for both permissions again.
					FB.Logout();
					FB.Login("basic_info,publish_actions",WritePersmissionCallback);
				}
			});
		}
		else
		{
			FB.Login("basic_info,publish_actions",WritePersmissionCallback);
		}
		
		
	}

	
	public void getWritePermissions(){
		if(FB.IsLoggedIn){
			FB.API("/me/permissions", Facebook.HttpMethod.GET,delegate(FBResult response) {
				if(response.Text.Contains("publish_actions"))
				{
					writePermissionsOperations(true);
				}
				else
				{
					FB.Logout();
					FB.Login("basic_info,publish_actions",WritePersmissionCallback);
				}
			});
		}
		else
		{
			FB.Login("basic_info,publish_actions",WritePersmissionCallback);
		}	
		
	}
	private void WritePersmissionCallback(FBResult res)
	{
		Debug.Log("WritePersmissionCallback res:"+res.Text+ " err:"+res.Error );
		if (res.Error == null){	
			if(FB.IsLoggedIn){							
				
				// getMeData starts right after this request without waiting for it, so the two
				// replies can arrive in either order.
				FB.API("/me/permissions", Facebook.HttpMethod.GET,delegate(FBResult response) {
					if(response.Text.Contains("publish_actions"))
					{
						writePermissionsOperations(true);
					}
					else
					{
						writePermissionsOperations(false);
					}
				});
				fbOps.getMeData();
			}else{
				writePermissionsOperations(false);	
			}
		}else{
			writePermissionsOperations(false);
			
		}		
	}
	
	public void getFriendsScoreList()
	{				
		fbOps.getFriendsScoreList ();
	}
	
		
	public void getGlobalScoreList()
	{
	}
	
	public void postScoreToFacebook(int score)
	{
				
		fbOps.postScoreToFacebook (score.ToString ());
	}
	
	public void recommendFacebook()
	{
		fbOps.recommendFacebook ();
	}
	
	public void shareScoreOnFacebook()
	{
		fbOps.shareScore ();
	}

	public void shareBeatedScoreOnFacebook()
	{
		fbOps.shareBeatedScore (GameData.beatedFriendName);
	}

	/// <summary>
	/// data is 'type&gt;characterIndex'; for example '1&gt;2' counts requests of type 1 for
	/// character 2.
	/// </summary>
	public int getTicketCount(string data)
	{
		string[] arr = data.Split(new string[]{">"}, System.StringSplitOptions.None);
		return fbOps.getTicketCount(int.Parse(arr[0]),int.Parse(arr[1]));
	}
	/// <summary>
	/// data is 'desc&gt;type&gt;characterIndex', followed by '&gt;fromId&gt;requestId' only when
	/// type is 0. Other types keep the "null" markers, so the request has no preset friend and
	/// deletes nothing.
	/// </summary>
	public void sendRequest(string data)
	{
		string[] arr = data.Split(new string[]{">"}, System.StringSplitOptions.None);
		string desc = arr[0];
		int type = int.Parse(arr[1]);
		int characterIndex = int.Parse(arr[2]);
		string fromId = "null";
		string requestId = "null";
		if(type ==0)
		{
			fromId = arr[3];
			requestId = arr[4];
		}			
		fbOps.sendRequest(desc,type,characterIndex,fromId,requestId);
	}
	public void getRequestList()
	{
		fbOps.getRequestList ();
	}

	/// <summary>
	/// Joins id, name and picture URL with '&gt;' and returns the Android method's int result.
	/// </summary>
	public int sendFacebookIdToServer ( string facebookId, string facebookName, string facebookPicture )
	{	
		string data = facebookId + ">" + facebookName + ">" + facebookPicture;
		return GameData.CallAndroidMethodCurrentActivity("sendFacebookIdToServer", data);
	}
}


/// <summary>
/// One score-list entry; score is kept as the string read from the reply.
/// </summary>
public class FbFriend
{
	public string id;
	public string name;
	public string pic;
	public string score;
	
	/// <summary>
	/// Download started by loadPic; FriendBoard waits for isDone before taking its texture.
	/// </summary>
	public WWW picWWW;
	public Texture picTexture;

	public FbFriend()
	{
		
	}


	public FbFriend(string _id)
	{
		id = _id;
	}

	public FbFriend(string _id,string _name,string _pic, string _score){
		id = _id;
		name = _name;
		pic = _pic;
		score = _score;
		
		loadPic();
	}

	/// <summary>
	/// Each call starts a new download from pic, replacing any earlier one.
	/// </summary>
	public void loadPic()
	{						
		picWWW = new WWW(pic);
	}



	/// <summary>
	/// Writes the texture as a PNG named by the friend id under persistentDataPath, overwriting any
	/// file of that name.
	/// </summary>
	public static void saveTextureToDisk(Texture2D texture, string fId)
	{
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.persistentDataPath, fId + ".png"), texture.EncodeToPNG());
	}
}

/// <summary>
/// One app request; characterIndex and requestType come from the JSON in its data field.
/// </summary>
public class FbRequest
{
	public string requestId;
	public string fromId;
	public string fromName;
	public string toId;
	public string toName;
	public string message;
	public int characterIndex;
	public int requestType;

	public FbRequest()
	{
		
	}

	public FbRequest(string requestId,string toId,string toName,string fromId,string fromName,string message,int characterIndex, int requestType)
	{		
		this.requestId = requestId ;
		this.fromId = fromId ;
		this.fromName = fromName ;
		this.toId = toId ;
		this.toName = toName;
		this.message = message;
		this.characterIndex = characterIndex;
		this.requestType = requestType;
	}
}
