/*
 * Fills the Terrain's heightmap with the sum of two Perlin noise layers, each with its own tile
 * scale, shift, offset and height scale, clamped to the 0 to 1 height range. Generate relies on
 * Start having cached the Terrain. ExecuteInEditMode lets that setup run in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RandomTerrain : MonoBehaviour {
    public float TileSize = 1.0f;
    public float Offset = 0.0f;
    public float DeltaX = 0.0f;
    public float DeltaY = 0.0f;
    public float HeightScale = 1.0f;

    public float TileSize2 = 1.0f;
    public float Offset2 = 0.0f;
    public float DeltaX2 = 0.0f;
    public float DeltaY2 = 0.0f;
    public float HeightScale2 = 1.0f;

    private Terrain terrain;

	void Start () {
        terrain = GetComponent<Terrain>();
	}
	
	void Update () {
	}

    public void Generate()
    {
        int width = terrain.terrainData.heightmapWidth;
        int height = terrain.terrainData.heightmapHeight;
        float[,] heightmap = new float[width, height];
        
        float width_f = width;
        float height_f = height;
        for (int i = 0; i < height; ++i)
        {
            for (int j = 0; j < width; ++j)
            {
                float x = 0.0f;
                // Dividing the shifted index by the heightmap size maps the grid onto 0 to
                // TileSize noise units, so TileSize sets how many noise features span the terrain;
                // Delta values shift the samples by whole cells. Example: width 513, TileSize 4
                // and j 256 sample near x 2.
                x += (Mathf.PerlinNoise((j+DeltaX) / width_f * TileSize, (i+DeltaY) / height_f * TileSize) + Offset) * HeightScale;
                x += (Mathf.PerlinNoise((j+DeltaX2) / width_f * TileSize2, (i+DeltaY2) / height_f * TileSize2) + Offset2) * HeightScale2;
                // Clamped because SetHeights takes normalized heights, and the offsets and scales
                // can push the sum outside 0 to 1.
                x = Mathf.Clamp01(x);
                heightmap[j, i] = x;
            }
        }
        terrain.terrainData.SetHeights(0, 0, heightmap);
    }
}
