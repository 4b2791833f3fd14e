// Stand-in for the Unity engine: time, input, prefs, assets, screen, application and the camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public enum KeyCode { RightShift, F1, F5, F8, F12 }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void Press(string name) { held.Add(name); down.Add(name); }
        public static void Release(string name) { held.Remove(name); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static bool anyKey { get { return held.Count > 0; } }
        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        /// <summary>
        /// Returns exactly the value last given to SetAxis, with no smoothing, unlike Unity's
        /// keyboard axes, which ease toward the input over several frames.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }

        internal static void EndFrame() { down.Clear(); }
        internal static void Clear() { held.Clear(); down.Clear(); axes.Clear(); }
    }

    // Kept in a file in the working folder: read on first use, written on each change.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(FileName, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return int.TryParse(GetString(key), out int v) ? v : 0; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FileName);
        }
    }

    public static class Resources
    {
        // A GameObject given here leaves the scene, so no search, frame or physics step meets it, and is a prefab: only its copies wake.
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go) MakePrefab(go);
            Engine.assets[path] = asset;
        }

        static void MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            Engine.objects.Remove(go);
            foreach (Transform child in go.transform) MakePrefab(child.gameObject);
        }

        public static Object Load(string path) { return Engine.assets.TryGetValue(path, out Object asset) ? asset : null; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        /// <summary>
        /// Width and height change at once and the fullscreen flag is ignored, unlike Unity, which
        /// applies a new resolution only after the current frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static void Quit() { Engine.Quitting = true; }

        // There is no renderer: each capture is a blank image.
        public static void CaptureScreenshot(string path)
        {
            string folder = Path.GetDirectoryName(path);
            if (folder != "") Directory.CreateDirectory(folder);
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII="));
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public static int NameToLayer(string name)
        {
            // An unknown name is given the next index from 8 up, so the first two new names get 8
            // and 9. Unity returns -1 for a layer that is not defined.
            if (!layers.ContainsKey(name)) layers[name] = 8 + layers.Count;
            return layers[name];
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
    }
}
