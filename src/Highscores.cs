/*
 * Keeps a ten-entry high-score table in PlayerPrefs as name and score pairs under per-slot keys,
 * with slot 0 the best. Reading a slot first writes an empty name and 0 if either key is missing,
 * so reads always return a value; Awake reads every slot to fill the table. Master stores the
 * final score in NextHighScore, and AddHighScoreName then inserts it.
 */
using UnityEngine;


public class Highscores : MonoBehaviour {
	public static Highscores Instance;
	private const int NUM_SCORES = 10;
	[HideInInspector] public int NextHighScore;

	private void Awake () {
		if (Instance == null) {
			Instance = this;
		} else {
			throw new System.ApplicationException("Object should be singleton");
		}

		for (int i = 0; i < NUM_SCORES; i++) {
			string name;
			int score;
			GetScoreInfo (i, out name, out score);
		}
	}

	private static string NameKey(int i) {
		return "HighScoreName" + i;
	}

	private static string ScoreKey(int i) {
		return "HighScore" + i;
	}

	public static void GetScoreInfo(int i, out string name, out int score) {
		string nameKey = NameKey (i);
		string scoreKey = ScoreKey (i);

		if (!PlayerPrefs.HasKey(nameKey) || !PlayerPrefs.HasKey(scoreKey)) {
			SetScoreInfo(i, string.Empty, 0);
		}

		name = PlayerPrefs.GetString(nameKey);
		score = PlayerPrefs.GetInt(scoreKey);
	}

	private static void SetScoreInfo (int i, string name, int score) {
		string nameKey = NameKey (i);
		string scoreKey = ScoreKey (i);

		PlayerPrefs.SetString(nameKey, name);
		PlayerPrefs.SetInt(scoreKey, score);
	}

	public bool IsHighScore(int score) {
		string name;
		int  scoreAtMinRank;

		GetScoreInfo (NUM_SCORES-1, out name, out scoreAtMinRank);
		// Only a score strictly above the tenth entry qualifies, so tying it does not.
		return scoreAtMinRank < score;
	}

	public void AddHighScore(string name, int score) {
		for (int i = 0; i < NUM_SCORES; i++) {
			string scoreName;
			int scoreValue;
			GetScoreInfo (i, out scoreName, out scoreValue);
			// The first strictly lower slot is where the new score goes, so a tie ranks below the
			// existing entry. Slots i to 8 shift down one and slot 9 drops off. For example, 500,
			// 300, 100 plus a new 300 inserts at slot 2.
			if (scoreValue < score) {
				for (int j = NUM_SCORES - 1; j > i; j--) {
					string prevName;
					int prevScore;
					GetScoreInfo (j - 1, out prevName, out prevScore);
					SetScoreInfo(j, prevName, prevScore);
				}
				SetScoreInfo(i, name, score);
				break;
			}
		}
	}

	public void AddHighScoreName (string name) {
		AddHighScore(name, NextHighScore);
	}
}
