/*
 * Opens the shop screen when the UI_Shop command runs. OnExecute takes an EnterShopData from the
 * first element of the event's object array and falls back to RaiseShop and Food defaults when it
 * gets null. The first run creates UI_ShopCtr under the main canvas. Later runs send a shop query
 * request and show the existing controller. Each run then passes the enter data to the controller
 * and creates a new mediator.
 */
using UnityEngine;

namespace melbeVo
{
	/// <summary>
	/// These field defaults apply when no event data is given. The command's null fallback
	/// overrides enter_type with RaiseShop.
	/// </summary>
	public class EnterShopData : IData
	{
		public uint pet_id = 0;
		public Enum_FromType from_type = Enum_FromType.Other;
		public Enum_ShopType enter_type = Enum_ShopType.ClothShop;
		public Enum_FeedType raise_type = Enum_FeedType.Food;
		public Enum_SecondUIType second_type = Enum_SecondUIType.None;
	}

	public class UI_ShopCommand : CommandBasic
	{
		public static string NAME { get { return CMD_Enum.UI_Shop.ToString(); } }
		private GameObject canvas;
		private UI_ShopCtr shopScene;
		protected override void OnExecute(IEvent evt)
		{
			EnterShopData enter_shop_data = new EnterShopData();
			Enum_ShopType enter_type = Enum_ShopType.RaiseShop;
            int petId = 0;
			if (evt != null && evt.GetValue() != null && ((object[])evt.GetValue()).Length > 0)
			{
				enter_shop_data = (EnterShopData)((object[])evt.GetValue())[0];
			}
			// Reached when the first array element is null, since the cast then yields null.
			if (enter_shop_data == null)
			{
                enter_shop_data = new EnterShopData();
                enter_shop_data.enter_type = enter_type;
                enter_shop_data.raise_type = Enum_FeedType.Food;
                enter_shop_data.pet_id = (uint)petId;
			}
			if (shopScene == null)
			{
                canvas = GameConfig.CANVAS.gameObject;
				shopScene = UGUItools.createCompByName<UI_ShopCtr>("UI_ShopCtr", canvas.gameObject, true, false);
			}
			else
			{
				new C2S_SHOP_QUERY_REQ().execute();
				shopScene.ShowOrHideShop(true);
			}

            UIHelper.SetActive(true, shopScene.gameObject);

			shopScene.InitEnterShop(enter_shop_data);

			mediator = new UI_ShopMediator(shopScene, NAME.ToString());
		}

		public override void OnCreate()
		{
			// The proxy is created once per command. UI_ShopClothItem fetches it by this NAME to
			// share selectClothID.
			proxy = new UI_ShopProxy(NAME);
		}

		protected override void OnDispose()
		{
			DebugTool.LogGreen("shop dispose");
			facade.RemoveCmd(CMD_Enum.BattleReadyPet.ToString());
			facade.RemoveCmd(CMD_Enum.UI_PropPanel.ToString());
		}
	}
}
