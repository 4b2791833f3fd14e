/*
 * Each frame shows the current level's collectible as an icon with a "collected / total" count
 * taken from GameState: seeds in LEVEL1, sun in LEVEL2 and stars in LEVEL3. Any other Master state
 * shows the transparent texture and empty text, which hides the counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Special : MonoBehaviour
{
    public Texture SeedTexture;
    public Texture SunTexture;
    public Texture StarTexture;
    public Texture TransparentTexture;    

    public RawImage ImageTarget;
    public Text TextTarget;

    void Start()
    {
    }
    
    void Update()
    {
        Master master = Master.Instance;
        GameState state = GameState.Instance;
        Master.State level = master.CurrentState;

        switch (level)
        {
            case Master.State.LEVEL1:
                ImageTarget.texture = SeedTexture;
                // D2 pads to two digits, so 4 of 12 seeds reads "04 / 12".
                TextTarget.text = state.Seeds.ToString("D2") + " / " + state.TotalSeeds.ToString("D2");
                break;
            case Master.State.LEVEL2:
                ImageTarget.texture = SunTexture;
                TextTarget.text = state.Sun.ToString("D2") + " / " + state.TotalSun.ToString("D2");
                break;
            case Master.State.LEVEL3:
                ImageTarget.texture = StarTexture;
                TextTarget.text = state.Stars.ToString("D2") + " / " + state.TotalStars.ToString("D2");
                break;
            default:
                // Every state not listed above lands here.
                ImageTarget.texture = TransparentTexture;
                TextTarget.text = string.Empty;
                break;
        }
    }
}
