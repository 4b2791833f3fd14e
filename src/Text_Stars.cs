/*
 * Each frame writes GameState.Instance.Stars into the Text component cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Stars : MonoBehaviour {
    private Text text;

    void Awake()
    {
		text = GetComponent<Text>();
	}
	
    void Update ()
    {
        text.text = GameState.Instance.Stars.ToString();
	}
}
