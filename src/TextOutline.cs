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

        // Each call copies only the unshifted glyphs appended by the previous call, so four calls
        // leave five times the original vertices.
        int count = verts.Count;
        ApplyShadow(verts, effectColor, 0, count, value, 0f);
        ApplyShadow(verts, effectColor, count, count * 2, -value, 0f);
        ApplyShadow(verts, effectColor, count * 2, count * 3, 0f, value);
        ApplyShadow(verts, effectColor, count * 3, count * 4, 0f, -value);
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
        ListPool<UIVertex>.Release(verts);
    }

}
