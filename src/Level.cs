/*
 * Builds one vertical band of clouds and pickups under its own transform and removes clouds that
 * drop below the player. Rebuild reseeds Random and maps GameState.Difficulty onto the gap and
 * moving-platform ranges. It then places clouds from bottom to top and puts pickups either on
 * clouds or into free space, checked against what is already placed. Update rebuilds whenever a
 * value in StateHash changes, and destroys clouds the player can no longer reach.
 */
using System;
using UnityEngine;


using System.Collections.Generic;


public class Level : MonoBehaviour {
	[Serializable]
	public class SpawnEntry {
		public int			Count;
		public int			CountLevelMax;
		public bool			PlatformLinked;
		public GameObject	Model;
	};
	
	[Range(0, 65535)]	public int		RandomSeed;
	[Range(0, 8)]		public float	PlayWidth = 4.0f;
	[Range(0, 10000)]	public float 	PlayHeight = 100.0f;
	[Range(0, 100)]		public float	StartOffset = 12.0f;
						/// <summary>
						/// Each Vector2 is an (x, y) pair blended by Difficulty in Rebuild. With
						/// the defaults at Difficulty 0.5, maxGapX is 6.24 and the chance of a
						/// moving platform is 0.45.
						/// </summary>
						public Vector2	PlatformMinGapX = new Vector2(0.5f, 0.5f);
						public Vector2	PlatformMaxGapX = new Vector2(4.48f, 8.0f);
						public Vector2	PlatformMinGapY = new Vector2(2.25f, 1.0f);
						public Vector2	PlatformMaxGapY = new Vector2(2.25f, 4.5f);
						public Vector2	ProbabilityMovingPlatform = new Vector2(0.15f, 0.75f);
						public Vector3	PickupOffset = new Vector3(0.0f, 0.5f, 0.0f);
						public Vector3  CloudSpacing = new Vector3(2.0f, 1.0f, 1.0f);
						public Vector3  PickupSpacing = new Vector3(1.0f, 1.0f, 1.0f);

						public SpawnEntry[]		SpawnTable = new SpawnEntry[1];

	List<Cloud>				cloudList = new List<Cloud>();
	List<Transform>			unlinkedPickupList = new List<Transform>();
	private float			minGapX;
	private float			maxGapX;
	private float			minGapY;
	private float			maxGapY;
	private float			probabilityMoving;
	private GameObject		cloudModel;

	// Rebuild
	private int				generatedHash;

	private Transform		localTransform;

	/// <summary>
	/// Rebuild stores this after setting RandomSeed, so it only changes when one of these fields is
	/// edited; fields not listed here never trigger a rebuild.
	/// </summary>
	private int StateHash () {
		return	RandomSeed.GetHashCode()	^ 
				PlayWidth.GetHashCode()		^ 
				PlayHeight.GetHashCode()	^ 
				PlatformMinGapX.GetHashCode()^ 
				PlatformMaxGapX.GetHashCode()^ 
				PlatformMinGapY.GetHashCode()^ 
				PlatformMaxGapY.GetHashCode();
	}

	private void Awake () {
		localTransform	= transform;
		cloudModel		= Resources.Load("Prefabs/Cloud") as GameObject;
	}

	/// <summary>
	/// Expand grows each box by half of r on every side. With CloudSpacing (2,1,1) and r (1,1,1), a
	/// point within 1.5 in x or 1 in y of a cloud centre is rejected.
	/// </summary>
	private bool IsValidSpawnPoint (Vector3 p, Vector3 r) {
		foreach (Cloud cloud in cloudList) {
			Bounds cloudBounds = new Bounds(cloud.transform.position, CloudSpacing);
			cloudBounds.Expand(r);

			if (cloudBounds.Contains(p)) {
				return false;
			}

			if (cloud.Pickup) {
				Bounds pickupBounds = new Bounds(cloud.Pickup.transform.position, PickupSpacing);
				pickupBounds.Expand(r);
				if (pickupBounds.Contains(p)) {
					return false;
				}
			}
		}

		foreach (Transform pickupTransform in unlinkedPickupList) {
			Bounds pickupBounds = new Bounds(pickupTransform.transform.position, PickupSpacing);

			pickupBounds.Expand(r);
			if (pickupBounds.Contains(p)) {
				return false;
			}
		}

		return true;
	}

	private void CreateCloud (Vector3 p, GameObject model) {
		GameObject cloud = Instantiate(model) as GameObject;
		cloud.transform.SetParent(localTransform);
		cloud.transform.localPosition = p;

		float f = UnityEngine.Random.Range(0.0f, 1.0f); 
		if ( f < probabilityMoving) {
			cloud.AddComponent<AnimatePlatform>();
		}

		Cloud wrapper = new Cloud(cloud);
		cloudList.Add(wrapper);
	}

	private void CreatePickup (Cloud cloud, GameObject model) {
		if (model != null) {
			GameObject pickup = Instantiate(model, cloud.Position + PickupOffset, Quaternion.identity) as GameObject;
			// As a child of the cloud, the pickup follows the cloud's transform and is destroyed
			// along with it in Update.
			pickup.transform.SetParent(cloud.transform);
			cloud.Pickup = pickup;
		}	
	}

	private void CreatePickup (GameObject model) {
		if (model != null) {
			// Draws random points until IsValidSpawnPoint accepts one. The point is in world space
			// offset by the level's position, while clouds use local positions.
			while(true) {
				float x = UnityEngine.Random.Range(-PlayWidth, PlayWidth);
				float y = UnityEngine.Random.Range(StartOffset, PlayHeight);
				Vector3 position = localTransform.position + new Vector3(x, y, 0);

				if (IsValidSpawnPoint(position, PickupSpacing)) {
					GameObject pickup = Instantiate(model) as GameObject;
					pickup.transform.position = position;
					pickup.transform.SetParent(localTransform);
					unlinkedPickupList.Add(pickup.transform);
					break;
				}
			}
		}	
	}

	private void GenerateClouds () {
		float lastPlatformX	= UnityEngine.Random.Range(-PlayWidth, PlayWidth);
		float p = lastPlatformX;

		for (float Y = StartOffset; Y < PlayHeight; ) { 
			CreateCloud(new Vector3(lastPlatformX, Y, 0), cloudModel);
			// p equals lastPlatformX on entry, so a new x is always drawn at least once. It is
			// redrawn until it is at least minGapX from the previous cloud, and clamping keeps it
			// within ±PlayWidth.
			while ( Mathf.Abs(p - lastPlatformX) < minGapX) {
				lastPlatformX = p + UnityEngine.Random.Range(-maxGapX, maxGapX);
				lastPlatformX = Mathf.Clamp(lastPlatformX, -PlayWidth, PlayWidth);
			}

			p = lastPlatformX;
			Y+= UnityEngine.Random.Range(minGapY, maxGapY);
		}
	}

	private void GeneratePickups () {
		foreach (SpawnEntry entry in SpawnTable) {
			if (entry.PlatformLinked) {

				if (entry.Model.name == "Seed") {
					// These totals are what ApplyBonus compares the per-level counts with, and
					// they are matched by prefab name.
					GameState.Instance.TotalSeeds = entry.Count;
				} else if (entry.Model.name == "Sun") {
					GameState.Instance.TotalSun = entry.Count;
				} else if (entry.Model.name == "Star") {
					GameState.Instance.TotalStars = entry.Count;
				}

				for(int i = 0; i < entry.Count; i++) {
					while (true) {
						// Skip the first 2 and last 3
						int cloudIndex = UnityEngine.Random.Range(2, cloudList.Count - 3);
						// Random.Range with ints excludes its upper bound, so the chosen index
						// runs from 2 to Count-4. The loop only ends if enough clouds in that
						// range are still free.
						Cloud cloud = cloudList[cloudIndex];
						if (cloud.Pickup == null) {
							CreatePickup(cloud, entry.Model);
							break;
						}
					}
				}

			} else {
				for(int i = 0; i < entry.Count; i++) {
					CreatePickup(entry.Model);
				}
			}		
		}
	}


	public void Rebuild () {
		foreach (Transform child in localTransform) {
			// Destroy takes effect at the end of the frame, so the lists are cleared here rather
			// than waiting for the objects to disappear.
			Destroy(child.gameObject);
		}

		cloudList.Clear();
		unlinkedPickupList.Clear();
		this.RandomSeed		= Environment.TickCount;
		UnityEngine.Random.seed = this.RandomSeed;

		// Difficulty is read only here, so later changes take effect at the next Rebuild.
		float difficulty = GameState.Instance.Difficulty;
		minGapX				= Mathf.Lerp(PlatformMinGapX.x, PlatformMinGapX.y, difficulty);
		maxGapX				= Mathf.Lerp(PlatformMaxGapX.x, PlatformMaxGapX.y, difficulty);
		minGapY				= Mathf.Lerp(PlatformMinGapY.x, PlatformMinGapY.y, difficulty);
		maxGapY				= Mathf.Lerp(PlatformMaxGapY.x, PlatformMaxGapY.y, difficulty);
		probabilityMoving	= Mathf.Lerp(ProbabilityMovingPlatform.x, ProbabilityMovingPlatform.y, difficulty);
	
		// Clouds must exist before pickups, because linked pickups pick clouds by index and free
		// pickups test against cloud bounds.
		GenerateClouds();
		GeneratePickups();

		cloudList.Sort();

		generatedHash = StateHash();
	}

	private void Update () {
		if (StateHash() != generatedHash) {
			Rebuild();
		}

		GameObject player = Master.Instance.Player;
		Bounce bounce = player.GetComponent<Bounce>();

		float peakHeight = bounce.PeakHeight;
		float maxFall = bounce.MaxFallDistance;
		float offScreenAllowance = 2.0f;

		// Clouds below this line are removed. For example, PeakHeight 50 and MaxFallDistance 10
		// give 42. Free pickups are not in cloudList and stay until the level itself is destroyed.
		float spawnDestroyHeight = peakHeight - maxFall + offScreenAllowance;

		// Going backwards allows us to destroy the item directly in the loop
		for(int i = cloudList.Count - 1; i >= 0; i--) {

			Cloud	cloud			= cloudList[i];
			Vector3 cloudPosition	= cloud.Position;

			// Clean up clouds and pickups that are no longer in play
			if (cloudPosition.y < spawnDestroyHeight) {
				Destroy(cloud.gameObject);
				cloudList.RemoveAt(i);
			}			
		}
	}
}
