using UnityEngine;

/// <summary>
/// A line of text in the scene, drawn by a TextMesh.
/// </summary>
[RequireComponent (typeof(TextMesh))]
public class Label : MonoBehaviour {
    private TextMesh textMesh;

    void Awake () {
        textMesh = GetComponent<TextMesh>();
    }

    /// <summary>
    /// Makes a child of parent holding the label; size is the height of a character in world units.
    /// </summary>
    public static Label Create(Transform parent, Vector3 localPosition, string text, float size) {
        GameObject labelObject = new GameObject("Label");
        labelObject.transform.parent = parent;
        labelObject.transform.localPosition = localPosition;
        Label label = labelObject.AddComponent<Label>();
        label.textMesh.characterSize = size;
        label.SetText(text);
        return label;
    }

    public bool visible {
        get { return GetComponent<MeshRenderer>().enabled; }
        set { GetComponent<MeshRenderer>().enabled = value; }
    }

    public void SetAnchor(TextAnchor anchor) {
        textMesh.anchor = anchor;
    }

    public void SetColor(Color color) {
        textMesh.color = color;
    }

    public void SetText(string text) {
        textMesh.text = text;
    }
}
