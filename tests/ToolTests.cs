/*
 * Tests terrain generation and frame capture through the Game console commands. The first test
 * shrinks the heightmap to 40 by 20, regenerates it and recomputes one sample from the
 * RandomTerrain fields. The second turns capture on for three frames and checks the file names it
 * writes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolTests
{
    [Fact]
    public void GenerateFillsTheHeightmapWidthFirstWithTwoNoiseLayers()
    {
        Game.Play();
        GameObject terrain = Game.All("Terrain(Clone)")[0];
        TerrainData data = terrain.GetComponent<Terrain>().terrainData;
        data.heightmapWidth = 40;
        data.heightmapHeight = 20;
        // The console command is expected to return null.
        Assert.Null(Game.Do("send Terrain(Clone) Generate"));
        Assert.Equal((40, 20), (data.heights.GetLength(0), data.heights.GetLength(1)));
        float[] all = data.heights.Cast<float>().ToArray();
        Assert.All(all, h => Assert.InRange(h, 0, 1));
        // More than 100 distinct values among the 800 samples rule out a flat or constant fill.
        Assert.True(all.Distinct().Count() > 100);
        RandomTerrain r = terrain.GetComponent<RandomTerrain>();
        // Sample [5,3] sums two noise layers. Each reads Perlin noise at (index + delta) / size ×
        // tile size, adds its offset and multiplies by its height scale. For x that is (5 +
        // DeltaX) / 40 × TileSize.
        float expected = (Mathf.PerlinNoise((5 + r.DeltaX) / 40f * r.TileSize, (3 + r.DeltaY) / 20f * r.TileSize) + r.Offset) * r.HeightScale
            + (Mathf.PerlinNoise((5 + r.DeltaX2) / 40f * r.TileSize2, (3 + r.DeltaY2) / 20f * r.TileSize2) + r.Offset2) * r.HeightScale2;
        Assert.Equal(expected, data.heights[5, 3], 5);
    }

    [Fact]
    public void CaptureWritesNumberedFrames()
    {
        // Removes files left from earlier runs so only this run's frames get listed.
        if (Directory.Exists("capture")) Directory.Delete("capture", true);
        Game.Start();
        Assert.Null(Game.Do("set Master Capture true"));
        Game.Frames(3);
        Assert.Equal(60, Application.targetFrameRate);
        // Names are zero-padded to four digits and start at 0, one per captured frame.
        Assert.Equal(new[] { "frame0000.png", "frame0001.png", "frame0002.png" }, Directory.GetFiles("capture").Select(Path.GetFileName).OrderBy(n => n));
    }
}
