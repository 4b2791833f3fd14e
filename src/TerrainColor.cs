/*
 * Tints the terrain material by blending seasonal colors according to the player's peak height,
 * measured against the level start heights kept by Master. On the way up it blends Winter to
 * Spring between start positions 0 and 1, Spring to Summer between 1 and 2, and Summer to Fall
 * between 2 and 3. With Falling set, one Winter to Fall blend spans positions 0 to 3. The blended
 * color is multiplied by ColorScale.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainColor : MonoBehaviour {
    public Color Winter;
    public Color Spring;
    public Color Summer;
    public Color Fall;
    public Color ColorScale;
    public bool Falling = false;

	void Start () {
        Terrain terrain = GetComponent<Terrain>();
        // Shows the Winter tint before the first Update runs.
        terrain.materialTemplate.color = ColorScale * Winter;
	}
	
	void Update () {
        GameObject player = Master.Instance.Player;
        Bounce bounce = player.GetComponent<Bounce>();
        float playerHeight = bounce.PeakHeight;
        // Entries 0 to 3 are read, so at least four start positions are needed.
        List<Vector3> levelStartPos = Master.Instance.LevelStartPosition;

        Color color0;
        Color color1;
        float frac;

        if (Falling)
        {
            color0 = Winter;
            color1 = Fall;
            frac = Mathf.Clamp01((playerHeight - levelStartPos[0].y) / (levelStartPos[3].y - levelStartPos[0].y));
        }
        else if (playerHeight > levelStartPos[2].y)
        {
            color0 = Summer;
            color1 = Fall;
            // Example: start 2 at y 200 and start 3 at y 300 with a peak of 250 give frac 0.5,
            // halfway from Summer to Fall.
            frac = Mathf.Clamp01((playerHeight - levelStartPos[2].y) / (levelStartPos[3].y - levelStartPos[2].y));
        }
        else if (playerHeight > levelStartPos[1].y)
        {
            color0 = Spring;
            color1 = Summer;
            frac = Mathf.Clamp01((playerHeight - levelStartPos[1].y) / (levelStartPos[2].y - levelStartPos[1].y));
        }
        else
        {
            color0 = Winter;
            color1 = Spring;
            frac = Mathf.Clamp01((playerHeight - levelStartPos[0].y) / (levelStartPos[1].y - levelStartPos[0].y));
        }
        Terrain terrain = GetComponent<Terrain>();
        Color lerpColor = Color.Lerp(color0, color1, frac);
        // A component-wise multiply lets ColorScale brighten or tint every season at once.
        terrain.materialTemplate.color = ColorScale * lerpColor;
	}


}
