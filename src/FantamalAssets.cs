using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 图标所在图集. The pictures bundle (StreamingAssets/pictures.unity3d/) keeps each sprite sheet as a
/// folder of its sprites; GetSheetByIconName finds the sheet that holds an icon. The index is
/// built on first use; an icon in no sheet falls back to the sheet named like the icon.
/// </summary>
public static class FantamalAssets
{
    const string bundle = "pictures.unity3d";
    static Dictionary<string, string> sheetByIcon;

    public static string GetSheetByIconName(string iconName)
    {
        if (string.IsNullOrEmpty(iconName))
            return iconName;
        if (sheetByIcon == null)
            BuildIndex();
        string sheet;
        if (sheetByIcon.TryGetValue(iconName, out sheet))
            return sheet;
        return iconName;
    }

    static void BuildIndex()
    {
        sheetByIcon = new Dictionary<string, string>();
        string root = Path.Combine(Application.streamingAssetsPath, bundle);
        if (!Directory.Exists(root))
            return;
        foreach (var dir in Directory.GetDirectories(root))
        {
            string sheet = Path.GetFileName(dir);
            foreach (var file in Directory.GetFiles(dir))
            {
                string icon = Path.GetFileNameWithoutExtension(file);
                if (!sheetByIcon.ContainsKey(icon))
                    sheetByIcon.Add(icon, sheet);
            }
        }
    }
}
