/*
 * Each frame shows GameState.Instance.Score padded to eight digits with leading zeros, so 1234
 * reads 00001234.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Score : MonoBehaviour {
    private Text text;

    void Awake()
    {
		text = GetComponent<Text>();
	}
	
    void Update ()
    {
        text.text = GameState.Instance.Score.ToString("D8");
	}
}
