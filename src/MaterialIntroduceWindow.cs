/*
 * Pop-up showing an item's icon, name, description and type; clicking the mask disposes it.
 * Initial loads the view and reads the passed MaterialIntroduceWindowData, using only its icon and
 * itemId. The name, description and type come from the item table entry for that id.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;

public class MaterialIntroduceWindow : PopWindow
{
    View view;


    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "MaterialIntroduceWindow");
        InitData(obj);
        view.Mask.Click = (o, e) =>
        {
            Dispose();
        };
    }

    private void InitData(object dat)
    {
        // Initial must receive a MaterialIntroduceWindowData; any other object casts to null here.
        MaterialIntroduceWindowData  materialIntroduceWindow = dat as MaterialIntroduceWindowData;
        view.icon.Sprite = materialIntroduceWindow.icon;
        var itemTable = ResolvingCSV.ItemTableDataByID(materialIntroduceWindow.itemId);
        view.Name.Text = itemTable.name;
        view.Introduce.Text = itemTable.desc;

        // Item type 8 is labelled as a dish and shows its revGold value in the price text. Every
        // other type is labelled as a material, with the price hidden.
        if(itemTable.itemType==8)
        {
            view.objType.Text = "类型:菜品";
            view.pice.Text = itemTable.revGold.ToString();
            view.pice.activeSelf = true;
        }
        else
        {
            view.objType.Text = "类型:材料";
            view.pice.activeSelf = false;
        }
    }

    MaterialIntroduceWindowData materialIntroduceWindowData = new MaterialIntroduceWindowData();
    public class MaterialIntroduceWindowData
    {
        public Sprite icon;
        public string Name;
        public string Introduce;
        public int count;
        public int itemId;
        public int animalItemId;
        public int exp;
        public int pice;
        public int itemType;
    }
    private class View
    {
        public UserEvent Mask;
        public HImage icon;
        public HText Name;
        public TextBox Introduce;
        public HText pice;
        public HText objType;
        public HText GetText;
    }
}
