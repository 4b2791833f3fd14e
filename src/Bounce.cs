/*
 * Controls the player: FixedUpdate turns horizontal input into force and drag, clamps speed and
 * position, and watches the fall below the highest point reached. A fall past MaxFallDistance
 * spends a sunflower on a rescue or ends the game. Update feeds jump input and idle emotes to the
 * animator. OnBounce and OnBigBounce set the upward speed. Collisions and triggers on tagged
 * objects change the Master state or collect pickups through GameState. Sounds rotate through 16
 * AudioSources made in Start.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class Bounce : MonoBehaviour {

	[System.Serializable]
	public class SfxSet {
		public enum Mode {
			ROUND_ROBIN,
			RANDOM,
			RANDOM_NOT_LAST,
		}

		public Mode SelectionType;
		public AudioClip[] Clip = new AudioClip[1];
		public Vector2 VolumeRange = Vector2.one;
		public Vector2 PitchRange = Vector2.one;

		/// <summary>
		/// Index of the previous pick; starting at -1 makes round robin begin at clip 0.
		/// </summary>
		int Last = -1;


		/// <summary>
		/// Returns null for an empty Clip array; otherwise updates Last and returns the picked
		/// clip.
		/// </summary>
		public AudioClip Choose() {
			if(Clip.Length == 0) return null;
			switch(SelectionType) {
			case Mode.ROUND_ROBIN:
				Last = (Last + 1) % Clip.Length;
				return Clip[Last];
			case Mode.RANDOM:
				Last = Random.Range(0, Clip.Length);
				return Clip[Last];
			case Mode.RANDOM_NOT_LAST:
				int sel;
				// Rerolls while the pick repeats the last one, but only when there are two or more
				// clips, so a single clip cannot loop forever.
				do {
					sel = Random.Range(0,Clip.Length);
				} while(sel == Last && Clip.Length > 1);
				Last = sel;
				return Clip[Last];
			}

			return null;
		}

		/// <summary>
		/// The pitch is set on the source itself, so it stays on that source until the next sound
		/// played through it.
		/// </summary>
		public void Play(AudioSource source) {
			AudioClip clip = Choose();
			float vol = Random.Range(VolumeRange.x, VolumeRange.y);
			float pitch = Random.Range(PitchRange.x, PitchRange.y);

			source.pitch = pitch;
			source.PlayOneShot(clip, vol);
		}
	}

	public float BounceVelocity = 12;
	public float BigBounceVelocity = 16;
	public float RescueVelocity = 24;
	public float MoveForce  = 100;
	public float DragForce = 20;
	public float MaxHorizontalVelocity = 3;
	public float MaxHorizontalMovement = 4;
	public float MaxFallDistance = 15;
	public Vector3 ZzzOffset = new Vector3(-0.4f, 1.2f, 0);


	public SfxSet springSfx;
	public SfxSet bigSpringSfx;
	public SfxSet landSfx;
	public SfxSet stickSfx;
	public SfxSet screamSfx;
	public SfxSet pointSfx;
	public SfxSet bigPointSfx;
	public SfxSet petalSfx;
	public SfxSet rescueSfx;

	const int MAX_SFX = 16;

	/// <summary>
	/// Pool of sources used in turn by PlaySFX; it holds MAX_SFX entries after Start.
	/// </summary>
	Queue<AudioSource> sfxSource = new Queue<AudioSource>();

	GameObject rescueAnim;

	Rigidbody rigidBody;
	Animator animator;

	int playerLayer;
	int jumpingPlayerLayer;

	/// <summary>
	/// Highest y reached; FixedUpdate raises it and Fall can overwrite it through PeakHeight.
	/// </summary>
	float peakY;
	public float PeakHeight { get { return peakY; } set { peakY = value; } }

	GameObject pickupBurst;
	GameObject pointBurst;
	GameObject zzz;

	public float EmoteTime = 10;
	float idleTime = 0;

	bool onGround;
	bool triggerEndScene;

    void Start () {
		rigidBody = GetComponent<Rigidbody>();
		animator = GetComponent<Animator>();
		playerLayer = LayerMask.NameToLayer("Player");
		jumpingPlayerLayer = LayerMask.NameToLayer("JumpingPlayer");
		pickupBurst = Resources.Load("Prefabs/SparkleBurst") as GameObject;
		pointBurst = Resources.Load("Prefabs/PointBurst") as GameObject;
		zzz = Resources.Load("Prefabs/Zzz") as GameObject;

		for(int i=0; i<MAX_SFX; i++) {
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.minDistance = 5;
			sfxSource.Enqueue(source);
		}

		rescueAnim = Resources.Load("Prefabs/Rescue") as GameObject;
	}

    void Update() {
		// Handle animations
		if(Time.deltaTime > 0) {

			// After a SetScene5 trigger, the cutscene starts only once the player has begun to
			// fall.
			if(triggerEndScene) {
				if(rigidBody.velocity.y < 0f) {
					Master.Instance.SetState(Master.State.CUTSCENE5);
				}
			}
		
			AnimatorStateInfo curState = animator.GetCurrentAnimatorStateInfo(0);

			// A jump press wakes a sleeping player, and starts a big bounce only when idle and
			// grounded; clearing onGround stops a second press from firing again before the
			// bounce.
			if(Input.GetButtonDown("Jump") || Input.GetButtonDown("Jump2") || Input.GetButtonDown("Jump3")) {
				if(curState.IsTag("Sleep")) {
					animator.CrossFade("Wakeup", 0.1f);
				}

				if(curState.IsTag("Idle") && onGround) {
					animator.SetTrigger("BigBounce");
					onGround = false;
				}
			}

			// idleTime grows only while the Idle state holds and no key is down; any other frame
			// resets it.
			if(curState.IsTag("Idle") && !Input.anyKey) {
				idleTime += Time.deltaTime;
				if(idleTime > EmoteTime) {
					// Random.Range with ints excludes the top, so this picks 0 to 3, one emote
					// each.
					int rand = Random.Range(0,4);
					switch(rand) {
					case 0:
						animator.SetTrigger("Wave");
						break;
					case 1:
						animator.SetTrigger("Dance");
						break;
					case 2:
						animator.SetTrigger("Breathe");
						break;
					default:
						animator.SetTrigger("Shrug");
						break;
					}
					idleTime = 0;
				}
			} else {
				idleTime = 0;
			}
		}
	}

	void FixedUpdate() {
		if(Master.Instance.IsInGameState()) {
			float horizontalInput = Input.GetAxis("Horizontal");
			AnimatorStateInfo curState = animator.GetCurrentAnimatorStateInfo(0);

			if (curState.IsTag("Sleep")) {
				horizontalInput = 0;
			}

			// Full input gives a factor of 0 and no drag; with no input, DragForce 20 and a step
			// of 0.02 s, speed drops by 0.4 per step.
			float controlFactor = 1 - Mathf.Abs(horizontalInput);

			rigidBody.AddForce(new Vector3(horizontalInput * MoveForce, 0, 0));
		
			Vector3 velocity = rigidBody.velocity;
			if(velocity.x > 0) {
				// Max and Min stop the drag at zero instead of reversing the motion.
				velocity.x = Mathf.Max(0, velocity.x - controlFactor * DragForce * Time.fixedDeltaTime);
			} else if(velocity.x < 0) {
				velocity.x = Mathf.Min(0, velocity.x + controlFactor * DragForce * Time.fixedDeltaTime);
			}

			// Clamp max velocity
			velocity.x = Mathf.Clamp(velocity.x, -MaxHorizontalVelocity, MaxHorizontalVelocity);

			rigidBody.velocity = velocity;

			// Set layer based on velocity
			// Rising players use a separate layer, letting collision settings differ while
			// jumping.
			if(velocity.y > 0) {
				// OnBounce sets this layer directly at launch, before velocity is checked here.
				gameObject.layer = jumpingPlayerLayer;
			} else {
				gameObject.layer = playerLayer;
			}


			// Clamp horizontal movement
			Vector3 pos = transform.position;
			// At the edge, the position is pulled back to the limit and outward speed is removed.
			if(pos.x < -MaxHorizontalMovement || pos.x > MaxHorizontalMovement) {
				pos.x = Mathf.Clamp(pos.x, -MaxHorizontalMovement, MaxHorizontalMovement);
				transform.position = pos;
	
				// Set velocity zero if trying to move further beyond boundary
				Vector3 velocity2 = rigidBody.velocity;
				// Speed and position sharing a sign means the player is still pushing outward.
				if(Mathf.Sign(velocity2.x) == Mathf.Sign(pos.x)) {
					velocity2.x = 0;
					rigidBody.velocity = velocity2;
				}
			}

			// Update peak
			peakY = Mathf.Max(peakY, transform.position.y);
			// With a peak of 40 and MaxFallDistance 15, this fires once y drops below 25.
			if(pos.y < (peakY - MaxFallDistance)) {
				if(GameState.Instance.Sunflowers > 0) {
					GameState.Instance.Sunflowers--;
					Rescue();
				} else {
					// The state check plays the scream and sets GAMEOVER only once.
					if(Master.Instance.CurrentState != Master.State.GAMEOVER) {
						PlaySFX(screamSfx, 1, 1);
						Master.Instance.SetState(Master.State.GAMEOVER);
					}
				}
			}
		} else if(Master.Instance.CurrentState == Master.State.POSTGAME) {
			// After the game ends, a new game starts once the pause menu stack is empty.
			if(PauseMenu.Instance.IsStackEmpty()) {
				Master.Instance.SetState(Master.State.NEWGAME);
			}
		}
	}

	/// <summary>
	/// Spends nothing itself; FixedUpdate takes the sunflower. Launches upward at RescueVelocity
	/// and attaches the rescue effect as a child at its local offset.
	/// </summary>
	void Rescue() {
		PlaySFX(rescueSfx, 1, 1);

		Vector3 velocity = rigidBody.velocity;
		rigidBody.velocity = new Vector3(velocity.x, RescueVelocity, velocity.z);

		GameObject go = (GameObject)Instantiate(rescueAnim);
		go.transform.SetParent(transform, false);
	}

	/// <summary>
	/// Dequeue then Enqueue rotates the queue, so consecutive sounds use the 16 sources in turn.
	/// </summary>
	void PlaySFX(SfxSet sfx, float vol = 1f, float pitch = 1f) {
		AudioSource source = sfxSource.Dequeue();
		sfx.Play(source);
		sfxSource.Enqueue(source);
	}

	/// <summary>
	/// Snaps the player's y to the collided object's pivot height.
	/// </summary>
	void ForceAbovePlatform(Collision col) {
		Vector3 pos = transform.position;
		pos.y = col.transform.position.y;
		transform.position = pos;
	}

	void OnCollisionEnter(Collision col) {
		if(col.gameObject.CompareTag("Cloud")) {
			float clipVol = Random.Range(0.5f, 1f);
			float clipPitch = Random.Range(0.975f, 1.025f);
			PlaySFX(landSfx, clipVol, clipPitch);

			animator.SetTrigger("Bounce");

			// Retagging makes a cloud play its landing sound and bounce trigger only on first
			// contact.
			col.gameObject.tag = "Untagged";

		} else if(col.gameObject.CompareTag("Platform")) {
			onGround = true;

		} else if(col.gameObject.CompareTag("SetScene1")) {
			// Scene tags fire once: each sets its level state and is retagged as Platform, so
			// later contacts count as ground.
			Master.Instance.SetState(Master.State.LEVEL1);
			col.gameObject.tag = "Platform";
		} else if(col.gameObject.CompareTag("SetScene2")) {
			ForceAbovePlatform(col);
			PlaySFX(stickSfx, 1, 1);
			Master.Instance.SetState(Master.State.LEVEL2);
			col.gameObject.tag = "Platform";
		} else if(col.gameObject.CompareTag("SetScene3")) {
			ForceAbovePlatform(col);
			PlaySFX(stickSfx, 1, 1);
			Master.Instance.SetState(Master.State.LEVEL3);
			col.gameObject.tag = "Platform";
		} else if(col.gameObject.CompareTag("SetScene4")) {
			ForceAbovePlatform(col);
			PlaySFX(stickSfx, 1, 1);
			Master.Instance.SetState(Master.State.LEVEL4);
			col.gameObject.tag = "Platform";
		}
	}

	/// <summary>
	/// Stay and Exit keep onGround in step with contact on Platform objects.
	/// </summary>
	void OnCollisionStay(Collision col) {
		if(col.gameObject.CompareTag("Platform")) {
			onGround = true;
		}
	}

	void OnCollisionExit(Collision col) {
		if(col.gameObject.CompareTag("Platform")) {
			onGround = false;
		}
	}

	void OnTriggerEnter(Collider col) {
		GameObject go = col.gameObject;
		if(go.CompareTag("Seed")) {
			PlaySFX(bigPointSfx, 1, 1);
			// Each pickup plays a sound, reports its position to GameState, spawns a burst at that
			// spot with the prefab's own rotation, and is destroyed.
			GameState.Instance.PickupSeed(go.transform.position);
			Instantiate(pickupBurst, go.transform.position, pickupBurst.transform.localRotation);
			Destroy(go);
		} else if(go.CompareTag("Sun")) {
			PlaySFX(bigPointSfx, 1, 1);
			GameState.Instance.PickupSun(go.transform.position);
			Instantiate(pickupBurst, go.transform.position, pickupBurst.transform.localRotation);
			Destroy(go);
		} else if(go.CompareTag("Star")) {
			PlaySFX(bigPointSfx, 1, 1);
			GameState.Instance.PickupStar(go.transform.position);
			Instantiate(pickupBurst, go.transform.position, pickupBurst.transform.localRotation);
			Destroy(go);
		} else if(go.CompareTag("Petal")) {
			PlaySFX(petalSfx, 1, 1);
			GameState.Instance.PickupPetal(go.transform.position);
			Instantiate(pickupBurst, go.transform.position, pickupBurst.transform.localRotation);
			Destroy(go);
		} else if(go.CompareTag("Points")) {
			PlaySFX(pointSfx, 1, 1);
			GameState.Instance.PickupPoint(go.transform.position);
			Instantiate(pointBurst, go.transform.position, pointBurst.transform.localRotation);
			Destroy(go);
		} else if(col.gameObject.CompareTag("SetScene5")) {
			// Only sets the flag; Update waits for a downward velocity before switching to
			// CUTSCENE5.
			triggerEndScene = true;
			col.gameObject.tag = "Platform";
			
			animator.SetTrigger("Exclaim");
		}
	}

	/// <summary>
	/// Keeps horizontal and depth speed and replaces vertical speed with BounceVelocity.
	/// </summary>
	public void OnBounce() {
		Vector3 velocity = rigidBody.velocity;
		rigidBody.velocity = new Vector3(velocity.x, BounceVelocity, velocity.z);
		gameObject.layer = jumpingPlayerLayer;
		onGround = false;

		PlaySFX(springSfx, 1, 1);
	}

	public void OnBigBounce() {
		Vector3 velocity = rigidBody.velocity;
		rigidBody.velocity = new Vector3(velocity.x, BigBounceVelocity, velocity.z);
		onGround = false;

		PlaySFX(bigSpringSfx, 1, 1);
	}

	public void EmitZzz() {
		Instantiate(zzz, transform.position + ZzzOffset, Quaternion.identity);
	}

	public void EnableObject(string name) {
		GameObject obj = transform.Find(name).gameObject;
		obj.SetActive(true);
	}

	public void DisableObject(string name) {
		GameObject obj = transform.Find(name).gameObject;
		obj.SetActive(false);
	}

	public void TriggerEvent(string name) {
		animator.SetTrigger(name);
	}

	/// <summary>
	/// Fetches the Animator if missing, since this may run before Start.
	/// </summary>
	public void SetLoopCounter(int value) {
		if(animator == null) {
			animator = GetComponent<Animator>();
		}
		animator.SetInteger("LoopCounter", value);
	}

	public void DecLoopCounter() {
		int value = animator.GetInteger("LoopCounter");
		// The counter never goes below 0.
		animator.SetInteger("LoopCounter", Mathf.Max(0, value - 1));
	}

}
