/*
 * Fills the name field with the last saved player name, or "Player" when none is stored.
 * SetHighScore saves the typed name to PlayerPrefs and passes it to Highscores.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetHighScoreName : MonoBehaviour {
    public InputField input;

	void Start () {
        string name = PlayerPrefs.GetString("PlayerName");
        // GetString returns an empty string for a missing key, which selects the default.
        if (name == string.Empty)
        {
            name = "Player";
        }
        input.text = name;
	}
	
	void Update () {
	}

    public void SetHighScore()
    {
        string name = input.text;
        PlayerPrefs.SetString("PlayerName", name);
        Highscores.Instance.AddHighScoreName(name);
    }
}
