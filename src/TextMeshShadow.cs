/*
 * Builds drop-shadowed 3D text at Start. It adds a TextMesh to its own object for the foreground,
 * plus a child object named "Shadow" with a second TextMesh placed at shadowOffset in local space.
 * UpdateParams copies the same text settings to both. The two differ only in color and in offsetZ,
 * which only the shadow gets. Both renderers receive fontMaterial. Settings are copied only once,
 * from Start, so later inspector edits do not reach the meshes.
 */
using UnityEngine;

public class TextMeshShadow : MonoBehaviour
{
    public string text;
    public float offsetZ = 0.0f;
    public float characterSize = 1.0f;
    public float lineSpacing = 1.0f;
    public TextAnchor anchor;
    public TextAlignment alignment;
    public float tabSize = 4.0f;
    public int fontSize = 72;
    public FontStyle fontStyle;
    public bool richText = true;
    public Font font;
    public Color color = Color.white;
    public Vector3 shadowOffset;
    public Color shadowColor = Color.black;
    public Material fontMaterial;

    private TextMesh foreground;
    private TextMesh shadow;

    void Start()
    {
        // TextMesh brings a MeshRenderer with it, which the material assignment below relies on.
        foreground = this.gameObject.AddComponent<TextMesh>();
        GameObject shadowObject = new GameObject("Shadow");
        shadowObject.transform.SetParent(this.transform);
        shadowObject.transform.localPosition = shadowOffset;
        shadowObject.transform.localRotation = Quaternion.identity;
        // Identity rotation and unit scale keep the shadow aligned with the text, displaced only
        // by shadowOffset.
        shadowObject.transform.localScale = Vector3.one;
        shadow = shadowObject.AddComponent<TextMesh>();

        // Must run after both TextMesh components exist, since it writes to both.
        UpdateParams();
        GetComponent<MeshRenderer>().material = fontMaterial;
        shadow.GetComponent<MeshRenderer>().material = fontMaterial;
    }
    void UpdateParams()
    {
        // update params
        foreground.text = text.Replace("\\n", "\n");
        // The foreground keeps zero depth offset, so offsetZ only pushes the shadow.
        foreground.offsetZ = 0.0f;
        foreground.characterSize = characterSize;
        foreground.lineSpacing = lineSpacing;
        foreground.anchor = anchor;
        foreground.alignment = alignment;
        foreground.tabSize = tabSize;
        foreground.fontSize = fontSize;
        foreground.fontStyle = fontStyle;
        foreground.richText = richText;
        foreground.font = font;
        foreground.color = color;

        // update shadow params
        shadow.text = text.Replace("\\n", "\n");
        shadow.offsetZ = offsetZ;
        shadow.characterSize = characterSize;
        shadow.lineSpacing = lineSpacing;
        shadow.anchor = anchor;
        shadow.alignment = alignment;
        shadow.tabSize = tabSize;
        shadow.fontSize = fontSize;
        shadow.fontStyle = fontStyle;
        shadow.richText = richText;
        shadow.font = font;
        shadow.color = shadowColor;
    }
    void Update()
    {
    }
}
