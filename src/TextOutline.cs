using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

/// <summary>
/// Outlined text: the glyphs are copied four times, shifted by value right, left, up and down, in
/// effectColor, and drawn under the text.
/// </summary>
public class TextOutline : Shadow
{
    public float value;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive()) return;

        var verts = ListPool<UIVertex>.Get();
        vh.GetUIVertexStream(verts);

        // Each call copies the whole current stream, so four calls leave sixteen times the
        // original vertices.
        ApplyShadow(verts, effectColor, 0, verts.Count, value, 0f);
        ApplyShadow(verts, effectColor, 0, verts.Count, -value, 0f);
        ApplyShadow(verts, effectColor, 0, verts.Count, 0f, value);
        ApplyShadow(verts, effectColor, 0, verts.Count, 0f, -value);
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
        ListPool<UIVertex>.Release(verts);
    }

}
