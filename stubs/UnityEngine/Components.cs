// Stand-in for the Unity engine: the built-in components and assets, keeping what they are given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        internal Vector3 force;
        internal Collider ground;
        internal HashSet<Collider> inside = new HashSet<Collider>();

        // Force per unit mass, applied over the next physics step.
        public void AddForce(Vector3 f) { force += f; }

        internal override Component Copy()
        {
            Rigidbody copy = (Rigidbody)base.Copy();
            copy.ground = null;
            copy.inside = new HashSet<Collider>();
            return copy;
        }
    }

    // A box along the axes, its center taken from its object's position.
    public class Collider : Behaviour
    {
        /// <summary>
        /// Unity's Collider has no center or size; those belong to BoxCollider. This stub's
        /// Collider is always a box.
        /// </summary>
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;
    }

    public class Collision
    {
        public readonly Collider collider;
        public Collision(Collider other) { collider = other; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Vector2 mainTextureOffset;

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            mainTextureOffset = source.mainTextureOffset;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
        public void SetColor(string property, Color c) { colors[property] = c; }
        public override string ToString() { return string.Join(" ", colors.Select(p => p.Key + "=" + p.Value)); }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class TerrainData : Object
    {
        public int heightmapWidth = 33;
        public int heightmapHeight = 33;
        internal float[,] heights;

        /// <summary>
        /// The offsets are ignored and the whole height array is replaced, while Unity writes the
        /// block at xBase, yBase.
        /// </summary>
        public void SetHeights(int xBase, int yBase, float[,] values) { heights = (float[,])values.Clone(); }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public Material materialTemplate;
    }

    public class Font : Object { }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }

    public class TextMesh : Component
    {
        public string text = "";
        public float offsetZ;
        public float characterSize = 1;
        public float lineSpacing = 1;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public float tabSize = 4;
        public int fontSize;
        public FontStyle fontStyle;
        public bool richText = true;
        public Font font;
        public Color color = Color.white;

        // A text mesh comes with the renderer that draws it.
        internal override void Added() { if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>(); }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        float wokeAt;
        internal override void Woke() { wokeAt = Time.time; }
        /// <summary>
        /// Alive for the duration after waking, whether or not particles remain, unlike Unity,
        /// which checks for live particles.
        /// </summary>
        public bool IsAlive() { return Time.time - wokeAt < duration; }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        /// <summary>
        /// Here this compares against the state's name. Unity compares against the tag given to the
        /// state.
        /// </summary>
        public bool IsTag(string tag) { return state == tag; }
    }

    // No controller: states change only by Play and CrossFade, and parameters are kept as set.
    public class Animator : Behaviour
    {
        internal string state = "";
        internal Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateName; }
        /// <summary>
        /// Switches at once, ignoring the duration, where Unity blends over it.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(state); }
        /// <summary>
        /// The trigger stays true here, since nothing resets it as Unity does when a transition
        /// uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }

        public override string ToString() { return state + " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value)); }
    }

    public class AudioClip : Object
    {
        internal int samples { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    // Plays no sound: the play position moves on with real time, frequency and pitch.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public float minDistance = 1;
        public bool isPlaying { get; private set; }
        internal AudioClip lastOneShot;
        internal float lastOneShotVolume;
        double position;

        public int timeSamples { get { return (int)position; } }

        public void Play() { isPlaying = clip != null; position = 0; }
        public void Stop() { isPlaying = false; position = 0; }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            lastOneShot = oneShot;
            lastOneShotVolume = volumeScale;
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying || !enabled) return;
            position += seconds * clip.frequency * pitch;
            if (position < clip.samples) return;
            if (loop) position %= clip.samples;
            else Stop();
        }
    }
}
