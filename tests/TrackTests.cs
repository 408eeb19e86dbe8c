using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The track as Scene.cs builds it, run in this process (the screen does not show the track):
// ground pieces named as their prefabs, the rows BarrierGenerator lays on them, rolling barrels,
// carts and coin arcs. The engine is static, so the scene of an earlier in-process test is reused.
[Collection("in-process")]
public class TrackTests
{
	static readonly string[] PieceNames = { "place1", "place1Left", "place1Right", "place1v2", "place3", "place4",
		"place5", "bridge", "bridgeLeft", "bridgeRight", "bridgeSeaLeft", "bridgeSeaRight" };

	static GameObject[] Roots(Func<GameObject, bool> which)
	{
		return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null && which(g)).ToArray();
	}

	// What a ray down from just above the track at (x, z) meets first (boxes around its start are skipped).
	static RaycastHit Down(float x, float z)
	{
		RaycastHit hit;
		Physics.Raycast(new Ray(new Vector3(x, 0.3f, z), Vector3.down), out hit);
		return hit;
	}

	static bool GroundUnder(float x, float z)
	{
		RaycastHit hit = Down(x, z);
		return hit.collider && !hit.collider.isTrigger && PieceNames.Contains(hit.transform.name) && Mathf.Abs(hit.distance - 0.3f) < 0.01f;
	}

	[Fact]
	public void RunLaysNamedPiecesRowsOnGroundRollingBarrelsCartsAndCoinArcs()
	{
		GameRun.InProcessScene();
		Engine.Run(0.1f);
		UnityEngine.Random.seed = 7;
		GameData.isHelpFinished = true;
		GameData.isMissionWindowShowed = true;
		GameData.LifeCount = 99;
		GameObject runner = GameObject.FindGameObjectWithTag("Player");
		runner.GetComponent<TombikController>().resetCharacter();
		GroundGenerator.resetGround = true;
		GameLogic.CURRENT_GAME_STATE = 1;
		Engine.Run(5f);
		Assert.Equal(0, GameLogic.CURRENT_GAME_STATE);
		float z = runner.transform.position.z;

		// Pieces named as their prefabs, end to end from behind the runner to far ahead; the ray
		// BarrierGenerator casts down the middle lane reads each one's name, even over the sea.
		GameObject[] pieces = Roots(g => PieceNames.Contains(g.name)).OrderBy(g => g.transform.position.z).ToArray();
		Assert.True(pieces.First().transform.position.z - 30f <= z && pieces.Last().transform.position.z > z + 100f);
		for (int i = 1; i < pieces.Length; i++)
			Assert.Equal(60f, pieces[i].transform.position.z - pieces[i - 1].transform.position.z, 2);
		foreach (GameObject piece in pieces)
		{
			RaycastHit hit = Down(0f, piece.transform.position.z);
			Assert.Equal(piece.name, hit.collider ? hit.transform.name : "nothing");
		}
		Assert.Contains(pieces, g => !GroundUnder(0f, g.transform.position.z));

		// Rows: each barrier and coin box stands in a lane with ground under it.
		GameObject[] rows = Roots(g => g.tag == "barrier" || g.tag == "barrierRamp" || g.name.StartsWith("creditBox5small"));
		Assert.Contains(rows, g => g.tag == "barrier");
		foreach (GameObject g in rows.Where(g => g.transform.position.z > z))
		{
			Vector3 p = g.transform.position;
			Assert.Contains(p.x, new[] { -2f, 0f, 2f });
			Assert.True(GroundUnder(p.x, p.z), g.name + " over no ground at " + p);
		}
		// BarrierGenerator skips the first two rows on a bridge; a piece is long enough for more.
		Assert.Contains(rows, g => Down(g.transform.position.x, g.transform.position.z).transform?.name.StartsWith("bridge") == true);

		// Barrels and carts roll toward the runner once it is near.
		BarrierGenerator bg = GameObject.Find("BarrierGenerator").GetComponent<BarrierGenerator>();
		GameObject barrel = (GameObject)UnityEngine.Object.Instantiate(bg.barrierPrefabsPlace1[4], new Vector3(-2f, 0f, z + 50f), Quaternion.identity);
		GameObject cart = (GameObject)UnityEngine.Object.Instantiate(bg.barrierPrefabsPlace4[1], new Vector3(2f, 0f, z + 50f), Quaternion.identity);
		// A low barrier laid in a wide area puts an arc of seven coins over itself.
		BarrierGenerator.wideAreaCount = 2;
		GameObject low = (GameObject)UnityEngine.Object.Instantiate(bg.barrierPrefabsPlace1[0], new Vector3(0f, 0f, z + 60f), Quaternion.identity);
		Engine.Run(0.5f);
		BarrierGenerator.wideAreaCount = 0;
		Assert.True(barrel.transform.position.z < z + 45f);
		Assert.True(cart.transform.position.z < z + 45f);
		GameObject[] arc = Roots(g => g.name == "creditArc(Clone)" && Mathf.Abs(g.transform.position.z - (z + 60f)) < 8f);
		Assert.Equal(7, arc.Length);
		Assert.InRange(arc.Max(g => g.transform.position.y), 1.6f, 1.7f);

		// Power-ups come from the pool: a despawned copy is handed out again, at its new place.
		GameObject bonus = ObjectPooling.Spawn(bg.x2, new Vector3(0f, 0f, z + 70f), Quaternion.identity);
		Assert.NotSame(bonus, ObjectPooling.Spawn(bg.x2, new Vector3(2f, 0f, z + 70f), Quaternion.identity));
		ObjectPooling.Despawn(bonus);
		Assert.Same(bonus, ObjectPooling.Spawn(bg.x2, new Vector3(-2f, 0f, z + 80f), Quaternion.identity));
		Assert.True(bonus.activeSelf && bonus.transform.position.x == -2f);

		// The run ends; what it spawned is cleared, and the pooled power-ups go back to the pool.
		GameData.LifeCount = 0;
		GameLogic.CURRENT_GAME_STATE = 2;
		Engine.Run(3f);
		Assert.Empty(Roots(g => g.tag == "barrier"));
		Assert.False(bonus.activeSelf);
		GameLogic.CURRENT_GAME_STATE = 4;
		Engine.Run(1f);
	}

	// Past 500 m an empty lane beside an overfilled one gets a rolling barrel, but never the lane
	// that a place1Left or place1Right piece lacks (with seed 2 the row starts in the center lane).
	[Theory]
	[InlineData("place1Left", new float[] { 3f, 1f, 0f }, 2f)]
	[InlineData("place1Right", new float[] { 0f, 1f, 3f }, -2f)]
	public void NoBarrelInTheLaneAPieceLacks(string pieceName, float[] lineFill, float missingX)
	{
		GameRun.InProcessScene();
		Engine.Run(0.1f);
		BarrierGenerator bg = GameObject.Find("BarrierGenerator").GetComponent<BarrierGenerator>();
		GameObject prefab = GameObject.Find("GroundGenerator").GetComponent<GroundGenerator>().groundPrefabs.First(g => g.name == pieceName);
		const float z = 5000f;
		GameObject piece = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(prefab.transform.position.x, prefab.transform.position.y, z), Quaternion.identity);
		piece.name = pieceName;
		Action<string, object> set = (name, value) => typeof(BarrierGenerator).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bg, value);
		set("lineFill", lineFill);
		set("oldPlaceName", pieceName);
		set("lastPosZ", z - 100f);
		Vector3 at = bg.transform.position;
		bg.transform.position = new Vector3(0f, at.y, z);
		GameLogic.CURRENT_GAME_STATE = 0;
		GameLogic.currentDistance = 600;
		TombikController.isHeadStart = false;
		BarrierGenerator.wideAreaCount = 0;
		UnityEngine.Random.seed = 2;
		typeof(BarrierGenerator).GetMethod("generateBarrier", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bg, null);

		GameObject[] row = Roots(g => g != piece && g != bg.gameObject && Mathf.Abs(g.transform.position.z - z) < 1f);
		// The row was laid with that empty lane found: the lane counts were reset.
		Assert.True(lineFill.Max() < 3f);
		Assert.DoesNotContain(row, g => g.transform.position.x == missingX);
		foreach (GameObject g in row.Append(piece))
			UnityEngine.Object.Destroy(g);
		bg.transform.position = at;
		GameLogic.currentDistance = 0;
		GameLogic.CURRENT_GAME_STATE = 4;
		Engine.Run(0.1f);
	}
}
