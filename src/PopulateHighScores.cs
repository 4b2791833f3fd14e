/*
 * Builds a ten-row high score table under its own transform from RowPrototype once, in Awake. Each
 * time the object is enabled it refills every row's rank, name and score from
 * Highscores.GetScoreInfo, so reopening the menu shows current values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PopulateHighScores : MonoBehaviour {
    /// <summary>
    /// Row i shows Highscores entry i, for i from 0 to 9.
    /// </summary>
    private const int NUM_ROWS = 10;

    public GameObject RowPrototype;

    private GameObject[] rows = new GameObject[NUM_ROWS];

    void Awake()
    {
		for (int i = 0; i < NUM_ROWS; ++i)
        {
            GameObject row = Instantiate(RowPrototype) as GameObject;
            // Passing false keeps the prefab's local layout under the UI parent.
            row.transform.SetParent(transform, false);
            rows[i] = row;
		}
	}

    void OnEnable()
    {
        for (int i = 0; i < NUM_ROWS; ++i)
        {
            string name;
            int score;
            Highscores.GetScoreInfo(i, out name, out score);

            GameObject row = rows[i];
            // Children are looked up by path, so the row prefab needs Panel/Number, Panel/Name and
            // Panel/Score.
            Transform tfNumber = row.transform.Find("Panel/Number");
            Transform tfName = row.transform.Find("Panel/Name");
            Transform tfScore = row.transform.Find("Panel/Score");

            if (tfScore)
            {
                Text textNumber = tfNumber.GetComponent<Text>();
                // Ranks are shown one-based, so index 0 reads "1.".
                textNumber.text = (i + 1).ToString() + ".";
            }
            if (tfName)
            {
                Text textName = tfName.GetComponent<Text>();
                textName.text = name;
            }
            if (tfScore)
            {
                Text textScore = tfScore.GetComponent<Text>();
                textScore.text = score.ToString();
            }
        }
    }
}
