/*
 * Plays a harvest sound picked by this GameObject's name and forwards enter and exit harvest
 * commands to the current UI page.
 */
using UnityEngine;
using huqiang.UIModel;
using huqiang;
using huqiang.Data;

public class AnimationTriger : MonoBehaviour
{
    public void EnterHarvest()
    {
        // Only the names product_0 through product_5 select a clip; any other name plays nothing
        // but still logs and sends the command.
        switch (gameObject.name)
        {
            case "product_0":
                BGMAudioManagerEx.PlayOther("鸡.mp3");
                break;
            case "product_1":
                BGMAudioManagerEx.PlayOther("猪肉.mp3");
                break;
            case "product_2":
                BGMAudioManagerEx.PlayOther("牛奶.mp3");
                break;
            case "product_3":
                BGMAudioManagerEx.PlayOther("糖.mp3");
                break;
            case "product_4":
                BGMAudioManagerEx.PlayOther("蛋.mp3");
                break;
            case "product_5":
                BGMAudioManagerEx.PlayOther("牡蛎.mp3");
                break;
        }
        Debug.Log("进入收获");
        UIPage.CurrentPage.Cmd("EnterHarvest", null);
    }

    public void EixtHarvest()
    {
        UIPage.CurrentPage.Cmd("EixtHarvest", null);
        Debug.Log("退出收获");
    }
}
