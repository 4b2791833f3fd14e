/*
 * Keeps the running score and the per-level pickup counts. Pickups turn into points and floating
 * text, and level ends turn into bonuses. Pickup methods score right away and count seeds, sun and
 * stars. ApplyBonus, which Master calls at each level change, turns those counts into bonus
 * points, clears them and raises Difficulty, which Level reads when it builds clouds. Reset starts
 * a whole new game, while Restart clears only the per-level counts and keeps Score.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameState : MonoBehaviour {
	public static GameState Instance;
	public GameObject			PickupAnim;
	public int					PickupPoints = 25;
	public int					BigPickupPoints = 100;
	public int					BigPickupBonus = 250;
	public int					PerfectBonus = 10000;
	public int					MaxSunflowerBonus = 5000;


	public int					Seeds;
	public int					TotalSeeds;
	public int					Sun;
	public int					TotalSun;
	public int					Stars;
	public int					TotalStars;

	public int					Score;
	public int					Petals;
	public int					Sunflowers;
	public float				Difficulty;
	/// <summary>
	/// Taken from the inspector value in Start so that Reset can restore it after ApplyBonus has
	/// raised Difficulty.
	/// </summary>
	private float				defaultDifficulty;
	public int					Multiplier = 1;

	private void Start () {
		if (Instance == null) {
			Instance = this;
		} else {
			throw new System.ApplicationException("Multiple GameStates created");
		}

		defaultDifficulty = Difficulty;
	}
	
	private void Update () {
	
	}

	public void Reset () {
		this.Seeds = 0;
		this.Sun = 0;
		this.Stars = 0;
		this.Score = 0;
		this.Petals = 0;
		this.Sunflowers = 1;
		this.Multiplier = 1;
		this.Difficulty = defaultDifficulty;

		Text_Bonus.Instance.elapsed = Text_Bonus.Instance.Duration;
		Text_Perfect.Instance.elapsed = Text_Perfect.Instance.Duration;
	}

	public void Restart () {
		this.Seeds = 0;
		this.Sun = 0;
		this.Stars = 0;
	}

	public void ApplyBonus () {
		if (Seeds> 0){
			// Seeds take priority here: when both seeds and sun were collected, only the seeds
			// text is shown, though both still score below.
			Text_Bonus.Instance.InitBonus("Seeds", Seeds, TotalSeeds);
		}else if (Sun > 0) {
			Text_Bonus.Instance.InitBonus("Sun", Sun, TotalSun);
		}

		if (Stars > 0) {
			Text_Bonus.Instance.InitBonus("Stars", Stars, TotalStars);
		}
		if (Seeds == TotalSeeds || Sun == TotalSun || Stars == TotalStars) {
			Text_Perfect.Instance.InitBonus(true);
			Score += PerfectBonus;
		}

		// Each big pickup collected this level pays BigPickupBonus again. For example, 3 seeds and
		// 1 star with the default 250 give 1000.
		Score += BigPickupBonus * this.Seeds;
		Score += BigPickupBonus * this.Sun;
		Score += BigPickupBonus * this.Stars;
		this.Seeds = this.Sun = this.Stars = 0;

		// Each level change moves Difficulty up by 0.111 up to a cap of 1, so 0 becomes 0.111 and
		// then 0.222.
		Difficulty = Mathf.Min(1, Difficulty + 0.111f);
	}

	// Pickups
	public void SpawnPickupText (Vector3 p, string s) {
		GameObject pickupObj = Instantiate(PickupAnim, p, Quaternion.identity) as GameObject;
		// Parenting the text to the current level means it is destroyed with that level.
		// Master.Level is null outside LEVEL1 to LEVEL3, so this only works in those states.
		pickupObj.transform.SetParent(Master.Instance.Level.transform, true);
		Text text = pickupObj.GetComponentInChildren<Text>();
		text.text = s;
	}

	public void PickupPoint (Vector3 p) {
		Score += PickupPoints;
		SpawnPickupText(p, "+" + PickupPoints.ToString());
	}

	public void PickupSeed (Vector3 p) {
		Score += BigPickupPoints;
		Seeds++;
		SpawnPickupText(p, "+" + BigPickupPoints.ToString());
	}

	public void PickupSun(Vector3 p) {
		Score += BigPickupPoints;
		Sun++;
		SpawnPickupText(p, "+" + BigPickupPoints.ToString());
	}

	public void PickupStar (Vector3 p) {
		Score += BigPickupPoints;
		Stars++;
		SpawnPickupText(p, "+" + BigPickupPoints.ToString());
	}

	public void PickupPetal (Vector3 p) {
		string messageString = "+Petal";
		GameState.Instance.Petals++;

		// Nine petals make a sunflower until there are two; after that, each further nine pays
		// MaxSunflowerBonus instead. For example, with Sunflowers 1 and Petals 8, one petal gives
		// Sunflowers 2 and Petals 0.
		if (GameState.Instance.Petals >= 9) {
			if (GameState.Instance.Sunflowers == 2) {
				GameState.Instance.Score += GameState.Instance.MaxSunflowerBonus;
				messageString = "+" + MaxSunflowerBonus.ToString() + " Max\nSunflower Bonus!";
			} else {
				Instance.Sunflowers++;
				messageString = "+Sunflower\nRescue!";
			}
			GameState.Instance.Petals -= 9;
		}

		SpawnPickupText(p, messageString);
	}
}
