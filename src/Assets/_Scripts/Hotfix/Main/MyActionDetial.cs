/*
 * Shows a detail panel for one motion item and lets the player upgrade it, buy it from the shop,
 * or see a use button, depending on how the panel was entered. Both init methods first call
 * initUI, which looks up the child widgets once. They then store the entry type, the item data and
 * the prefab, and call initUplevelBtn, which reads that state. Finally they rebuild the single
 * preview item, the name, the base score and the per-level gain text. A click on the compose
 * button either dispatches a shop purchase or runs local checks before sending an upgrade request.
 * Motion_Upgrade_Rsp, subscribed in GameAwake and removed in GameOnDestroy, writes the server
 * result back into curActionData and rebroadcasts it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
	public class UI_MyActionDetial : ViewBasic
	{
		Transform m_uiTrans;

		GameObject composeBtn;
		GameObject canUpdateGO;
		GameObject canNotUpdateGO;

		/// <summary>
		/// 返回按钮
		/// </summary>
		GameObject detialCloseBtn;

		/// <summary>
		/// 遮罩按钮
		/// </summary>
		GameObject maskBtn;

		/// <summary>
		/// cost字段
		/// </summary>
		Transform costTrans;

		/// <summary>
		/// 动作的item的父物体
		/// </summary>
		Transform actionParentTrans;

		/// <summary>
		/// 动作名的字
		/// </summary>
		Text nameTex;

		/// <summary>
		/// 动作"基于得分"那一块
		/// </summary>
		Transform aboutScoreTrans;

		/// <summary>
		/// 动作"基于得分"字
		/// </summary>
		Text titleTex;

		/// <summary>
		/// 动作本身的分数
		/// </summary>
		Text scoreTex;

        /// <summary>
        /// 动作每级增加的分数
        /// </summary>
        Text addScoreTex;

		/// <summary>
		/// 存放技能主题图标的父物体
		/// </summary>
		Transform tagIconParentTrans;

		/// <summary>
		/// 右侧使用按钮
		/// </summary>
		GameObject useBtn;

		/// <summary>
		/// Item shown in the panel. initUplevelBtn, checkCanUpdateLevel and Motion_Upgrade_Rsp all
		/// read it, and Motion_Upgrade_Rsp modifies it in place.
		/// </summary>
		ActionItemData curActionData;

		/// <summary>
		/// Prefab for the preview item; initOneAction instantiates it under actionParentTrans.
		/// </summary>
		GameObject actionItems;

		/// <summary>
		/// Chip count needed to go up from the current level, assigned by initDetialPanel. It is
		/// compared with chipCount both when the button is coloured and when an upgrade is
		/// attempted.
		/// </summary>
		int point_up;

		/// <summary>
		/// Gold cost of the next upgrade, assigned by initDetialPanel. It is shown in short form on
		/// the button and checked against the player's gold.
		/// </summary>
		int buy_gold;

		ResVO res_pet_vo;

		/// <summary>
		/// Entry mode. FromAction and FromShop show the compose button; FromNotEquiped and
		/// FromStageDetial show the use button instead.
		/// </summary>
		Enum_enterActionDetial enterType = Enum_enterActionDetial.FromAction;

		ShopMotionGoods shopGoods;

		/// <summary>
		/// Shop price pair: index 0 is the price resource id and index 1 is the amount. It is
		/// filled in the FromShop branch of initUplevelBtn and sent unchanged with ShopClickBuyBtn.
		/// </summary>
		int[] cost = new int[2];

		Canvas canvasTrans;
		
		protected override void GameAwake ()
		{
			// This subscription is paired with the RemoveEvent in GameOnDestroy, so the handler
			// stops receiving upgrade responses once the panel is destroyed.
			facade.AddEvent(Event_Enum.Motion_Upgrade_Rsp.ToString(),Motion_Upgrade_Rsp);
		}

		private void initUI()
		{
			// maskBtn is used as the "already looked up" flag, so the child searches and click
			// bindings run only on the first init call.
			if(maskBtn == null)
			{
				m_uiTrans = transform.FindChild ("UI");
				maskBtn = m_uiTrans.FindChild ("maskBtn").gameObject;
				detialCloseBtn = m_uiTrans.FindChild ("close").gameObject;
				composeBtn = m_uiTrans.FindChild ("hecheng").gameObject;
				canUpdateGO = composeBtn.transform.FindChild ("canUpdate").gameObject;
				canNotUpdateGO = composeBtn.transform.FindChild ("cannotUpdate").gameObject;
				nameTex = m_uiTrans.FindChild ("nameTex").GetComponent<Text> ();
				
				actionParentTrans = m_uiTrans.FindChild ("actionParent");
				aboutScoreTrans = m_uiTrans.FindChild ("AboutScore");
				titleTex = aboutScoreTrans.FindChild("title").GetComponent<Text> ();
				tagIconParentTrans = aboutScoreTrans.FindChild ("tagIconParent");
				scoreTex = aboutScoreTrans.FindChild ("score").GetComponent<Text> ();
                addScoreTex = aboutScoreTrans.FindChild("addScore").GetComponent<Text>();
				useBtn = m_uiTrans.FindChild ("useBtn").gameObject;
				useBtn.transform.FindChild("Text").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("746",String.Empty);

				canvasTrans = GameConfig.CANVAS;

				// Binds all four buttons to handleClick on pointer down; handleClick tells them
				// apart by reference.
				UIHelper.OnDown (handleClick, maskBtn, composeBtn, detialCloseBtn,useBtn);
			}
		}

		/// <summary>
		/// 初始化动作详情 -- 动作商店页面
		/// </summary>
		public void initShopActionDetial(ShopMotionGoods shop_goods,GameObject action_item,Enum_enterActionDetial enter_type = Enum_enterActionDetial.FromAction)
		{
			// shopGoods must be stored before initUplevelBtn runs, because its FromShop branch
			// reads shopGoods.price.
			shopGoods = shop_goods;
			// Builds a display item from the goods id, owned amount and level.
			ActionItemData _action = ConvertDataMgr.InitOneActionInBattleReady(shop_goods.goods, shop_goods.amount,shop_goods.lev);

			initUI ();
			enterType = enter_type;
			curActionData = _action;
			res_pet_vo = DataBase.GetData<ResVO>(curActionData.petMotion.id);

			actionItems = action_item;

			initUplevelBtn ();

			initOneAction(_action,enterType);
			nameTex.text = ConvertDataMgr.GetTextByID(res_pet_vo.name.ToString(),String.Empty);
			titleTex.text = ConvertDataMgr.GetTextByID(res_pet_vo.name.ToString(),String.Empty) + ConvertDataMgr.GetTextByID("743",String.Empty);
			
			UIHelper.DestroyAllChildren(tagIconParentTrans);
			
			// The gain line is hidden at or above maxLevel and for the stage-detail and
			// not-equipped modes, since no upgrade is offered there.
			if(_action.curLevel >= _action.petMotion.maxLevel || enterType == Enum_enterActionDetial.FromStageDetial || enterType == Enum_enterActionDetial.FromNotEquiped)
			{
				UIHelper.SetActive(false,addScoreTex.gameObject);
			}
			else
			{
				UIHelper.SetActive(true,addScoreTex.gameObject);
				// If there are too few chips for the next level, the gain text is left empty;
				// otherwise it shows the score delta with a plus sign.
				if(_action.chipCount < ConvertDataMgr.GetPointUp(_action.curLevel,_action.petMotion))
				{
					addScoreTex.text = string.Empty;
				}
				else
				{
					addScoreTex.text = string.Format("+{0}",ConvertDataMgr.GetPetTagDeltaScore(_action.starNum,_action.petMotion,_action.curLevel,false));
				}
			}
			
			// The base score depends only on the star count and the current level.
			scoreTex.text = ConvertDataMgr.GetPetTagScore(_action.starNum,_action.curLevel).ToString();;
		}

		/// <summary>
		/// 初始化动作详情 -- 小屋
		/// </summary>
		/// <param name="_action">_action.</param>
		public void initDetialPanel(ActionItemData _action,GameObject action_item,Enum_enterActionDetial enter_type = Enum_enterActionDetial.FromAction)
		{
			initUI ();
			enterType = enter_type;
			curActionData = _action;
			actionItems = action_item;

			// Both upgrade values are computed from the level before initUplevelBtn uses them to
			// fill and colour the button.
			point_up = ConvertDataMgr.GetPointUp(_action.curLevel,_action.petMotion);

			buy_gold = ConvertDataMgr.GetUpGold(curActionData.curLevel,curActionData.petMotion);

			res_pet_vo = DataBase.GetData<ResVO>(curActionData.petMotion.id);

			initUplevelBtn ();

			initOneAction(_action,enterType);

			nameTex.text = ConvertDataMgr.GetTextByID(res_pet_vo.name.ToString(),String.Empty);
			titleTex.text = ConvertDataMgr.GetTextByID(res_pet_vo.name.ToString(),String.Empty) + ConvertDataMgr.GetTextByID("743",String.Empty);

			UIHelper.DestroyAllChildren(tagIconParentTrans);

			if(_action.curLevel >= _action.petMotion.maxLevel || enterType == Enum_enterActionDetial.FromStageDetial || enterType == Enum_enterActionDetial.FromNotEquiped)
			{
				UIHelper.SetActive(false,addScoreTex.gameObject);
			}
			else
			{
				UIHelper.SetActive(true,addScoreTex.gameObject);
                // Here the gain line shows GetPetTagScore evaluated at curLevel + 1 with a plus
                // sign. For example, curLevel 3 shows the level-4 score.
                addScoreTex.text = string.Format("+{0}",ConvertDataMgr.GetPetTagScore(_action.starNum,_action.curLevel + 1));
			}

			scoreTex.text = ConvertDataMgr.GetPetTagScore(_action.starNum,_action.curLevel).ToString();
		}

		private HomeProxy homeProxy()
		{
			return facade.GetProxy(HomeCommand.NAME) as HomeProxy;
		}

		/// <summary>
		/// Clears the parent first so that only one preview item exists. The copy is then reset to
		/// zero rotation, filled with the item data in update mode, activated, and has its collider
		/// removed through DestroyCollider.
		/// </summary>
		private UI_ActionItem initOneAction(ActionItemData action,Enum_enterActionDetial enter_type)
		{
			UIHelper.DestroyAllChildren(actionParentTrans);
			
			UI_ActionItem _one_action = UGUItools.createCompByPrefab<UI_ActionItem>(actionItems,actionParentTrans.gameObject,true);
			_one_action.transform.localRotation = Quaternion.Euler(Vector3.zero);
			_one_action.InitDataForUpdate(action,enter_type);
			
			UIHelper.SetActive(true,_one_action.gameObject);
			_one_action.DestroyCollider();

			return _one_action;
		}

		private GameProxy getGameProxy()
		{
			return facade.GetProxy(GameCommand.NAME) as GameProxy;
		}

		private UI_ActionProxy actionProxy()
		{
			return facade.GetProxy(UI_ActionCommand.NAME) as UI_ActionProxy;
		}

		private void initUplevelBtn()
		{
			// Compose mode: the cost label and the enabled look are decided below, and canUpdate
			// stays true in the shop.
			if(enterType == Enum_enterActionDetial.FromAction || enterType == Enum_enterActionDetial.FromShop)
			{
				UIHelper.SetActive(true,composeBtn);
				UIHelper.SetActive(false,useBtn);

				Image composeImage = composeBtn.transform.GetComponent<Image>();
				Text composeText = composeImage.transform.FindChild("Text").GetComponent<Text>();
				Text costText = composeBtn.transform.FindChild("cost").GetComponent<Text>();
				bool canUpdate = true;

				if(enterType == Enum_enterActionDetial.FromShop)
				{
					// In the shop the button's text label is hidden and the background Image is
					// removed. The bg node is reused as the holder for the price-currency icon
					// prefab, which is looked up by the price id.
					UIHelper.SetActive(false,composeText.gameObject);
					Transform bgTrans = composeImage.transform.FindChild("bg");
					Destroy(bgTrans.GetComponent<Image>());
					costText.transform.localPosition = new Vector3(60,0,0);
					bgTrans.transform.localPosition = new Vector3(-45,0,0);
					cost[0] = (int)shopGoods.price.id;
					cost[1] = shopGoods.price.amount;
					ResVO res_cost = DataBase.GetData<ResVO>(cost[0].ToString());
					CommonDataMgr.createPrefab(bgTrans.gameObject,res_cost.bundle,res_cost.prefab1);
					costText.text = cost[1].ToString();
				}
				else
				{
					costText.text = UIHelper.Num2ShortString(buy_gold);
					canUpdate = curActionData.isCanUpdate;
				}
				
				// Disabled state: the image is greyed to 100,100,100 and both clicks and raycasts
				// are turned off. The cost text is white when chips fall short, and red when chips
				// meet point_up but isCanUpdate is still false.
				if(canUpdate == false)
				{
					composeImage.raycastTarget = false;
					composeText.raycastTarget = false;
					composeBtn.GetComponent<Button>().enabled = false;
					composeImage.color = new Color32(100,100,100,255);

					if(curActionData.chipCount < point_up)
					{
						composeText.color = new Color32(255,255,255,255);
						costText.color = new Color32(255,255,255,255);
					}
					else
					{
						costText.color = new Color32(255,0,0,255);
					}
				}
				else
				{
					composeImage.raycastTarget = true;
					composeImage.color = new Color32(255,255,255,255);
					composeText.color = new Color32(255,255,0,255);
					costText.color = new Color32(255,255,255,255);
					composeBtn.GetComponent<Button>().enabled = true;
				}
				
				// The canUpdate and cannotUpdate children are always set as opposites.
				UIHelper.SetActive(canUpdate,canUpdateGO);
				UIHelper.SetActive(!canUpdate,canNotUpdateGO);
			}
			else
			{
				UIHelper.SetActive(false,composeBtn);
				UIHelper.SetActive(true,useBtn);

				// Use mode: not-equipped leaves the button white and active-looking, while stage
				// detail greys it out and stops raycasts. Other entry modes leave the use button's
				// look unchanged.
				if(enterType == Enum_enterActionDetial.FromNotEquiped)
				{
					Image useImage = useBtn.GetComponent<Image>();
					useImage.color = Color.white;
					UIHelper.SetActive(true,canUpdateGO);
					UIHelper.SetActive(false,canNotUpdateGO);
				}
				else if(enterType == Enum_enterActionDetial.FromStageDetial)
				{
					Image useImage = useBtn.GetComponent<Image>();
					useImage.color = Color.gray;
					useImage.raycastTarget = false;

					UIHelper.SetActive(false,canUpdateGO);
					UIHelper.SetActive(true,canNotUpdateGO);
				}
			}
		}

		private void handleClick(GameObject go)
		{
			if(go == detialCloseBtn || go == maskBtn)
			{
				// Closing resets the panel's front position against the canvas, hides it and
				// announces HideActionDetial. The object is not destroyed, so the cached widgets
				// survive for the next open.
				UIHelper.ResetForFrontPos(transform,canvasTrans.transform);
				UIHelper.SetActive(false,gameObject);
				facade.DispatchEvent(new GameEvent(Event_Enum.HideActionDetial.ToString()));
			}
			else if(go == composeBtn)
			{
				if(enterType == Enum_enterActionDetial.FromShop)
				{
					// The shop path sends the goods id as an int together with the cached price id
					// and amount; the purchase itself is handled by whoever listens for
					// ShopClickBuyBtn.
					facade.DispatchEvent(new GameEvent(Event_Enum.ShopClickBuyBtn.ToString(),
					                                   Convert.ToInt32(shopGoods.id),cost[0],cost[1]));
				}
				else
				{
					checkCanUpdateLevel();
				}
				
			}
		}

		/// <summary>
		/// Checks are run in order and the first failure stops the method: too few chips and max
		/// level return silently, and not enough gold shows an alert. Only when all three pass is
		/// the request sent, with the id converted to uint, for example "1203" becomes 1203.
		/// </summary>
		private void checkCanUpdateLevel()
		{
			if(curActionData.chipCount < point_up)
			{
				return;
			}
			if(curActionData.curLevel >= curActionData.petMotion.maxLevel)
			{
				return;
			}
			if(buy_gold > getGameProxy().me.playervo.gold)
			{
				MessageBox.SendAlertMsg("金币不足！");
				return;
			}

			C2S_MOTION_UPGRADE_rqst.MotionUpgradeReqData reqData = new C2S_MOTION_UPGRADE_rqst.MotionUpgradeReqData();
			reqData.motion_id = (uint)Convert.ToInt32(curActionData.petMotion.id);
			C2S_MOTION_UPGRADE_rqst rqst = new C2S_MOTION_UPGRADE_rqst();
			rqst.execute(reqData);
		}

		/// <summary>
		/// args[0] is the updated proto.Motion. The item is updated only when the static response
		/// object is set. Its level data is reloaded by the new id, chips and level are copied
		/// over, and the item is rebroadcast as ActionUplevel. It always returns true.
		/// </summary>
		private bool Motion_Upgrade_Rsp(params object[] args)
		{
			proto.Motion inMotion = (proto.Motion)args[0];
			if(melbeVo.Net.S2C_MOTION_UPGRADE_rspn.rsp != null)
			{
				curActionData.petMotion = DataBase.GetData<PetMotionVO>(inMotion.id.ToString());
				curActionData.chipCount = inMotion.amount;
				curActionData.curLevel = inMotion.lev;
				facade.DispatchEvent(new GameEvent(Event_Enum.ActionUplevel.ToString(),curActionData));
			}
			return true;
		}

		protected override void GameStart ()
		{

		}

		protected override void GameUpdate ()
		{
		}

		protected override void GameOnDestroy()
		{
			facade.RemoveEvent(Event_Enum.Motion_Upgrade_Rsp.ToString(),Motion_Upgrade_Rsp);
		}
	}
}
