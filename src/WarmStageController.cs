using UnityEngine;

/// <summary>
/// Puts the server's warm stages (GET_WARM_STAGE 1020 -> 2020) on the warm-stage models of the
/// canteen: each model is matched by the wid its Data child carries (localPosition.y) and shows
/// the dishes in its slots; a slot the server leaves out is empty (-1).
/// </summary>
public class WarmStageController
{
    static WarmStageController instance;
    public static WarmStageController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WarmStageController();
            }
            return instance;
        }
    }

    public void GET_WARM_STAGE(ReceiveGET_WARM_STAGE stage)
    {
        if (stage == null || stage.data == null || stage.data.list == null)
        {
            return;
        }
        foreach (WarmStageModel model in Object.FindObjectsOfType<WarmStageModel>())
        {
            Transform data = model.transform.Find("Data");
            if (data != null)
            {
                model.wId = (int)data.localPosition.y;
            }
            WarmStage warmStage = stage.data.list.Find(w => w.wid == model.wId);
            for (int i = 0; i < model.propIds.Length; i++)
            {
                model.propIds[i] = warmStage != null && warmStage.propIds != null && i < warmStage.propIds.Count ? warmStage.propIds[i] : -1;
            }
            model.RefreshPropIds();
        }
    }
}
