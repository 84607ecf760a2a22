using UnityEngine;

/// <summary>
/// UI 系统. The draw windows (Yoka, TenEven, WithdrawalCard) take the scene camera for their
/// animation; OverCamera ends that: the HGUI layer is shown over the camera again.
/// </summary>
public class UISystem
{
    private static UISystem instance;
    public static UISystem Instance
    {
        get
        {
            if (instance == null)
                instance = new UISystem();
            return instance;
        }
    }

    public void OverCamera()
    {
        var main = MainScript.Instance;
        if (main == null || main.hGUIRender == null)
            return;
        if (!main.hGUIRender.gameObject.activeSelf)
            main.hGUIRender.gameObject.SetActive(true);
    }
}
