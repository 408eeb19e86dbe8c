/*
 * Wraps the game's Facebook SDK calls: feed posts, reading the player's profile, syncing scores
 * and handling app requests. Each method starts an asynchronous FB call. The real work happens in
 * its callback, which parses the JSON reply with SimpleJSON and writes results into GameData's
 * static fields and lists. getFriendsScoreList and postScoreToFacebook drive each other: a
 * successful post refreshes the list, and a fetched list whose own score trails BestScore triggers
 * a post. When requests are listed, duplicates are deleted on the server rather than added to
 * GameData.requestList.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;
using SimpleJSON;

public class FaceBookOperations {

	public void recommendFacebook()
	{
		string link="https://play.google.com/store/apps/details?id=com.lanlevo.tombik";
		link ="https://apps.facebook.com/tombikapp/";

		// The reward is granted only when the feed dialog returns without an error. The recommend
		// flag is set, 5000 earned credits are added and saved, and the game-over menu is told to
		// show its confirmation window.
		FacebookDelegate onRecommendComplete = delegate(FBResult response) {
						
			if(response.Error==null)
			{
				GameData.isFacebookRecommend = true;
				GameData.EarnedCredit += 5000;
				GameData.SaveGameData(); 
				GameOverMenu.isShowRecommendFacebookWindow=true;
			}
		};
		
		FB.Feed(	link: link,
		        	linkName:"Tombik",
		        	linkCaption: "LanleVo",
		        	linkDescription:"Brand new runner game",
		        	picture:"http://203.0.113.10:81/tombik/tombikicon96.png",
		        	properties: new Dictionary<string, string[]>(),
		        	callback: onRecommendComplete);
	}
	
	public void shareScore()
	{
		string link="https://play.google.com/store/apps/details?id=com.lanlevo.tombik";
		link ="https://apps.facebook.com/tombikapp/";
		
		FacebookDelegate onShareScoreComplete = delegate(FBResult response) {
			if (response.Error == null) {
			}
		};

		FB.Feed(	link: link,
        			linkName:"Tombik",
        			linkCaption:GameData.meName+" got new high score",
        			linkDescription: "score :"+GameData.BestScore,
        			picture:"http://203.0.113.10:81/tombik/tombikicon96.png",
        			properties: new Dictionary<string, string[]>(),
        			callback: onShareScoreComplete);

		// The event is tracked as soon as the dialog is opened, before its callback runs, so it is
		// counted whether or not the post succeeds.
		GameData.trackEvent("facebook", "share", "", 1);
	}

	/// <summary>
	/// friendName goes into the caption; FacebookHelper passes GameData.beatedFriendName, which
	/// getFriendsScoreList sets when the player overtakes a friend.
	/// </summary>
	public void shareBeatedScore(string friendName)
	{
		string link = "https://play.google.com/store/apps/details?id=com.lanlevo.tombik";
		link ="https://apps.facebook.com/tombikapp/";
		
		FacebookDelegate onShareScoreComplete = delegate(FBResult response) {
			if (response.Error == null) {
			}
		};

		FB.Feed(	link: link,
		       		linkName:"Tombik",
		        	linkCaption:GameData.meName+" passed the high score of " + friendName,
		        	linkDescription: "score :"+GameData.BestScore,
		        	picture:"http://203.0.113.10:81/tombik/tombikicon96.png",
		        	properties: new Dictionary<string, string[]>(),
		        	callback: onShareScoreComplete);
		
		GameData.trackEvent("facebook", "shareBeated", "", 1);
		
	}
	
	
	public void getMeData()
	{			
		Debug.Log("Try to get me data");
		// On success the id and name are saved through SaveGameData before all three values are
		// forwarded to the Android side through FacebookHelper.
		FB.API("/me?fields=picture,name,id", Facebook.HttpMethod.GET, delegate(FBResult response) {
		
			Debug.Log(response.Text);
			if (response.Error != null) {
				Debug.Log(response.Error);
				return;
			}
		
			JSONNode jResult=JSON.Parse(response.Text);
			GameData.meId = (string)jResult["id"];
			GameData.meName = (string)jResult["name"];
			// The picture URL is nested under picture.data.url in the reply; it is forwarded but
			// not stored in GameData.
			string facebookPicture = (string)jResult["picture"]["data"]["url"];
			GameData.SaveGameData();
		
			FacebookHelper.getInstance().sendFacebookIdToServer ( GameData.meId, GameData.meName, facebookPicture );
		
			Debug.Log("USERID :"+GameData.meId);
		});
	}

	/// <summary>
	/// Rebuilds GameData.friendList from the app's score list, compares the player's new rank with
	/// the old one and, on an overtake, reports the beaten friends.
	/// </summary>
	public void getFriendsScoreList()
	{
		
		GameData.newBeatedList.Clear ();
		GameData.oldBeatedList.Clear ();
		int oldIndex = 0;		
		int newIndex = 0;	
		bool isHaveList=false;
		bool isFriendPassed = false;
		// Before the old list is cleared, it is scanned: oldIndex records the player's position
		// and every friend after the player goes into oldBeatedList. Example: old list [A, me, B,
		// C] gives oldIndex 1 and oldBeatedList [B, C]. isHaveList is true only if an earlier list
		// existed, which later gates the overtake check.
		for(int i = 0;i<GameData.friendList.Count;i++)
		{
			isHaveList=true;
			if(GameData.friendList[i].id.Equals(GameData.meId))
			{		
				isFriendPassed = true;
				oldIndex = i;
			}
			else 
			{	
				if(isFriendPassed)
					GameData.oldBeatedList.Add( new FbFriend(GameData.friendList[i].id));
				
			}
		}
		
		
		GameData.friendList.Clear ();

		// The app's scores are requested by its AppId, with each entry limited to its user and
		// score fields.
		string req = "/" + FB.AppId + "/scores?fields=user,score";
		FB.API (req, Facebook.HttpMethod.GET, delegate (FBResult result)
		{
			if (result.Error != null)
			{
				Debug.Log (result.Error);
			}
			else
			{
				Debug.Log (result.Text);

				JSONNode jResult = JSON.Parse (result.Text);
				int count = jResult ["data"].Count;
				string uids = "";
				for (int i = 0; i < count; i++)
				{
					FbFriend fd = new FbFriend ();
					fd.id = (string)jResult ["data"] [i] ["user"] ["id"];
					fd.name = (string)jResult ["data"] [i] ["user"] ["name"];
					fd.score = (string)jResult ["data"] [i] ["score"];														
			
					
					// Entries missing an id, name or score are skipped, so friendList and the id
					// list for the picture query hold only complete entries.
					if (fd.id != null && !fd.id.Equals ("") && fd.name != null && !fd.name.Equals ("") && fd.score != null && !fd.score.Equals (""))
					{					
						uids += "\"" + fd.id + "\"";
						
						// A comma follows each kept id unless it is the reply's last entry; a
						// comma left after skipped trailing entries is removed by the TrimEnd
						// after the loop.
						if (i < (count - 1))
						{						
							uids += ",";
						}

						GameData.friendList.Add (fd);
						Debug.Log ("UNITY FB LIST :" + fd.id + " " + fd.name);
						// FbScore changes only when the player's own entry is in the reply;
						// otherwise it keeps its previous value.
						if (fd.id.Equals (GameData.meId))
							GameData.FbScore = int.Parse (fd.score);
										
					}

				} 
				uids = uids.TrimEnd (',');

				// If the Facebook score trails the local best, the best is posted instead of
				// continuing. postScoreToFacebook then calls this method again on success, and
				// that pass processes the refreshed list.
				if (GameData.FbScore < GameData.BestScore)
				{					
					this.postScoreToFacebook (GameData.BestScore.ToString ());					
				}
				else
				{
															
					if (isHaveList)
					{
						for (int i = 0; i < GameData.friendList.Count; i++)
						{
							if (GameData.friendList [i].id.Equals (GameData.meId))
							{		
								newIndex = i;
								break;
							}
						}
			
						// An overtake needs the player's new position to be above the old one,
						// with someone still ranked below. Example: old [A, me, B] gives oldIndex
						// 1; new [me, A, B] gives newIndex 0. A then becomes beatedFriendName, and
						// positions 1 through oldIndex, here only A, go into newBeatedList.
						if (newIndex < oldIndex && (GameData.friendList.Count- 1 > newIndex))
						{							
							GameData.beatedFriendName = GameData.friendList [newIndex+1].name;
							GameOverMenu.isBeatFriendFacebookWindow = true;
							for (int i = newIndex+1; i <= oldIndex && i < GameData.friendList.Count; i++)
							{
								GameData.newBeatedList.Add( new FbFriend(GameData.friendList[i].id) );
								Debug.Log ("ANAN BEAT 0 :"+GameData.friendList[i].id);
							}						
							Debug.Log ("ANAN BEAT 1" );
							sendBeatedsToServer();
						}
				
					}

					// Profile pictures for all kept ids come from one FQL query, passed as the q
					// parameter. Each matching friend gets its pic URL and starts the download
					// through loadPic, which FriendBoard later polls.
					string fql_query = "SELECT uid,pic FROM user WHERE  uid in (" + uids + ")";
					Dictionary<string, string> query = new Dictionary<string, string> ();
					query ["q"] = fql_query ;
					FB.API ("/fql", Facebook.HttpMethod.GET, delegate (FBResult result2)
					{
						if (result2.Error != null)
						{
							Debug.Log (result2.Error);
						}
						else
						{					
							JSONNode jResult2 = JSON.Parse (result2.Text);
							int count2 = jResult2 ["data"].Count;
							for (int i = 0; i < count2; i++)
							{
								string uid = (string)jResult2 ["data"] [i] ["uid"];
								string pic = (string)jResult2 ["data"] [i] ["pic"];
								
								Debug.Log ("UNITY FB LIST 2:" + uid + " " + pic);
							
								
								if (uid != null && !uid.Equals ("") &&  pic != null && !pic.Equals (""))
								{
									for (int j = 0; j < GameData.friendList.Count; j++)
									{
										// Only the first friend with that id gets the picture; the
										// break stops the search there.
										if (GameData.friendList [j].id.Equals (uid))
										{
											GameData.friendList [j].pic = pic;											
											GameData.friendList [j].loadPic ();
											break;
										}
									}									
								}
							}
						}
					}, query);
				}

			}
		});
	}

	/// <summary>
	/// The score goes as a form field named score. On success the friend list is fetched again,
	/// which repeats the comparison with BestScore.
	/// </summary>
	public void postScoreToFacebook(string score)
	{
		Dictionary<string, string> scored = new Dictionary<string, string>();
		scored.Add("score", score);	

		Debug.Log ("Trying to post score");	
		FB.API("/me/scores", Facebook.HttpMethod.POST, delegate(FBResult response){
			if (response.Error != null) {
				Debug.Log(response.Error);
			}else{				
				getFriendsScoreList();				
			}
		}, scored);
		
	}

	/// <summary>
	/// The JSON data string carries requestType and characterIndex. The literal "null" as fromId
	/// means no preset recipient and the 'Request Ticket' title; a real id targets that friend
	/// under 'Send Ticket'. After a successful send, a requestId other than "null" is deleted as
	/// answered.
	/// </summary>
	public void sendRequest(string desc,int type, int characterIndex,string fromId,string requestId)
	{
		string operationData = "{\"requestType\":"+type+",\"characterIndex\":"+characterIndex+"}";

		string title = fromId.Equals("null")?"Request Ticket" :"Send Ticket";
		FacebookDelegate inviteCallback = delegate(FBResult response) {			
			if (response.Error != null) {
				Debug.Log(response.Error);
			}else{
				if(!requestId.Equals("null"))
				{					
					deleteRequest(requestId);
				}
				GameData.trackEvent("facebook", "sendRequest", "", 1);
			}
		};

		FB.AppRequest(
			message: desc,
			filters: "",
			to: fromId.Equals("null")?null:new string[]{fromId},
			title: title,
			data: operationData,
			callback: inviteCallback
		        );	
	}
	public void getRequestList()
	{
		
		// Each request's data field is itself a JSON string, parsed a second time for
		// characterIndex and requestType. A request that duplicates one already listed is deleted
		// on the server instead of added. isRequestlistModified is set after the whole reply is
		// processed.
		FB.API("me/apprequests?fields=id,to,from,data,message",Facebook.HttpMethod.GET , delegate(FBResult response) {
			if (response.Error != null) {
				Debug.Log(response.Error);
			}else{
				
				GameData.requestList.Clear();
				JSONNode jResult=JSON.Parse(response.Text);
				int count = jResult["data"].Count;
				for(int i = 0;i<count;i++)
				{					
					FbRequest fr = new FbRequest();
					fr.requestId = (string)jResult["data"][i]["id"];
					fr.toId = (string)jResult["data"][i]["to"]["id"] ;
					fr.toName = (string)jResult["data"][i]["to"]["name"] ;
					fr.fromId = (string)jResult["data"][i]["from"]["id"] ;
					fr.fromName = (string)jResult["data"][i]["from"]["name"] ;
					fr.message = (string)jResult["data"][i]["message"] ;
					JSONNode jOperation =JSON.Parse((string)jResult["data"][i]["data"]);
					fr.characterIndex = jOperation["characterIndex"].AsInt  ;
					fr.requestType = jOperation["requestType"].AsInt ;

					if(isUniqueRequest(fr))
					{
						GameData.requestList.Add(fr);
					}
					else
					{
						deleteRequest(fr.requestId);
					}
				}
				GameData.isRequestlistModified = true;
			}
		});
	}
	/// <summary>
	/// The local entry is dropped only after the server delete succeeds; on error both copies
	/// remain.
	/// </summary>
	void deleteRequest(string requestId)
	{		
		FB.API("/"+requestId, Facebook.HttpMethod.DELETE , delegate(FBResult response) {
			if (response.Error != null) {
				Debug.Log(response.Error);
			}
			else
			{
				removeRequestFromList(requestId);
			}
		});
	}
	/// <summary>
	/// Removes the first entry with that id and flags the list as changed; nothing happens if no
	/// entry matches.
	/// </summary>
	void removeRequestFromList(string requestId)
	{		
		int index = -1;
		for(int i = 0;i<GameData.requestList.Count;i++)
		{
			if(requestId.Equals(GameData.requestList[i].requestId))
			{
				index = i;
				break;
			}
		}
		
		if(index>-1)
		{
			GameData.requestList.RemoveAt(index);
			GameData.isRequestlistModified = true;
		}
	}
	/// <summary>
	/// A request is a duplicate if its id is already listed, or if the same sender already has one
	/// of the same type for the same character. Example: two requests from one friend, both type 0
	/// and character 2, keep only the first.
	/// </summary>
	bool isUniqueRequest(FbRequest f)
	{		
		for(int i = 0;i<GameData.requestList.Count;i++)
		{
			if(f.requestId.Equals(GameData.requestList[i].requestId) || 
			   (    		f.fromId.Equals(GameData.requestList[i].fromId) && 
				    		f.requestType == GameData.requestList[i].requestType && 
				    		f.characterIndex ==GameData.requestList[i].characterIndex) )
			{
				return false;
			}
		}		
		return true;
	}

	/// <summary>
	/// Counts listed requests that match both type and character index; an empty list gives 0.
	/// </summary>
	public int getTicketCount(int requestType,int characterIndex)
	{
		int count = 0;
		for(int i = 0;i<GameData.requestList.Count;i++)
		{
			if(requestType == GameData.requestList[i].requestType && 
			   characterIndex == GameData.requestList[i].characterIndex)
			{
				count ++;
			}
		}
		return count;
	}
	/// <summary>
	/// Payload layout: new beaten ids joined by '&gt;', '#', old lower-ranked ids joined by '&gt;',
	/// '#', the player id, '#', the best score, '#'. Example: new [A], old [B, C], id 7 and score
	/// 900 give A#B&gt;C#7#900#.
	/// </summary>
	void sendBeatedsToServer()
	{
		string newBeatedIds="";
		string oldBeatedIds="";
		string data = "";
		for(int i = 0;i<GameData.newBeatedList.Count;i++)		
		{
			newBeatedIds +=GameData.newBeatedList[i].id;
			if(i<GameData.newBeatedList.Count-1)
				newBeatedIds +=">";
		}
		for(int i = 0;i<GameData.oldBeatedList.Count;i++)		
		{
			oldBeatedIds +=GameData.oldBeatedList[i].id;
			if(i<GameData.oldBeatedList.Count-1)
				oldBeatedIds +=">";
		}
		
		data = newBeatedIds + "#"+oldBeatedIds+"#"+GameData.meId+"#"+GameData.BestScore+"#";

		GameData.CallAndroidMethodCurrentActivity("sendBeatedsToServer", data);
	}
}
