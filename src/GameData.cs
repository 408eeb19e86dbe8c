/*
 * Holds the game's global state as static fields and persists most of it in PlayerPrefs;
 * SaveGameData and LoadGameData handle the same keys. FaceBookOperations fills the Facebook lists
 * here. The static helpers call named methods on the current Android activity with one string
 * argument. The public instance methods take one string, add credits and save at once.
 */
using UnityEngine;
using System.Collections.Generic;



public class GameData : MonoBehaviour {
	
	
	public static bool isHelpFinished = false;
	public static string meId = "";
	public static string meName = "";
	
	
	public static bool isFacebookEnabled = false;
	public static bool isFacebookRecommend = false;
	public static bool isFacebookLoginCreditEarned = false;
	
	public static string beatedFriendName = "";
	
	public static int BestScore = 0;
	public static int BuyedCredit = 0;
	public static int UsedCredit = 0;
	public static int EarnedCredit = 0;
	
	public static int LifeCount = 0;
	/// <summary>
	/// The player's score as last read from the Facebook score list; it is not persisted, so it
	/// starts at 0 each session.
	/// </summary>
	public static int FbScore = 0;
	public static int HeadStartCount = 0;
	public static int StormCount = 4;
	
	public static float ScoreMultiplier = 1.0f;		
	
	public static float UpdateValHeadStart = 0.0f;
	public static float UpdateValZipzip = 0.0f;
	public static float UpdateValX2 = 0.0f;
	public static float UpdateValMagnet = 0.0f;
	public static float UpdateValStorm = 0.0f;
	
	public static bool isCharacterBuyed01 = true;
	public static bool isCharacterBuyed02 = false;
	public static bool isCharacterBuyed03 = false;
	
	
	public static int SelectedGameCharacter = 0;
	
	public static bool isMissionWindowShowed = false;
	public static bool isSoundEnabled = true;
	
	public static  bool isMusicEnabled = true;

	/// <summary>
	/// Kept in the order of the scores reply; FriendBoard indexes into it.
	/// </summary>
	public static List<FbFriend> friendList = new List<FbFriend>();
	public static List<FbRequest> requestList = new List<FbRequest>();
	/// <summary>
	/// Filled by getFriendsScoreList with ids only and serialized by sendBeatedsToServer.
	/// </summary>
	public static List<FbFriend> newBeatedList = new List<FbFriend>();
	public static List<FbFriend> oldBeatedList = new List<FbFriend>();
	
	public static  bool isNewRequestsAvailable = false;
	
	
	public static bool isRequestlistModified= false;

	public static int RunCount = 0;


	/// <summary>
	/// Example: 5000 bought plus 10000 earned minus 3000 used gives 12000.
	/// </summary>
	public static int GetAvailCredit()
	{  
		return BuyedCredit+ EarnedCredit-UsedCredit;
	}
	
	public static void AddEarnedCredit(int c)
	{  
		EarnedCredit+=c;
	}
	
	/// <summary>
	/// Booleans are stored as 1 or 0; PlayerPrefs.Save at the end writes all keys out.
	/// </summary>
	public static void SaveGameData()
	{		
		PlayerPrefs.SetInt("isFacebookEnabled", isFacebookEnabled?1:0);
		PlayerPrefs.SetInt("isFacebookRecommend", isFacebookRecommend?1:0);
		PlayerPrefs.SetInt("isFacebookLoginCreditEarned", isFacebookLoginCreditEarned?1:0);
		
		PlayerPrefs.SetInt("isHelpFinished", isHelpFinished?1:0);		
		PlayerPrefs.SetInt("isMissionWindowShowed", isMissionWindowShowed?1:0);
		
		PlayerPrefs.SetString("meId", meId);
		PlayerPrefs.SetString("meName", meName);
		
		PlayerPrefs.SetInt("BestScore", BestScore);
		PlayerPrefs.SetInt("BuyedCredit", BuyedCredit);
		PlayerPrefs.SetInt("EarnedCredit", EarnedCredit);
		PlayerPrefs.SetInt("UsedCredit", UsedCredit);
		
		PlayerPrefs.SetInt("LifeCount", LifeCount);	    
		PlayerPrefs.SetInt("HeadStartCount", HeadStartCount);
		PlayerPrefs.SetInt("StormCount", StormCount);
		
		PlayerPrefs.SetFloat("UpdateValHeadStart", UpdateValHeadStart);	    
		PlayerPrefs.SetFloat("UpdateValZipzip", UpdateValZipzip);
		PlayerPrefs.SetFloat("UpdateValX2", UpdateValX2);
		PlayerPrefs.SetFloat("UpdateValMagnet", UpdateValMagnet);
		
		PlayerPrefs.SetFloat("UpdateValStorm", UpdateValStorm);
		PlayerPrefs.SetFloat("ScoreMultiplier", ScoreMultiplier);
		
		
								
		PlayerPrefs.SetInt("isCharacterBuyed01", isCharacterBuyed01?1:0);
		PlayerPrefs.SetInt("isCharacterBuyed02", isCharacterBuyed02?1:0);
		PlayerPrefs.SetInt("isCharacterBuyed03", isCharacterBuyed03?1:0);
		
		PlayerPrefs.SetInt("SelectedGameCharacter", SelectedGameCharacter);
		
		PlayerPrefs.SetInt("isSoundEnabled", isSoundEnabled?1:0);
				
		PlayerPrefs.SetInt("isMusicEnabled", isMusicEnabled?1:0);
		
		PlayerPrefs.SetInt("RunCount", RunCount);
		
		PlayerPrefs.Save();
		
	}
	
	/// <summary>
	/// The defaults match the field initializers (StormCount 4, first character owned, sound and
	/// music on, multiplier 1), so a fresh install loads the same state as the initial fields.
	/// </summary>
	public static void LoadGameData()
	{
		
		isFacebookEnabled = PlayerPrefs.GetInt("isFacebookEnabled",0)==1?true:false;
		isFacebookRecommend = PlayerPrefs.GetInt("isFacebookRecommend",0)==1?true:false;
		isFacebookLoginCreditEarned = PlayerPrefs.GetInt("isFacebookLoginCreditEarned",0)==1?true:false;
		
		isHelpFinished = PlayerPrefs.GetInt("isHelpFinished",0)==1?true:false;
		isMissionWindowShowed = PlayerPrefs.GetInt("isMissionWindowShowed",0)==1?true:false;
		
		meId = PlayerPrefs.GetString("meId", "");
		meName = PlayerPrefs.GetString("meName", "");


		BestScore = PlayerPrefs.GetInt("BestScore",0);
		BuyedCredit = PlayerPrefs.GetInt("BuyedCredit",0);
		EarnedCredit = PlayerPrefs.GetInt("EarnedCredit",0);
		UsedCredit = PlayerPrefs.GetInt("UsedCredit",0);
		LifeCount = PlayerPrefs.GetInt("LifeCount",0);
		HeadStartCount = PlayerPrefs.GetInt("HeadStartCount",0);
		StormCount = PlayerPrefs.GetInt("StormCount",4);
		
		UpdateValHeadStart = PlayerPrefs.GetFloat("UpdateValHeadStart",0.0f);
		UpdateValZipzip = PlayerPrefs.GetFloat("UpdateValZipzip",0.0f);
		UpdateValX2 = PlayerPrefs.GetFloat("UpdateValX2",0.0f);
		UpdateValMagnet = PlayerPrefs.GetFloat("UpdateValMagnet",0.0f);
		UpdateValStorm = PlayerPrefs.GetFloat("UpdateValStorm",0.0f);		
		ScoreMultiplier = PlayerPrefs.GetFloat("ScoreMultiplier",1.0f);
		
		isCharacterBuyed01 = PlayerPrefs.GetInt("isCharacterBuyed01",1)==1?true:false;
		isCharacterBuyed02 = PlayerPrefs.GetInt("isCharacterBuyed02",0)==1?true:false;
		isCharacterBuyed03 = PlayerPrefs.GetInt("isCharacterBuyed03",0)==1?true:false;
		
		
		SelectedGameCharacter = PlayerPrefs.GetInt("SelectedGameCharacter",0);
		
		isSoundEnabled = PlayerPrefs.GetInt("isSoundEnabled",1)==1?true:false;
		
		isMusicEnabled = PlayerPrefs.GetInt("isMusicEnabled",1)==1?true:false;
		
		RunCount = PlayerPrefs.GetInt("RunCount",0);
	}
		
	/// <summary>
	/// Gets the current activity from UnityPlayer and calls methodName with one string argument,
	/// expecting an int back.
	/// </summary>
	public static int CallAndroidMethodCurrentActivity(string methodName,string param)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		return jo.Call<int>(methodName, param);

	}
	
	public void catchRecommendFromAndroid(string val)
	{		
		isFacebookRecommend = true;
		EarnedCredit += 5000;
		SaveGameData();
		GameOverMenu.isShowRecommendFacebookWindow = true;
	}
	/// <summary>
	/// credit must parse as an int; it is added to the bought total rather than replacing it.
	/// </summary>
	public void setBuyedOldTotalCredit(string credit)
	{		
		BuyedCredit += int.Parse(credit);
		GameData.SaveGameData();
	}
	/// <summary>
	/// Each of seven product ids adds a fixed amount, from 5000 to 500000, and saves; any other id
	/// changes nothing.
	/// </summary>
	public void setBuyedCredit(string creditType)
	{	
		if(creditType.Equals("tombik_coin_001"))
		{
			Debug.Log("5.000 COIN ADDED");
			BuyedCredit += 5000;
			GameData.SaveGameData();
		}
		if(creditType.Equals("tombik_coin_002"))
		{
			Debug.Log("12.000 COIN ADDED");
			BuyedCredit += 12000;
			GameData.SaveGameData();
		}
		if(creditType.Equals("tombik_coin_003"))
		{
			Debug.Log("20.000 COIN ADDED");
			BuyedCredit += 20000;
			GameData.SaveGameData();
		}
		if(creditType.Equals("tombik_coin_004"))
		{
			Debug.Log("50.000 COIN ADDED");
			BuyedCredit += 50000;
			GameData.SaveGameData();
		}
		if(creditType.Equals("tombik_coin_005"))
		{
			Debug.Log("120.000 COIN ADDED");
			BuyedCredit += 120000;
			GameData.SaveGameData();
		}
		if(creditType.Equals("tombik_coin_006"))
		{
			Debug.Log("200.000 COIN ADDED");
			BuyedCredit += 200000;
			GameData.SaveGameData();
		}
		if(creditType.Equals("tombik_coin_007"))
		{
			Debug.Log("500.000 COIN ADDED");
			BuyedCredit += 500000;
			GameData.SaveGameData();
		}
	}
	
	
	public static void sendPlayCount()
	{		
		GameData.CallAndroidMethodCurrentActivity("sendPlayCount", null);
	}
	/// <summary>
	/// true only when the Android method returns exactly 1.
	/// </summary>
	public static bool IsNotifEnabled()
	{		
		int ret = GameData.CallAndroidMethodCurrentActivity("isNotifEnabled", null);
		if(ret==1)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The flag is passed as the text "true" or "false".
	/// </summary>
	public static void setNotifEnabled(bool isEnabled)
	{
		string param = "false";
		if(isEnabled)
		{
			param = "true";
		}
		GameData.CallAndroidMethodCurrentActivity("setNotifEnabled", param);
	}
	/// <summary>
	/// The four values are joined by '&gt;'; for example an empty label gives
	/// 'facebook&gt;share&gt;&gt;1'.
	/// </summary>
	public static void trackEvent(string category, string action, string label, long value)
	{
		GameData.CallAndroidMethodCurrentActivity("trackEvent",category +">"+action+">"+label +">"+value);
	}
}
