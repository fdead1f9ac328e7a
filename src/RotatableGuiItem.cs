/*
 * Draws texture in OnGUI, rotated by angle around its own center, in a rect centered on the
 * transform's local x and y in GUI coordinates.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotatableGuiItem : MonoBehaviour
{
    private Rect rect;
    private Vector2 pivot;
    private Vector2 pos = new Vector2(0f, 0f);

    public Texture2D texture;
    public Vector2 size = new Vector2(128, 128);
    public float angle = 0f;

    // Use this for initialization
    void Start()
    {
        UpdateSettings();
    }

    void UpdateSettings()
    {
        pos = new Vector2(transform.localPosition.x, transform.localPosition.y);
        // Example: size 128x128 at position (200,100) gives rect (136,36,128,128) and pivot
        // (200,100).
        rect = new Rect(pos.x - size.x * 0.5f, pos.y - size.y * 0.5f, size.x, size.y);
        pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
    }

    void OnGUI()
    {
        // In the editor the rect is rebuilt on every GUI call, so moves update live; in a build it
        // stays as Start computed it.
        if (Application.isEditor)
        {
            UpdateSettings();
        }

        // RotateAroundPivot changes GUI.matrix, so restoring it keeps later GUI drawing unrotated.
        Matrix4x4 backupMatrix = GUI.matrix;
        GUIUtility.RotateAroundPivot(angle, pivot);
        GUI.DrawTexture(rect, texture);
        GUI.matrix = backupMatrix;
    }
}
