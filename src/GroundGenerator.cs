using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the ground pieces one after another along z ahead of the camera and removes those far
/// behind. Each copy keeps its prefab's name, since BarrierGenerator reads the name of the piece
/// under it. While Facebook is on, a board is put beside the track where a friend's score lies.
/// </summary>
public class GroundGenerator : MonoBehaviour {

	public GameObject[] groundPrefabs;
	public GameObject friendBoardPrefab;
	/// <summary>
	/// Set when a run is over; the track is then laid afresh from the start.
	/// </summary>
	public static bool resetGround;
	// Rows come about 15 apart and BarrierGenerator skips the first two on a bridge, so a piece
	// must be long enough for more rows than that.
	public float pieceLength = 60f;

	private Transform cam;
	private List<GameObject> pieces = new List<GameObject>();
	private List<string> boardFriendIds = new List<string>();
	private GameObject place1Prefab;
	private float nextZ;
	private bool isLastBridge;

	// The track starts one piece behind z 0, and the pieces before safeLength are plain place1.
	private float safeLength = 60f;
	private float aheadDistance = 150f;
	private float behindDistance = 40f;

	void Start () {
		cam = GameObject.Find("Main Camera").transform;
		place1Prefab = groundPrefabs[0];
		for (int i = 0; i < groundPrefabs.Length; i++) {
			if (groundPrefabs[i].name.Equals("place1"))
				place1Prefab = groundPrefabs[i];
		}
		layFromStart();
	}

	void Update () {
		if (resetGround) {
			resetGround = false;
			for (int i = 0; i < pieces.Count; i++) {
				if (pieces[i])
					Destroy(pieces[i]);
			}
			pieces.Clear();
			boardFriendIds.Clear();
			layFromStart();
		}

		// The camera follows the runner only in the intro and the run. After a reset it may still
		// stand where the last run ended, beyond the laid track, so the track is left as it is.
		if ((GameLogic.CURRENT_GAME_STATE == 0 || GameLogic.CURRENT_GAME_STATE == 1) && cam.position.z < nextZ) {
			layUntil(cam.position.z + aheadDistance);

			while (pieces.Count > 0 && (!pieces[0] || pieces[0].transform.position.z + pieceLength / 2f < cam.position.z - behindDistance)) {
				if (pieces[0])
					Destroy(pieces[0]);
				pieces.RemoveAt(0);
			}
		}

		if (GameData.isFacebookEnabled && friendBoardPrefab)
			placeFriendBoards();
	}

	private void layFromStart() {
		nextZ = -pieceLength;
		isLastBridge = false;
		layUntil(aheadDistance);
	}

	private void layUntil(float z) {
		while (nextZ < z) {
			GameObject prefab = choosePiece();
			Vector3 pos = new Vector3(prefab.transform.position.x, prefab.transform.position.y, nextZ + pieceLength / 2f);
			GameObject piece = (GameObject)Instantiate(prefab, pos, prefab.transform.rotation);
			piece.name = prefab.name;
			pieces.Add(piece);
			isLastBridge = prefab.name.StartsWith("bridge");
			nextZ += pieceLength;
		}
	}

	/// <summary>
	/// Plain place1 at the start and until the help is finished; afterwards any piece, but never
	/// two bridges in a row.
	/// </summary>
	private GameObject choosePiece() {
		if (nextZ < safeLength || !GameData.isHelpFinished)
			return place1Prefab;

		GameObject prefab = groundPrefabs[Random.Range(0, groundPrefabs.Length)];
		if (isLastBridge && prefab.name.StartsWith("bridge"))
			prefab = place1Prefab;
		return prefab;
	}

	/// <summary>
	/// A friend's score, divided by the multiplier, is the distance of the board; it is placed once
	/// it lies ahead of the camera on the laid track, and once the friend's picture is asked for
	/// (the list is then complete, not one about to be fetched again after a score post).
	/// </summary>
	private void placeFriendBoards() {
		for (int i = 0; i < GameData.friendList.Count; i++) {
			FbFriend friend = GameData.friendList[i];
			if (friend.id == null || friend.picWWW == null || friend.id.Equals(GameData.meId) || boardFriendIds.Contains(friend.id))
				continue;

			int score;
			if (!int.TryParse(friend.score, out score) || score <= 0)
				continue;

			float z = score / GameData.ScoreMultiplier;
			if (z > cam.position.z && z < nextZ) {
				GameObject board = (GameObject)Instantiate(friendBoardPrefab, new Vector3(4f, 0f, z), Quaternion.identity);
				board.GetComponent<FriendBoard>().friendIndex = i;
				boardFriendIds.Add(friend.id);
			}
		}
	}
}
