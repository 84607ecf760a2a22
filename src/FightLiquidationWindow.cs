/*
 * Shows a fight's result in a popup. Initial loads the layout, wires the close and mask buttons to
 * leave for ExploreWindow, and fills two star texts from const table rows. The string command
 * "camerasize" stores a camera size that the mask handler later restores. Int command 3003 hands a
 * ReceiveLiquidationData to ReceiveFightInfo, which stops the music and draws a loss or a win
 * layout. Both layouts spawn the mvp model over the pit image and keep it in the mvp field, and
 * set three stars. Only a win raises plotLevel and shows drop items.
 */
using UnityEngine;
using UnityEngine.UI;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.UIEvent;
using huqiang.UIModel;
using huqiang.Data;

public class FightLiquidationWindow : PopWindow
{
	View view;
	/// <summary>
	/// Holds the model spawned by ReceiveFightInfo. Every handler that leaves the window destroys
	/// it, and a new result destroys the old one before storing its own, so this window keeps at
	/// most one.
	/// </summary>
	GameObject mvp;
	/// <summary>
	/// Written only by the "camerasize" string command and read only by the mask handler, so that
	/// command must come before the mask is clicked for its value to be restored.
	/// </summary>
	float camerasize;
	public override void Initial(UIElement parent, UIBase ui, object obj = null)
	{
		base.Initial(parent, ui, obj);
		view = LoadUI<View>("baseUI", "FightLiquidationWindow");

		// Close and mask both destroy the model and show ExploreWindow. Only mask also writes
		// camerasize back to the main camera and sends 806 to TaskManagger.
		view.close.Click = (o, e) =>
		{
			if (mvp != null)
				GameObject.Destroy(mvp);
			UIPage.CurrentPage.PopUpWindow<ExploreWindow>().Show();
		};
		view.mask.Click = (o, e) =>
		{
			if (mvp != null)
				GameObject.Destroy(mvp);
			UIPage.CurrentPage.PopUpWindow<ExploreWindow>().Show();
            Camera.main.orthographicSize = camerasize;
			TaskManagger.Instance.Cmd(806);
		};

		// Rows 14 and 15 supply the limits shown in the second and third star texts; only their
		// value field is used.
		ConstTable starRound = ResolvingCSV.GetConstTableByID(14);
		ConstTable starDeath = ResolvingCSV.GetConstTableByID(15);
		view.starText2.Text = string.Format("战斗时间不超过{0}回合", starRound.value);
		view.starText3.Text = string.Format("重伤宠物不超过{0}只", starDeath.value);
	}
	public override bool ChangeLanguage()
	{
		return base.ChangeLanguage();
	}

	public override void Cmd(DataBuffer dat)
	{
		base.Cmd(dat);
	}
	public override void Cmd(string cmd, object dat)
	{
		base.Cmd(cmd, dat);
		if (cmd == "camerasize")
		{
			// dat must be a boxed float: unboxing another type throws InvalidCastException, and
			// null throws NullReferenceException.
			camerasize = (float)dat;
		}
	}
	public override void Cmd(int cmd, object dat)
	{
		base.Cmd(cmd, dat);
		if (cmd == 3003)
		{
			// The as cast gives null for any other payload type, and ReceiveFightInfo then throws
			// when it reads fightInfo.data.
			ReceiveFightInfo(dat as ReceiveLiquidationData);
		}
	}
	void ReceiveFightInfo(ReceiveLiquidationData fightInfo)
	{
		BGMAudioManager.Stop();
        Debug.Log("战斗结算+++++++++++++++++++++++++++++++++++++++++++++++++++++");
		// 0 draws the loss layout and 1 the win layout; any other value only stops the music and
		// leaves the view as it was.
		if (fightInfo.data.winOrLose == 0)
		{
            view.awardText.Text = "变强途径";
			view.win.activeSelf = false;
			view.lose.activeSelf = true;
			view.levelBtn.Context.activeSelf = true;
			view.equipBtn.Context.activeSelf = true;
			// The lambdas capture fightInfo, so each button sends this fight's mvpId to the
			// current page before UIBase.ClearUI runs.
			view.levelBtn.Click = (o, e) =>
			{
				if (mvp != null)
					GameObject.Destroy(mvp);
				UIPage.CurrentPage.Cmd("FightLevelBtn", fightInfo.data.mvpId);
				UIBase.ClearUI();
			};
			view.equipBtn.Click = (o, e) =>
			{
				if (mvp != null)
					GameObject.Destroy(mvp);
				UIPage.CurrentPage.Cmd("FightEquipBtn", fightInfo.data.mvpId);
				UIBase.ClearUI();
			};

			AnimalBaseData abd = ResolvingCSV.GetAnimalBaseByID(fightInfo.data.mvp);
            Debug.Log(abd.model);
            var t = ElementAsset.FindResource<GameObject>("prefabs.unity3d", abd.model);
			var go = GameObject.Instantiate(t);
            go.GetComponent<SpriteRenderer>().sortingOrder = 1;
			// The negative x scale mirrors the model horizontally while enlarging it 1.5 times on
			// every axis.
			go.transform.localScale = new Vector3(-1.5f, 1.5f, 1.5f);

			// The pit's local position is scaled by its parent's x scale, converted from HGUI to
			// UGUI screen coordinates, then to a world point. With the model at z -100 and the
			// camera moved to z -150, they stay 50 units apart along z.
			var _pose = view.pit.localPosition * view.pit.parent.localScale.x;
			// The pit sprite is picked by the first element of abd.type, appended to "pit_".
			view.pit.Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", "pit_" + abd.type[0]);

			_pose = HguiCoordinateToUgui.ToUgui(_pose);
			_pose = Camera.main.ScreenToWorldPoint(_pose);
			_pose.z = -100;
			var camera_pos = Camera.main.transform.position;
			camera_pos.z = -150;
			Camera.main.transform.position = camera_pos;
			go.transform.position = _pose;
			// The earlier model is destroyed before the new one is stored, so repeated results
			// don't pile up instances.
			if (mvp != null)
				GameObject.Destroy(mvp);
			mvp = go;

			// A loss always draws star 1 with xingxing_1 and a grey text; a win draws it with
			// xingxing_0. Stars 2 and 3 follow roundGrade and deadGrade the same way in both
			// layouts.
			view.star1.Sprite = ElementAsset.FindSprite("pictures.unity3d", "xingxing", "xingxing_1");
			view.starText1.MainColor = 0xb9b9b9ff.ToColor();

			if (fightInfo.data.roundGrade)
			{
				view.star2.Sprite = ElementAsset.FindSprite("pictures.unity3d", "xingxing", "xingxing_0");
				view.starText2.MainColor = 0xfeaa00ff.ToColor();
			}
			else
			{
				view.star2.Sprite = ElementAsset.FindSprite("pictures.unity3d", "xingxing", "xingxing_1");
				view.starText2.MainColor = 0xb9b9b9ff.ToColor();
			}
			if (fightInfo.data.deadGrade)
			{
				view.star3.Sprite = ElementAsset.FindSprite("pictures.unity3d", "xingxing", "xingxing_0");
				view.starText3.MainColor = 0xfeaa00ff.ToColor();
			}
			else
			{
				view.star3.Sprite = ElementAsset.FindSprite("pictures.unity3d", "xingxing", "xingxing_1");
				view.starText3.MainColor = 0xb9b9b9ff.ToColor();
			}
			// A loss hides every award slot, whatever dropItems holds.
			view.award1.activeSelf = false;
			view.award2.activeSelf = false;
			view.award3.activeSelf = false;
			view.award4.activeSelf = false;
        }
		else if (fightInfo.data.winOrLose == 1)
		{
            // plotLevel is only ever raised. With plotLevel 5, sceneId 7 sets it to 7, while
            // sceneId 3 leaves it at 5.
            if(fightInfo.data.sceneId > UserInfo.Instance.userData.data.accountData.plotLevel)
            {
                UserInfo.Instance.userData.data.accountData.plotLevel = fightInfo.data.sceneId;
            }
            view.awardText.Text = "奖励";
            view.levelBtn.Context.activeSelf = false;
			view.equipBtn.Context.activeSelf = false;
			view.win.activeSelf = true;
			view.lose.activeSelf = false;
			AnimalBaseData abd = ResolvingCSV.GetAnimalBaseByID(fightInfo.data.mvp);
            Debug.Log(abd.model);
            var t = ElementAsset.FindResource<GameObject>("prefabs.unity3d", abd.model);
			var go = GameObject.Instantiate<GameObject>(t);
            go.GetComponent<SpriteRenderer>().sortingOrder = 1;
			go.transform.localScale = new Vector3(-1.5f, 1.5f, 1.5f);

			var _pose = view.pit.localPosition * view.pit.parent.localScale.x;
			view.pit.Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", "pit_" + abd.type[0]);

			_pose = HguiCoordinateToUgui.ToUgui(_pose);
			_pose = Camera.main.ScreenToWorldPoint(_pose);
			_pose.z = -100;
			var camera_pos = Camera.main.transform.position;
			camera_pos.z = -150;
			Camera.main.transform.position = camera_pos;
			go.transform.position = _pose;
			if (mvp != null)
				GameObject.Destroy(mvp);
			mvp = go;

			view.star1.Sprite = ElementAsset.FindSprite("pictures.unity3d", "xingxing", "xingxing_0");
			view.starText1.MainColor = 0xfeaa00ff.ToColor();

			if (fightInfo.data.roundGrade)
			{
				view.star2.Sprite = ElementAsset.FindSprite("pictures.unity3d", "xingxing", "xingxing_0");
				view.starText2.MainColor = 0xfeaa00ff.ToColor();
			}
			else
			{
				view.star2.Sprite = ElementAsset.FindSprite("pictures.unity3d", "xingxing", "xingxing_1");
				view.starText2.MainColor = 0xb9b9b9ff.ToColor();
			}
			if (fightInfo.data.deadGrade)
			{
				view.star3.Sprite = ElementAsset.FindSprite("pictures.unity3d", "xingxing", "xingxing_0");
				view.starText3.MainColor = 0xfeaa00ff.ToColor();
			}
			else
			{
				view.star3.Sprite = ElementAsset.FindSprite("pictures.unity3d", "xingxing", "xingxing_1");
				view.starText3.MainColor = 0xb9b9b9ff.ToColor();
			}

			// Slots are spread evenly around the centre: two at ±90, three at -170, 0, 170, and
			// four at -260, -90, 90, 260. A count of 0 hides every slot; above 4 matches no case
			// and leaves the slots as they were.
			int count = fightInfo.data.dropItems.Count;
			switch (count)
			{
				case 0:
					view.award1.activeSelf = false;
					view.award2.activeSelf = false;
					view.award3.activeSelf = false;
					view.award4.activeSelf = false;
					break;
				case 1:
					view.award1.activeSelf = true;
					view.award2.activeSelf = false;
					view.award3.activeSelf = false;
					view.award4.activeSelf = false;
					view.award1.localPosition = Vector3.zero;
					break;
				case 2:
					view.award1.activeSelf = true;
					view.award2.activeSelf = true;
					view.award3.activeSelf = false;
					view.award4.activeSelf = false;
					view.award1.localPosition = Vector3.left * 90;
					view.award2.localPosition = Vector3.right * 90;
					break;
				case 3:
					view.award1.activeSelf = true;
					view.award2.activeSelf = true;
					view.award3.activeSelf = true;
					view.award4.activeSelf = false;
					view.award1.localPosition = Vector3.left * 170;
					view.award2.localPosition = Vector3.zero;
					view.award3.localPosition = Vector3.right * 170;
					break;
				case 4:
					view.award1.activeSelf = true;
					view.award2.activeSelf = true;
					view.award3.activeSelf = true;
					view.award4.activeSelf = true;
					view.award1.localPosition = Vector3.left * 260;
					view.award2.localPosition = Vector3.left * 90;
					view.award3.localPosition = Vector3.right * 90;
					view.award4.localPosition = Vector3.right * 260;
					break;
			}

			// Fills the sprite and count text of slot i for the first four drops, with the icon's
			// sheet looked up by its name. Items past index 3 are still looked up and logged but
			// match no case, so nothing shows them.
			for (int i = 0; i < fightInfo.data.dropItems.Count; i++)
			{
				var item = ResolvingCSV.ItemTableDataByID(fightInfo.data.dropItems[i].itemId);
                Debug.Log(fightInfo.data.dropItems[i].itemId);
				switch (i)
				{
					case 0:
						view.award1.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
						view.awardText1.Text = fightInfo.data.dropItems[i].count.ToString();
						break;
					case 1:
						view.award2.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
						view.awardText2.Text = fightInfo.data.dropItems[i].count.ToString();
						break;
					case 2:
						view.award3.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
						view.awardText3.Text = fightInfo.data.dropItems[i].count.ToString();
						break;
					case 3:
						view.award4.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
						view.awardText4.Text = fightInfo.data.dropItems[i].count.ToString();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Holds the layout elements this window reads and writes. win and lose are shown as
	/// alternatives, and levelBtn and equipBtn appear only after a loss.
	/// </summary>
	class View
	{
		public UserEvent close;
		public UserEvent continueFight;
		public HImage pit;

		public HImage star1;
		public HImage star2;
		public HImage star3;
		public HText starText1;
		public HText starText2;
		public HText starText3;

		public HImage award1;
		public HImage award2;
		public HImage award3;
		public HImage award4;
		public HText awardText;
		public HText awardText1;
		public HText awardText2;
		public HText awardText3;
		public HText awardText4;

		public UIElement win;
		public UIElement lose;
		public UserEvent mask;

		public UserEvent levelBtn;
		public UserEvent equipBtn;
	}
}
