/*
 * Endless-track spawner. While spawnRandomStuff is on, the game is playing and the bike has not
 * crashed, it fills each 100-unit block ahead of the bike with eight random pooled obstacles. It
 * returns obstacles more than 100 units behind the bike to the pool and moves two ground pieces
 * along with the bike. Spawned objects live in the static list, and filled block starts are kept
 * in addedRegions so no block is filled twice; cleanup empties both and resets the ground.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Wrapper : MonoBehaviour
{
	public static Wrapper self;
	public static List<cObject> list;
	public GameObject ground1;
	public GameObject ground2;
	public static bool spawnRandomStuff = false;
	private int frameCount;
	/// <summary>
	/// Pool names that spawnFrom picks from uniformly.
	/// </summary>
	public static string[] sources = new string[] { "ramp", "tube", "gapramp", "crate", "cratelong", "steelbar", "steelbarlong" };
	/// <summary>
	/// When the previous pick was "steelbarlong", the next slot is left empty.
	/// </summary>
	public static bool last_was_long = false;
	private float lastBikePos;
	public static List<float> addedRegions;

	private void Awake()
	{
		if (self == null)
		{
			self = this;
		}
	}

	/// <summary>
	/// The list is created lazily on the first registration.
	/// </summary>
	public static void registerObject(cObject inObject)
	{
		if (list == null)
		{
			list = new List<cObject>();
		}
		list.Add(inObject);
	}

	private void Start() { }

	private void Update()
	{
		if (spawnRandomStuff && GamemodeManager.Instance.IsPlaying && !Motorcycle_Controller.Instance.crashed)
		{
			// Culling runs only every tenth frame.
			if (this.frameCount % 10 == 0 && list != null)
			{
				foreach (cObject item in list)
				{
					if (item == null)
					{
						continue;
					}
					// A positive delta means the bike has passed the object; beyond 100 units it
					// is flagged.
					item.delta = Motorcycle_Controller.Instance.vehiclePos - item.transform.position.x;
					if (item.delta > 100f)
					{
						item.flagged = true;
					}
				}
				// Walks backwards so RemoveAt never shifts an unvisited entry; destroyed (null)
				// entries are dropped as well.
				for (int i = list.Count - 1; i > -1; i--)
				{
					cObject item = list[i];
					if (item != null)
					{
						if (!item.flagged)
						{
							continue;
						}
						PoolManager.killGameObject(item.gameObject, false);
					}
					list.RemoveAt(i);
				}
			}
			if (spawnRandomStuff)
			{
				float vehiclePos = Motorcycle_Controller.Instance.vehiclePos;
				float blockPos = vehiclePos % 100f;
				float lastBlockPos = this.lastBikePos % 100f;
				// Fires once when the bike crosses 80 into a block. At vehiclePos 181, inPos is
				// floor(201/100)*100 = 200, so the next block is filled ahead of time.
				if (blockPos > 80f && lastBlockPos <= 80f)
				{
					float inPos = Mathf.Floor((vehiclePos + 20f) / 100f) * 100f;
					Wrapper.spawnFrom(inPos);
				}
				if (blockPos > 50f && lastBlockPos <= 50f)
				{
					this.updateGround();
				}
			}
			this.lastBikePos = Motorcycle_Controller.Instance.vehiclePos;
		}
		this.frameCount++;
	}

	public void updateGround()
	{
		if (spawnRandomStuff)
		{
			// At vehiclePos 250, groundX is 250, putting ground1 at 250 and ground2 at 350.
			float groundX = Mathf.Floor(Motorcycle_Controller.Instance.vehiclePos / 100f) * 100f;
			groundX += 50f;
			this.ground1.transform.position = new Vector3(groundX, 0f, 0f);
			this.ground2.transform.position = new Vector3(groundX + 100f, 0f, 0f);
		}
	}

	public static void cleanup()
	{
		if (list != null)
		{
			for (int i = list.Count - 1; i > -1; i--)
			{
				cObject item = list[i];
				if (item != null)
				{
					item.flagged = true;
					PoolManager.killGameObject(item.gameObject, false);
					list.RemoveAt(i);
				}
				else
				{
					list.RemoveAt(i);
				}
			}
		}
		if (Wrapper.addedRegions != null)
		{
			Wrapper.addedRegions = null;
		}
		if (self != null)
		{
			if (self.ground1 != null)
			{
				// Ground is reset to fixed positions at 50 and -50.
				self.ground1.transform.position = new Vector3(50f, 0f, 0f);
			}
			if (self.ground2 != null)
			{
				self.ground2.transform.position = new Vector3(-50f, 0f, 0f);
			}
		}
	}

	public static void spawnFrom(float inPos)
	{
		if (spawnRandomStuff)
		{
			if (Wrapper.addedRegions == null)
			{
				Wrapper.addedRegions = new List<float>();
			}
			// Deduplicates by exact float match; block starts are whole multiples of 100.
			if (Wrapper.addedRegions.IndexOf(inPos) == -1)
			{
				Wrapper.addedRegions.Add(inPos);
				// Only blocks at non-negative positions get obstacles.
				if (inPos >= 0f && inPos >= 0f)
				{
					for (int i = 0; i < 8; i++)
					{
						string source = sources[UnityEngine.Random.Range(0, sources.Length)];
						if (!Wrapper.last_was_long)
						{
							GameObject spawned = PoolManager.make(source);
							// The integer Random.Range excludes its maximum, so the offset is -2
							// to 1.
							float offset = UnityEngine.Random.Range(-2, 2);
							// Slots sit 12.5 apart starting 20 into the block; slot 7 lands at
							// inPos + 107.5 + offset, inside the next block.
							spawned.transform.position = new Vector3(inPos + i * 12.5f + 20f + offset, spawned.transform.position.y, 0f);
							// Culling and cleanup leave flagged set to true, so a reused pooled
							// object must be cleared here, or the next cull would return it to the
							// pool at once.
							spawned.GetComponent<cObject>().flagged = false;
							Wrapper.registerObject(spawned.GetComponent<cObject>());
						}
						if (source == "steelbarlong")
						{
							Wrapper.last_was_long = true;
						}
						else
						{
							Wrapper.last_was_long = false;
						}
					}
				}
			}
		}
	}
}
