/*
 * Shows "+N Perfect Bonus!", with N from GameState.Instance.PerfectBonus, for Duration seconds
 * after InitBonus(true). It uses the same fade-in, fade-out and pulse timing as the other bonus
 * text. Start sets elapsed to Duration, so the first Update draws at alpha 0 and the text then
 * stays hidden until a perfect result arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Perfect : MonoBehaviour {
    public static Text_Perfect Instance;
    public float Duration = 7.0f;
    public float FadeIn = 1.0f;
    public float FadeOut = 2.0f;
    public float ScaleHz = 2.0f;
    public float ScaleAmount = 0.05f;
    public float elapsed = 0.0f;

    private Text text;

    private int count;
    private int points;

    // Use this for initialization
    void Start () {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Registration happens in Start, so Instance is null for anything that reads it
            // earlier.
            throw new System.ApplicationException("Object should be singleton");
        }
        text = GetComponent<Text>();
        elapsed = Duration;
	}
	
	void Update () {
        float frac = elapsed / Duration;

        // if time is up, clear text
        if (frac > 1.0f)
        {
            text.text = string.Empty;
        }
        // if time remains, update time and fade text
        else
        {
            // respond to time
            Color color = text.color;
            if (elapsed <= FadeIn)
            {
                // Example: FadeIn 1 at elapsed 0.25 gives alpha 0.25; when the fade-in and
                // fade-out windows overlap, this branch is checked first and wins.
                color.a = Mathf.Lerp(0.0f, 1.0f, elapsed / FadeIn);
            }
            else if (elapsed >= Duration - FadeOut)
            {
                color.a = Mathf.Lerp(1.0f, 0.0f, (elapsed - (Duration-FadeOut)) / FadeOut);
            }
            else
            {
                color.a = 1.0f;
            }
            text.color = color;

            //! Update text
            text.text = "+" + GameState.Instance.PerfectBonus + " Perfect Bonus!";

            //! Ping pong scale
            float scale = 1.0f + Mathf.Sin(elapsed * Mathf.PI * ScaleHz) * ScaleAmount;
            // The pulse follows elapsed, so each display starts at scale 1.
            transform.localScale = Vector3.one * scale;

            // update elapsed time
            elapsed += Time.deltaTime;
        }
	}

    public void InitBonus(bool perfect)
    {
        // Only a perfect result restarts the display; false leaves any running display untouched.
        if (perfect)
        {
            elapsed = 0.0f;
        }
    }
}
