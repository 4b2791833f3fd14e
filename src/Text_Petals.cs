/*
 * Each frame writes GameState.Instance.Petals into the Text component cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Petals : MonoBehaviour {
    private Text text;

    void Awake()
    {
		text = GetComponent<Text>();
	}
	
    void Update ()
    {
        text.text = GameState.Instance.Petals.ToString();
	}
}
