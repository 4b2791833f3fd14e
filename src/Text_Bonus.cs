/*
 * Shows a pulsing message "type: count / total = +points" for Duration seconds after InitBonus,
 * where points is count times GameState.Instance.BigPickupBonus. The text fades in over FadeIn
 * seconds and out over the last FadeOut seconds. Counts are padded to two digits, so 3 of 12 reads
 * "03 / 12". The single instance is reached through Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Bonus : MonoBehaviour {
    public static Text_Bonus Instance;
    public float Duration = 7.0f;
    public float FadeIn = 1.0f;
    public float FadeOut = 2.0f;
    public float ScaleHz = 2.0f;
    public float ScaleAmount = 0.05f;
    /// <summary>
    /// Seconds since the last InitBonus; once it passes Duration, the text is cleared.
    /// </summary>
    public float elapsed = 0.0f;

    private Text text;

    private string type;
    private int count;
    private int total;

	void Start () {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            throw new System.ApplicationException("Object should be singleton");
        }
        text = GetComponent<Text>();
        // Starting at Duration, the first Update draws at alpha 0 and then moves past Duration, so
        // nothing visible appears until InitBonus.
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
                color.a = Mathf.Lerp(0.0f, 1.0f, elapsed / FadeIn);
            }
            else if (elapsed >= Duration - FadeOut)
            {
                // Example: Duration 7 and FadeOut 2 give alpha Lerp(1, 0, (6 - 5) / 2) = 0.5 at
                // elapsed 6.
                color.a = Mathf.Lerp(1.0f, 0.0f, (elapsed - (Duration-FadeOut)) / FadeOut);
            }
            else
            {
                color.a = 1.0f;
            }
            text.color = color;

            //! Update text
            text.text = type + ": " + count.ToString("D2") + " / " + total.ToString("D2") + " = +" + (count * GameState.Instance.BigPickupBonus).ToString();

            //! Ping pong scale
            float scale = 1.0f + Mathf.Sin(elapsed * Mathf.PI * ScaleHz) * ScaleAmount;
            // With ScaleHz 2 the sine argument is 2π times elapsed, one full swell per second;
            // ScaleAmount 0.05 keeps the scale between 0.95 and 1.05.
            transform.localScale = Vector3.one * scale;

            // update elapsed time
            elapsed += Time.deltaTime;
        }
	}

    public void InitBonus(string name, int init_count, int init_total)
    {
        // Resetting elapsed replays the fade-in even if a message is already showing.
        elapsed = 0.0f;
        type = name;
        count = init_count;
        total = init_total;
    }
}
