/*
 * Draws up to three sunflower icons from one sprite sheet, choosing each icon's frame by count.
 * Completed flowers show frame 9, while the flower in progress shows the current petal count. The
 * in-progress flower sits in the right slot with no completed flowers, in the center with one, and
 * on the left with two or more. Unused slots are set transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Sunflowers : MonoBehaviour
{
    public RawImage Left;
    public RawImage Center;
    public RawImage Right;
    public Texture Transparent;

    private Texture Sunflower;

    void Start()
    {
        // Read in Start before Update replaces Left's texture, so Left must begin with the sprite
        // sheet assigned.
        Sunflower = Left.texture;
    }

    void SetImageOff(RawImage image)
    {
        image.texture = Transparent;
    }

    void SetImage(RawImage image, int count)
    {
        image.texture = Sunflower;
        // The sheet is read as 5 columns by 2 rows: counts 0 to 4 use the row at v 0.5 and counts
        // 5 to 9 the row at v 0, so count 7 gives x 0.4 and y 0.0.
        float uvX = (count % 5) * 0.2f;
        float uvY = (count <= 4) ? 0.5f : 0.0f;
        image.uvRect = new Rect(uvX, uvY, 0.2f, 0.5f);
    }
    
    void Update()
    {
        int petals = GameState.Instance.Petals;
        int sunflowers = GameState.Instance.Sunflowers;

        if (sunflowers >= 2)
        {
            SetImage(Left, petals);
            SetImage(Center, 9);
            SetImage(Right, 9);
        }
        else if (sunflowers == 1)
        {
            SetImageOff(Left);
            SetImage(Center, petals);
            SetImage(Right, 9);
        }
        else
        {
            SetImageOff(Left);
            SetImageOff(Center);
            SetImage(Right, petals);
        }
    }
}
