/*
 * Runs the game as a state machine. SetState clears the previous cutscene and sets up each stage:
 * building the player, platforms and dialogs, then showing one pre-built level at a time, then the
 * falling ending, game over and high-score entry. Start loads every prefab and stacks the level
 * heights into start positions, which both level placement and the level-skip shortcut use. Update
 * starts the first game, can save each frame as a screenshot, and watches debug key combinations.
 */
using UnityEngine;
using System.Collections.Generic;


public class Master : MonoBehaviour {
	public enum State {
		NONE						= 0,
		NEWGAME						= 1,
		RESTARTGAME					= 2,
		/// <summary>
		/// The unnumbered states count on from 2, so LEVEL1 is 3 and POSTGAME is 9. SetState throws
		/// for NONE and AUTO.
		/// </summary>
		LEVEL1,
		LEVEL2,
		LEVEL3,
		LEVEL4,
		CUTSCENE5,
		GAMEOVER,
		POSTGAME,

		AUTO						= -1,
	}


	const int	NUM_LEVELS = 3;
	public static Master Instance;
	public Master.State		CurrentState;
	public float[]			LevelHeight = {200, 300, 450};
	public Vector3			RobinOffset = new Vector3(4.0f, 0.35f, 0);
	public bool				RandomLevels;
	public bool				Capture;

	private int				frameCount = 0;
	private GameObject		player;
	private GameObject		terrainPrefab;
	private GameObject		levelPlatformPrefab;
	private GameObject		endGamePrefab;
	private GameObject		robinDialogPrefab;
	private GameObject		titlePrefab;
	private GameObject		cutscene1;
	private GameObject		cutscene2;
	private GameObject		cutscene3;
	private GameObject		cutscene4;
	private GameObject		cutscene5;
	private GameObject		gameoverScene;

	private GameObject		sprink;
	private GameObject		terrain;
	public Animator			fader;
	private GameObject		title;
	private GameObject		cutscene;

	private GameObject		endGame;

	private List<GameObject>  levelPrefabs = new List<GameObject>(NUM_LEVELS);
	private List<GameObject>  levels = new List<GameObject>(NUM_LEVELS);
	private List<GameObject>  levelPlatforms = new List<GameObject>(NUM_LEVELS);
	private List<GameObject>  robinDialog = new List<GameObject>(NUM_LEVELS);
	/// <summary>
	/// Holds NUM_LEVELS + 1 positions: the bottom of each level plus the top of the last, where the
	/// final platform sits.
	/// </summary>
	private List<Vector3>     levelStartPosition = new List<Vector3>(NUM_LEVELS + 1);

	private Vector3			initCamPos;
	private float			scoreResetTimer;

	public bool IsInGameState () {
		// Also true for NONE, RESTARTGAME, the levels and CUTSCENE5.
		return (CurrentState != State.NEWGAME && CurrentState != State.GAMEOVER && CurrentState != State.POSTGAME);
	}

	public GameObject Player {
		get { return sprink; }
	}

	public GameObject Level {
		get { 
			switch (CurrentState) {
			case State.LEVEL1:
				return levels[0];
			case State.LEVEL2:
				return levels[1];
			case State.LEVEL3:
				return levels[2];
			}
			return null;
		}
	}

	public GameObject Terrain {
		get { return terrain; }
	}

	public GameObject Cutscene {
		get { return cutscene; }
	}

	public List<Vector3> LevelStartPosition {
		get { return levelStartPosition; }
	}

	private void Awake () {
		if (Instance == null) {
			Instance = this;
		} else {
			throw new System.ApplicationException("Duplicate master class");
		}
		
		if (Capture) {
			Application.targetFrameRate = 60;
		}

		GameObject faderObj = GameObject.Find ("Fader");
		fader = faderObj.GetComponent<Animator>();
	}

	private void Start () {	
		player				=	Resources.Load("Characters/Sprink")			as GameObject;

		for (int i = 0; i < NUM_LEVELS; i++) {
			GameObject levelObj = Resources.Load("Levels/Level" + (i+1)) as GameObject;
			// Writes into the loaded prefab before any instance is made, so every instance gets
			// this height.
			levelObj.GetComponent<Level>().PlayHeight = LevelHeight[i];
			levelPrefabs.Add (levelObj);
		}

		Vector3 chainStart = Vector3.zero;
		// With the default heights 200, 300 and 450, the starts are y 0, 200, 500 and 950.
		for (int i = 0; i < NUM_LEVELS; i++) {
			levelStartPosition.Add (chainStart);
			chainStart += Vector3.up * LevelHeight[i];
		}
		levelStartPosition.Add (chainStart);

		terrainPrefab		=	Resources.Load("Prefabs/Terrain")			as GameObject;
		levelPlatformPrefab =	Resources.Load("Prefabs/BigCloud")			as GameObject;
		endGamePrefab		=	Resources.Load("Prefabs/EndGameCollider")	as GameObject;
		robinDialogPrefab	=	Resources.Load("Characters/RobinDialog")	as GameObject;
		titlePrefab			=	Resources.Load("Cutscenes/Title")			as GameObject;
		cutscene1			=	Resources.Load("Cutscenes/Scene1")			as GameObject;
		cutscene2			=	Resources.Load("Cutscenes/Scene2")			as GameObject;
		cutscene3			=	Resources.Load("Cutscenes/Scene3")			as GameObject;
		cutscene4			=	Resources.Load("Cutscenes/Scene4")			as GameObject;
		cutscene5			=	Resources.Load("Cutscenes/Scene5")			as GameObject;
		gameoverScene		=	Resources.Load("Cutscenes/GameOver")		as GameObject;

		initCamPos = Camera.main.transform.position;
	}

	private void Update () {
		if (CurrentState == State.NONE) {
			SetState(State.NEWGAME);
		}

		if (Capture) {
			Application.CaptureScreenshot("capture/frame" + frameCount.ToString("D4") + ".png");
			frameCount++;
		}

		// Cheats
		if (Input.GetKey(KeyCode.RightShift)) {

			// Fires on the frame the second of F5 and F8 goes down while the other is held, so
			// holding both does not repeat the skip.
			if ((Input.GetKey(KeyCode.F5) && Input.GetKeyDown(KeyCode.F8)) ||
			    (Input.GetKeyDown(KeyCode.F5) && Input.GetKey(KeyCode.F8))) {
				// Finds the highest level start below the player and moves them one unit above the
				// next start. For example, a player at y 350 goes to 501; a player below y 0 does
				// not move.
				for (int i = NUM_LEVELS - 1; i >= 0; i--) {
					Vector3 playerPosition = sprink.transform.position;

					if (playerPosition.y > levelStartPosition[i].y) {
						sprink.transform.position = levelStartPosition[i + 1] + Vector3.up;
						break;
					}
				}
			}

			if (Input.GetKey(KeyCode.F1) && Input.GetKey(KeyCode.F12)) {
				scoreResetTimer += Time.deltaTime;
				// After more than five seconds held, PlayerPrefs is wiped every frame until the
				// keys are released; Highscores writes empty slots again on its next read.
				if (scoreResetTimer > 5.0f) {
					PlayerPrefs.DeleteAll();
				}
			} else {
				scoreResetTimer = 0;
			}
		} else {
			scoreResetTimer = 0;
		}
	}

	public void SetState(State state) {
		// Every change of state discards the current cutscene first, so any state that wants one
		// creates it again.
		Destroy(cutscene);
		cutscene = null;
		CurrentState = state;

		switch (state) {

		case State.NEWGAME:
 			Destroy(title);
			title = Instantiate(titlePrefab) as GameObject;

			GameState.Instance.Reset();
			// Calls SetState again, so after NEWGAME the current state is RESTARTGAME.
			SetState(State.RESTARTGAME);
			break;

		case State.RESTARTGAME:
			MusicManager.Instance.Reset();
			GameState.Instance.Restart();

			foreach(GameObject levelObj in levels) {
				Destroy(levelObj);
			}

			levels.Clear();
			Destroy(endGame);
			Destroy(terrain);
			Destroy(sprink);

			sprink = Instantiate(player) as GameObject;			
			
			foreach( GameObject platformObj in levelPlatforms) {
				Destroy(platformObj);
			}
			levelPlatforms.Clear();

			foreach( GameObject dialog in robinDialog) {
				Destroy(dialog);
			}
			robinDialog.Clear();

			fader.Play("FadeWhiteIdle");

			for (int i = 0; i < NUM_LEVELS; i++) {
				Vector3 platformLocation = levelStartPosition[i + 1];
				GameObject levelPlatform = Instantiate(levelPlatformPrefab, platformLocation, Quaternion.identity) as GameObject;
				foreach (Transform childPlatform in levelPlatform.transform) {
					// Platform i is tagged SetScene plus (i+2), giving SetScene2 to SetScene4.
					childPlatform.tag = "SetScene" + (i+2);
				}
				levelPlatforms.Add (levelPlatform);
				robinDialog.Add(Instantiate(robinDialogPrefab, platformLocation + RobinOffset, robinDialogPrefab.transform.rotation) as GameObject);
			}

			endGame	 = Instantiate(endGamePrefab)	as GameObject;
			terrain	 = Instantiate(terrainPrefab)	as GameObject;
			Camera.main.GetComponent<CameraFollow>().FollowObject = sprink;
			Camera.main.transform.position = initCamPos;

			break;	

		case State.LEVEL1:
			cutscene = Instantiate(cutscene1) as GameObject;
			for (int i = 0; i < NUM_LEVELS; i++) {
				// All three levels are built here using the current Difficulty, so increases from
				// ApplyBonus only affect levels built in a later LEVEL1. Rebuild runs while the
				// instance is still active, and only then is it hidden. Hidden levels skip Update,
				// so only the shown level removes clouds.
				GameObject levelObj = Instantiate (levelPrefabs[i], levelStartPosition[i], Quaternion.identity) as GameObject;
				levelObj.GetComponent<Level>().Rebuild();
				levelObj.SetActive(false);

				levels.Add (levelObj);
			}
			levels[0].SetActive(true);
			fader.Play("FadeFromWhite");
			break;

		case State.LEVEL2:
			// The bonus for the level just finished is scored before the next level is shown.
			GameState.Instance.ApplyBonus();

			cutscene = Instantiate(cutscene2) as GameObject;
			levels[0].SetActive(false);
			levels[1].SetActive(true);
			break;

		case State.LEVEL3:
			GameState.Instance.ApplyBonus();

			cutscene = Instantiate(cutscene3) as GameObject;
			levels[1].SetActive(false);
			levels[2].SetActive(true);
			break;
		
		case State.LEVEL4:
			GameState.Instance.ApplyBonus();

			cutscene = Instantiate(cutscene4) as GameObject;
			levels[2].SetActive(false);
			break;

		case State.CUTSCENE5:
			levels[0].SetActive(false);
			levels[1].SetActive(false);
			levels[2].SetActive(false);

			foreach (GameObject platformObj in levelPlatforms) {
				Destroy(platformObj);
			}
			levelPlatforms.Clear();

			foreach (GameObject dialog in robinDialog) {
				Destroy (dialog);
			}
			robinDialog.Clear();

			Destroy (endGame);
			endGame = null;
			cutscene = Instantiate(cutscene5) as GameObject;

			// Attached to the camera without keeping its world position, so it stays in view
			// during the fall.
			cutscene.transform.SetParent(Camera.main.transform, false);
			// Replaces bouncing with falling; Fall.Init runs before Fall is enabled.
			Bounce bouncer = sprink.GetComponent<Bounce>();
			bouncer.enabled = false;
			Fall fall = sprink.GetComponent<Fall>();
			fall.Init();
			fall.enabled = true;

			TerrainColor terrainColor = terrain.GetComponent<TerrainColor>();
			terrainColor.Falling = true;
			break;

		case State.GAMEOVER:
			MusicManager.Instance.Reset();
			Camera.main.GetComponent<CameraFollow>().FollowObject = null;
			sprink.GetComponent<Collider>().enabled = false;
			cutscene = Instantiate(gameoverScene) as GameObject;
			cutscene.transform.SetParent(Camera.main.transform);
			break;
		
		case State.POSTGAME:
			// AddHighScoreName later inserts this score under the name the player enters.
			Highscores.Instance.NextHighScore = GameState.Instance.Score;
			PauseMenu.Instance.PushHighScoreMenu();
			break;

		default:
			throw new System.ApplicationException("Unsupported game mode");
		}
	}

	public void NewGameClicked () {
		SetState(State.NEWGAME);
	}

	public void ExitGameClicked () {
		Application.Quit();
	}

}
