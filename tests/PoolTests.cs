/*
 * Checks the object pool, the Wrapper obstacle spawner and the start point picker. Pools() builds
 * the pools, clears leftover obstacles, resets the long-bar flag and seeds Random with 3, so spawn
 * counts and positions repeat from run to run. Wrapper keeps static state, so tests that change it
 * put it back in finally blocks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;
using Random = UnityEngine.Random;

public class PoolTests : GameTest
{
	/// <summary>
	/// Wrapper.list may be null before anything spawns; that counts as 0.
	/// </summary>
	static int Tracked() { return Wrapper.list == null ? 0 : Wrapper.list.Count; }

	// Pools built and no obstacles left from earlier runs.
	static void Pools()
	{
		PoolManager.init();
		Wrapper.cleanup();
		Wrapper.last_was_long = false;
		Random.seed = 3;
	}

	[Fact]
	public void PlaneStartsAtStartPointAndObstaclesSpawnAheadOnceAndAreRecycledBehind()
	{
		Start();
		EnterLevel(0, 0);
		// Entering level 0 of mode 0 places the plane within 0.05 of the start point.
		Assert.InRange(Vector3.Distance(StartPoint.self.transform.position, Motorcycle_Controller.Instance.transform.position), 0f, 0.05f);
		Scene.Tap(BT.SelectControls, 1);
		Host.Frames(2);

		Pools();
		Scene.Wire(Scene.Add<Wrapper>(null, "Wrapper"));
		Wrapper.spawnRandomStuff = true;
		try
		{
			// Spawning from 200 places 4 to 8 obstacles between x 218 and 308, and spawning the
			// same block again adds none.
			Wrapper.spawnFrom(200);
			List<cObject> spawned = Wrapper.list.ToList();
			Assert.InRange(spawned.Count, 4, 8);
			Assert.All(spawned, o => Assert.InRange(o.transform.position.x, 218f, 308f));
			Wrapper.spawnFrom(200);
			Assert.Equal(spawned.Count, Tracked());
			// The plane sits at x 0: an obstacle more than 100 behind it goes on the next cull.
			spawned[0].transform.position = new Vector3(-150, 0, 0);
			Host.Frames(10);
			Assert.True(spawned[0] == null);
			Assert.Equal(spawned.Count - 1, Tracked());
		}
		finally { Wrapper.spawnRandomStuff = false; }
	}

	[Fact]
	public void PoolHandsOutCopiesClonesTheTemplateAndTakesBackUpToTheCap()
	{
		Engine.Reset();
		Prefabs.Register();
		Pools();
		List<GameObject> pool = PoolManager.pooledObjects[PoolManager.pooledNames.IndexOf("radarsphere")];
		// The pool starts with 3 radarspheres. Three makes leave 1 in it, and none of the
		// handed-out objects is the one left. Each handed-out object is active, has no parent and
		// is named "radarsphere".
		Assert.Equal(3, pool.Count);
		GameObject a = PoolManager.make("radarsphere"), b = PoolManager.make("radarsphere");
		GameObject c = PoolManager.make("radarsphere");
		Assert.Single(pool);
		Assert.DoesNotContain(pool[0], new[] { a, b, c });
		Assert.True(c.activeSelf && c.transform.parent == null && c.name == "radarsphere");

		// Killing a handed-out object deactivates it, renames it with "_REPOOL" and parents it
		// under poolHolder. The next make returns that same object with its name restored.
		PoolManager.killGameObject(a);
		Assert.False(a.activeSelf);
		Assert.Equal("radarsphere_REPOOL", a.name);
		Assert.Same(PoolManager.poolHolder.transform, a.transform.parent);
		Assert.Same(a, PoolManager.make("radarsphere"));
		Assert.Equal("radarsphere", a.name);

		// Returns fill the pool back to 3; the second kill of b leaves the count at 3, and once it
		// is full, killing c destroys it instead.
		PoolManager.killGameObject(a);
		PoolManager.killGameObject(b);
		PoolManager.killGameObject(b);
		Assert.Equal(3, pool.Count);
		PoolManager.killGameObject(c);
		Assert.True(c == null);
		Assert.Equal(3, pool.Count);

		// Cleanup destroys what the pools hold; an object handed out before is destroyed when killed after.
		GameObject d = PoolManager.make("radarsphere");
		List<GameObject> held = pool.ToList();
		PoolManager.cleanup();
		Assert.All(held, o => Assert.True(o == null));
		PoolManager.killGameObject(d);
		Assert.True(d == null);
	}

	// Eight slots 12.5 apart from 20 into the block; the slot after a "steelbarlong" stays empty; no blocks below 0.
	// Cleanup takes them all back and lets the block spawn again; a "steelbarlong" last in a block empties the next block's first slot.
	[Theory]
	[InlineData("crate", 100f, 8, 8)]
	[InlineData("steelbarlong", 100f, 1, 0)]
	[InlineData("crate", -100f, 0, 0)]
	public void SpawnFillsTheBlockAndCleanupAllowsItAgain(string source, float block, int count, int again)
	{
		Engine.Reset();
		Prefabs.Register();
		Pools();
		string[] sources = Wrapper.sources;
		Wrapper.sources = new[] { source };
		Wrapper.spawnRandomStuff = true;
		try
		{
			// Slot i is checked near block + 20 + 12.5·i, so for block 100 that is 120, 132.5 and
			// so on up to 207.5, allowing 2 below and 1 above.
			Wrapper.spawnFrom(block);
			Assert.Equal(count, Tracked());
			for (int i = 0; i < count; i++)
				Assert.InRange(Wrapper.list[i].transform.position.x - (block + 20 + i * 12.5f), -2f, 1f);
			List<cObject> spawned = Wrapper.list == null ? new List<cObject>() : Wrapper.list.ToList();
			// Cleanup destroys each tracked obstacle and also empties the list.
			Wrapper.cleanup();
			Assert.Equal(0, Tracked());
			Assert.All(spawned, o => Assert.True(o == null));
			Wrapper.spawnFrom(block);
			Assert.Equal(again, Tracked());
		}
		finally { Wrapper.sources = sources; Wrapper.spawnRandomStuff = false; }
	}

	[Fact]
	public void StartPointRandomizerMakesOneCandidateTheStartAndHidesItsMarker()
	{
		Engine.Reset();
		// Three candidates with renderers. After one frame exactly one has a StartPoint, that one
		// is StartPoint.self, and its renderer is off.
		StartPointRandomizer r = Scene.Add<StartPointRandomizer>(null, "Starts");
		for (int i = 0; i < 3; i++) r.StartPoints.Add(Scene.Add<MeshRenderer>(r.gameObject, "Start" + i).gameObject);
		Host.Frames(1);
		GameObject chosen = r.StartPoints.Single(g => g.GetComponent<StartPoint>() != null);
		Assert.Same(chosen, StartPoint.self.gameObject);
		Assert.False(chosen.GetComponent<MeshRenderer>().enabled);
	}
}
