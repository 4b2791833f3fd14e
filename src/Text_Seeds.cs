/*
 * Each frame writes GameState.Instance.Seeds into the Text component cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Seeds : MonoBehaviour {
    private Text text;

    void Awake()
    {
		text = GetComponent<Text>();
	}
	
    void Update ()
    {
        text.text = GameState.Instance.Seeds.ToString();
	}
}
