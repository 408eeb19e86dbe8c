using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The three missions of the current set: run a distance, collect coins and jump a number of times,
/// each in one run. The set level and the finished flags are kept in PlayerPrefs; each completed
/// set raises the level, and with it the values.
/// </summary>
public static class MissionControl {

	public class Mission
	{
		public int type;
		public int val;
		public bool isFinished;
	}

	public static List<Mission> missionList = new List<Mission>();

	/// <summary>
	/// Jumps in the current run; TombikController counts them, GameLogic clears them when a run starts.
	/// </summary>
	public static int jumpCount;

	private static int level;

	public static void LoadMissions()
	{
		level = PlayerPrefs.GetInt("missionLevel", 0);
		missionList.Clear();
		for(int i = 0; i < 3; i++)
		{
			Mission mission = new Mission();
			mission.type = i;
			mission.val = getMissionVal(i);
			mission.isFinished = PlayerPrefs.GetInt("missionFinished" + i, 0) == 1;
			missionList.Add(mission);
		}
	}

	private static int getMissionVal(int type)
	{
		switch(type)
		{
		case 0:
			return 500 + 250 * level;
		case 1:
			return 50 + 25 * level;
		default:
			return 5 + 3 * level;
		}
	}

	public static string GetMissionText(int type, int val)
	{
		switch(type)
		{
		case 0:
			return "Run " + val + " m in one run";
		case 1:
			return "Collect " + val + " coins in one run";
		default:
			return "Jump " + val + " times in one run";
		}
	}

	/// <summary>
	/// Called at the end of a run; marks and saves the missions the run reached and tells whether
	/// the whole set is done.
	/// </summary>
	public static bool CheckMissions(int distance, int coins, int jumps)
	{
		for(int i = 0; i < missionList.Count; i++)
		{
			Mission mission = missionList[i];
			int reached = mission.type == 0 ? distance : (mission.type == 1 ? coins : jumps);
			if(!mission.isFinished && reached >= mission.val)
			{
				mission.isFinished = true;
				PlayerPrefs.SetInt("missionFinished" + i, 1);
			}
		}
		PlayerPrefs.Save();
		return IsAllFinished();
	}

	public static bool IsAllFinished()
	{
		for(int i = 0; i < missionList.Count; i++)
		{
			if(!missionList[i].isFinished)
				return false;
		}
		return missionList.Count > 0;
	}

	/// <summary>
	/// Starts the next, harder set with nothing finished.
	/// </summary>
	public static void NextSet()
	{
		PlayerPrefs.SetInt("missionLevel", level + 1);
		for(int i = 0; i < 3; i++)
		{
			PlayerPrefs.SetInt("missionFinished" + i, 0);
		}
		PlayerPrefs.Save();
		LoadMissions();
	}
}
