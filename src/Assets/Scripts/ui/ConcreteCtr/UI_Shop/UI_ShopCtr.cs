/*
 * Runs the shop screen. It loads the shop prefabs from the UI bundle, and once the main panel
 * exists it sends a shop query. From then on it reacts to events that come through the facade:
 * query and buy responses, buy clicks, pet swipes, cloth clicks and back navigation. A buy click
 * records buyTypeEnum, curBuyData and curBoxResID, which the later buy response reads, so the
 * click must come before its response. The try-on pet preview works in a loop: a swipe moves
 * curIndex and destroys dogGO, the per-frame waitForDog builds the next pet, and CreatePetOver
 * stores it and starts the random idle actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using proto;
using UnityEngine;

namespace melbeVo
{
	public class UI_ShopCtr : ViewBasic
	{
		/// <summary>
		/// Main shop panel, created in the prefab-load callback of loadUIItem; most handlers
		/// dereference it directly, so they rely on that load having finished.
		/// </summary>
		private UI_Shop ui_shop;
		private UI_ShopBoxDetial ui_shopBoxDetial;
		private UI_MyActionDetial ui_actionDetial;
		private UI_ShopReward ui_shopReward;

		/// <summary>
		/// Parent canvas for the action detail and reward panels, filled lazily from
		/// UGUItools.RootCanvasGo_DOWN wherever it is still null.
		/// </summary>
		private GameObject m_frontCanvas;

		/// <summary>
		/// Handed to ui_shop.InitShopData on each query response; InitEnterShop overwrites it.
		/// </summary>
		private Enum_ShopType shopType = Enum_ShopType.ClothShop;
		/// <summary>
		/// Reset on every buy click from the optional fourth argument, or Null if it is absent;
		/// Shop_Buy_rsp branches on it.
		/// </summary>
		private Enum_BuyType buyTypeEnum = Enum_BuyType.Null;

		/// <summary>
		/// Set true just before InitShopData starts and false right after, so the coroutine
		/// receives true on every query response.
		/// </summary>
		private bool isFirstGetRsp = true;
		/// <summary>
		/// When true, the next WaitForPlayAction pass plays an idle action at once instead of
		/// waiting first.
		/// </summary>
		private bool is_first_create_dog = true;

		//记录上次buy_type装备到狗狗身上
		private List<uint> clothIDS = new List<uint>();
		/// <summary>
		/// While true, the next equipedDog seeds clothIDS from the proxy's equipped clothes;
		/// CreatePetOver sets it back to true for each new pet.
		/// </summary>
		private bool isFirstEquipDog = true;

		//记录上次buyData的值 用于花券购买扭蛋
		private BuyData curBuyData;
		/// <summary>
		/// resId of the last clicked goods; the box reward panel gets it converted to int, so it
		/// must be numeric.
		/// </summary>
		private string curBoxResID;
		/// <summary>
		/// Bumped for each box reward so every delayed-init timer gets its own key.
		/// </summary>
		private int init_reward_index = 0;

		/// <summary>
		/// Direction of the last swipe; true steps curIndex backward, false forward.
		/// </summary>
		private bool isLeft;
		/// <summary>
		/// Set after a swipe destroys the preview pet and cleared by waitForDog once it has
		/// requested the next one.
		/// </summary>
		private bool isCanCreateDog;
		private ClothMgr clothMgr;
		/// <summary>
		/// Index into shopProxy().petList of the pet being previewed; Shop_Query_rsp syncs it from
		/// the proxy, and SwapeReadyDog writes it back.
		/// </summary>
		private int curIndex;
		private GameObject dogGO;
		/// <summary>
		/// GameConfig.CANVAS, parent of the main shop panel and the box detail panel.
		/// </summary>
		private GameObject canvasGO;

		public UI_ShopCtr()
		{
		}

		protected override void GameAwake()
		{
		}

		/// <summary>
		/// Every handler registered here is removed again in GameOnDestroy; the prefab loading
		/// starts only after registration.
		/// </summary>
		protected override void GameStart()
		{
			facade.AddEvent(Event_Enum.ClickShopBoxItem.ToString(), ClickShopItem);

			facade.AddEvent(Event_Enum.ClickShopRaiseItem.ToString(), ClickShopRaiseItem);

			facade.AddEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);

			facade.AddEvent(Event_Enum.SwapeReadyDog.ToString(), SwapeReadyDog);
			facade.AddEvent(Event_Enum.Shop_Query_rsp.ToString(), Shop_Query_rsp);
			facade.AddEvent(Event_Enum.Shop_Buy_rsp.ToString(), Shop_Buy_rsp);

			facade.AddEvent(Event_Enum.ShopClickBuyBtn.ToString(), ShopClickBuyBtn);

			facade.AddEvent(Event_Enum.ShowShopCardDetial.ToString(), ShowShopCardDetial);

			facade.AddEvent(Event_Enum.ClickClothItem.ToString(), ClickClothItem);

			facade.AddEvent(Event_Enum.ShopRewardBack.ToString(), ShopRewardBack);
			facade.AddEvent(Event_Enum.ShopBoxDetialBack.ToString(), ShopBoxDetialBack);

			facade.AddEvent(Event_Enum.ShopBackHome.ToString(), ShopBackHome);

			facade.AddEvent(Event_Enum.Shop_ShowPropDetial.ToString(), ShowPropDetial);

			facade.AddEvent(Event_Enum.Egg_HideEgg.ToString(), HideEgg);

			facade.AddEvent(Event_Enum.Shop_UpdateClothPiece.ToString(), UpdateClothPiece);
			facade.AddEvent(Event_Enum.Shop_UpdateClothPet.ToString(), Shop_UpdateClothPet);

			loadUIItem();

			if (m_frontCanvas == null)
				m_frontCanvas = UGUItools.RootCanvasGo_DOWN;

		}

		/// <summary>
		/// Unregisters the same handlers as GameStart, drops the prefab references and destroys
		/// whichever panels were created.
		/// </summary>
		protected override void GameOnDestroy()
		{
			facade.RemoveEvent(Event_Enum.Shop_ShowPropDetial.ToString(), ShowPropDetial);
			facade.RemoveEvent(Event_Enum.ClickShopBoxItem.ToString(), ClickShopItem);
			facade.RemoveEvent(Event_Enum.ClickShopRaiseItem.ToString(), ClickShopRaiseItem);
			facade.RemoveEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
			facade.RemoveEvent(Event_Enum.SwapeReadyDog.ToString(), SwapeReadyDog);
			facade.RemoveEvent(Event_Enum.Shop_Query_rsp.ToString(), Shop_Query_rsp);
			facade.RemoveEvent(Event_Enum.Shop_Buy_rsp.ToString(), Shop_Buy_rsp);

			facade.RemoveEvent(Event_Enum.ShopClickBuyBtn.ToString(), ShopClickBuyBtn);
			facade.RemoveEvent(Event_Enum.ShowShopCardDetial.ToString(), ShowShopCardDetial);

			facade.RemoveEvent(Event_Enum.ClickClothItem.ToString(), ClickClothItem);

			facade.RemoveEvent(Event_Enum.ShopRewardBack.ToString(), ShopRewardBack);
			facade.RemoveEvent(Event_Enum.ShopBoxDetialBack.ToString(), ShopBoxDetialBack);

			facade.RemoveEvent(Event_Enum.ShopBackHome.ToString(), ShopBackHome);

			facade.RemoveEvent(Event_Enum.Egg_HideEgg.ToString(), HideEgg);

			facade.RemoveEvent(Event_Enum.Shop_UpdateClothPiece.ToString(), UpdateClothPiece);
			facade.RemoveEvent(Event_Enum.Shop_UpdateClothPet.ToString(), Shop_UpdateClothPet);
			
			shopGO = null;
			shopBoxDetialGO = null;
			actionDetialGO = null;
			actionItemGO = null;
			shopRewardGO = null;
			
			if (ui_shop != null)
				UnityEngine.GameObject.Destroy(ui_shop.gameObject);
			if (ui_shopBoxDetial != null)
				UnityEngine.GameObject.Destroy(ui_shopBoxDetial.gameObject);
			if (ui_actionDetial != null)
				UnityEngine.GameObject.Destroy(ui_actionDetial.gameObject);
			if (ui_shopReward != null)
				UnityEngine.GameObject.Destroy(ui_shopReward.gameObject);
		}

		private bool Shop_UpdateClothPet(object[] args)
		{
			// args[0] is the updated Pet, forwarded to the proxy unchanged.
			Pet new_pet = (Pet)args [0];
			shopProxy().UpdateClothPet(new_pet);
			return true;
		}

		private bool UpdateClothPiece(object[] args)
		{
			// args[0] is the new cloth-chip count; it is stored in the proxy and then the egg view
			// is redrawn with it.
			int new_piece = (int)args [0];
			shopProxy().clothChips = new_piece;
			ui_shop.InitEgg(new_piece, false);
			return true;
		}

		public void ShowOrHideShop(bool is_show)
		{
			UIHelper.SetActive(is_show, ui_shop.gameObject);
		}

		private bool HideEgg(object[] args)
		{
			// Only the cloth egg is handled. The shop is shown again and the idle-action loop
			// restarts by name, so at most one loop runs, with its first action playing
			// immediately.
			Enum_EggType eggType = (Enum_EggType)(int)args [0];
			if (eggType == Enum_EggType.ClothEgg)
			{
				UIHelper.SetActive(true, ui_shop.gameObject);
				ui_shop.RollEgg();
				//打开宠物面板要动画
				StopCoroutine("WaitForPlayAction");
				is_first_create_dog = true;
				StartCoroutine("WaitForPlayAction");
			}
			return true;
		}

		/// <summary>
		///获取道具和碎片详情（有配置表数据）
		/// </summary>
		/// <returns><c>true</c>, if prop detial was shown, <c>false</c> otherwise.</returns>
		/// <param name="args">Arguments.</param>
		private bool ShowPropDetial(object[] args)
		{
			// args[0] is the shop id and args[1] the prop type as an int; the ResVO is looked up
			// through the ShopVO's resId.
			PropItemDataUI propDataUI = new PropItemDataUI();
			propDataUI.shopVO = DataBase.GetData<ShopVO>(args [0].ToString());
			propDataUI.propType = (Enum_propType)(int)args [1];
			propDataUI.resVO = DataBase.GetData<ResVO>(propDataUI.shopVO.resId);

			// Cloth props are only registered with CommonDataMgr; every other type opens the
			// detail panel directly.
			if (propDataUI.propType == Enum_propType.Cloth)
			{
				CommonDataMgr.RegisterPropPanel(propDataUI);
			}
			else
				CommonDataMgr.OpenPropDetialPanel(propDataUI);
			return true;
		}

		private bool ShopBackHome(object[] args)
		{
			// Ignored while the shop panel is hidden; otherwise it asks the home UI to show again
			// and hides this controller.
			if (!ui_shop.gameObject.activeSelf)
				return true;

			facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),
				UI_HomeNodeAni.NodeAniShowType.All, true));
			UIHelper.SetActive(false, gameObject);
			return true;
		}

		public void InitEnterShop(IData idata)
		{
			// idata must be an EnterShopData; its entry type becomes the shop type used by the
			// next query response, and the home UI is hidden.
			EnterShopData shopdata = idata as EnterShopData;
			shopType = shopdata.enter_type;
			shopProxy().m_enterShopData = shopdata;

			facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),
				UI_HomeNodeAni.NodeAniShowType.All, false));
		}

		private bool ShopBoxDetialBack(object[] args)
		{
			// The box detail panel is destroyed rather than hidden, so ClickShopItem creates a
			// fresh one next time.
			if (ui_shopBoxDetial != null)
				UnityEngine.GameObject.Destroy(ui_shopBoxDetial.gameObject);
			return true;
		}

		private bool ShopRewardBack(object[] args)
		{
			// Closing the reward panel re-shows the box detail panel that was open under it.
			if (ui_shopReward != null)
				UnityEngine.GameObject.Destroy(ui_shopReward.gameObject);

			if (ui_shopBoxDetial != null)
				UIHelper.SetActive(true, ui_shopBoxDetial.gameObject);
			return true;
		}

		private bool ClickClothItem(object[] args)
		{
			// args[1] is the clicked ClothVO; try-on is applied only while a preview pet exists.
			ClothVO cloth = (ClothVO)args [1];
			if (dogGO != null)
			{
				equipedDog(true, cloth);
			}
			return true;
		}

		private bool ShowShopCardDetial(object[] args)
		{
			ShopMotionGoods MyAction = (ShopMotionGoods)args [0];
			if (m_frontCanvas == null)
				m_frontCanvas = UGUItools.RootCanvasGo_DOWN;

			// The action detail panel is created once from its prefab and then reused,
			// re-initialised and moved to the front each time.
			if (ui_actionDetial == null)
				ui_actionDetial = UGUItools.createCompByPrefab<UI_MyActionDetial>(actionDetialGO, m_frontCanvas, true, false);
			UIHelper.SetActive(true, ui_actionDetial.gameObject);
			ui_actionDetial.initShopActionDetial(MyAction, actionItemGO, Enum_enterActionDetial.FromShop);
			//设置位置
			UIHelper.ResetForFrontPos(ui_actionDetial.transform, m_frontCanvas.transform);
			return true;
		}

		private List<BoxRewardData> GetBoxDropDatas(List<Res> res_list, out List<dropData> box_other_rewards)
		{
			// ConvertDataMgr fills the out list; the reward list is built from the server
			// resources and the player's data.
			box_other_rewards = new List<dropData>();
			List<BoxRewardData> box_reward_list = ConvertDataMgr.GetBoxRewardDatas(res_list, gameProxy().me.playervo, out box_other_rewards);

			return box_reward_list;
		}

		private bool ShopClickBuyBtn(object[] args)
		{
			if (!ui_shop.gameObject.activeInHierarchy)
				return true;

			// Arguments: shop id, buy type, price, an optional Enum_BuyType as int, and an
			// optional fifth entry. For example, {id, type, price, (int)Food} sends a buy request
			// and then refreshes the raise item for that resId.
			int id = (int)args [0];
			int type = (int)args [1];
			int price = (int)args [2];

			if (args.Length > 3)
				buyTypeEnum = (Enum_BuyType)(int)args [3];
			else
				buyTypeEnum = Enum_BuyType.Null;

			curBoxResID = DataBase.GetData<ShopVO>(id.ToString()).resId;

			bool isTriggerBuy = true;
			// Any fifth argument suppresses the buy request, but curBuyData and curBoxResID are
			// still recorded.
			if (args.Length > 4)
			{
				//目前只有扭蛋界面会传这个参数  这个参数标识来自扭蛋界面 且不用触发购买
				isTriggerBuy = false;
			}

			// The request uses price index 0, count 1 and buy_from Null; the buy category is kept
			// only in buyTypeEnum.
			BuyData data = new BuyData(id, type, price, 0, 1, Enum_BuyType.Null);
			curBuyData = data;

			//花券购买扭蛋
			if (isTriggerBuy)
				CommonDataMgr.Buy(data);

			//食物id后端返回的值有问题
			if (buyTypeEnum == Enum_BuyType.Food)
			{
				ui_shop.UpdateRaiseItemState(curBoxResID);
			}
			return true;
		} 

		private bool Shop_Query_rsp(object[] args)
		{
			isFirstGetRsp = true;

			SHOP_QUERY_RSP ret = (SHOP_QUERY_RSP)args [0];

			// The proxy is initialised first, because curIndex and the panel's InitShopData both
			// read from it.
			shopProxy().InitShopData(ret);
			curIndex = shopProxy().curPetIndex;
			
			// Brings the shop panel to the top of its canvas before the data coroutine runs.
			ui_shop.transform.SetAsLastSibling();
			StartCoroutine(ui_shop.InitShopData(shopType, isFirstGetRsp));
			isFirstGetRsp = false;
			return true;
		}

		/// <summary>
		/// 购买响应
		/// </summary>
		/// <returns>The buy rsp.</returns>
		/// <param name="args">Arguments.</param>
		private bool Shop_Buy_rsp(object[] args)
		{
			// Responses that arrive while the shop panel is hidden are ignored; the branch below
			// depends on the category recorded at the last buy click.
			if (!ui_shop.gameObject.activeSelf)
				return true;

            SHOP_BUY_RSP ret = (SHOP_BUY_RSP)args [0];
			List<Res> res_list = ret.res_list;

			//扭蛋回包有变化 立即请求成功回包
			shopProxy().m_lastShopType = Enum_ShopType.None;
			if (buyTypeEnum == Enum_BuyType.Box)
			{
				List<dropData> box_other_list = new List<dropData>();
				List<BoxRewardData> box_reward_list = GetBoxDropDatas(res_list, out box_other_list);

				if (m_frontCanvas == null)
					m_frontCanvas = UGUItools.RootCanvasGo_DOWN;

				if (ui_shopReward == null)
					ui_shopReward = UGUItools.createCompByPrefab<UI_ShopReward>(shopRewardGO, m_frontCanvas.gameObject, true, true);
				UIHelper.SetActive(true, ui_shopReward.gameObject);
				// Each reward init is keyed "init_reward_index" plus a counter, e.g.
				// "init_reward_index3", so consecutive purchases register separate timers; the
				// callback re-checks the panel because it may be destroyed within the delay.
				init_reward_index++;

                //0.2s可防止界面还未初始化成功
				TimerMgr.Register("init_reward_index" + init_reward_index, 0.2f, () =>
				{
					if (ui_shopReward != null)
						ui_shopReward.InitData(box_other_list, box_reward_list, Convert.ToInt32(curBoxResID));
				});
            }
			else if (buyTypeEnum == Enum_BuyType.Cloth)
			{
				DebugTool.LogGreen("购买服装成功！");
				// Stores the server's equip list, redraws the clothes for the current pet, then
				// sends an equip request that puts the bought item (the resId of curBuyData's
				// goods) onto petList[curIndex].
				List<Equip> equip_list = ret.equip_list;
				SoltemexDebug.LogMsg(ret.equip_list);
				shopProxy().petEquipList = equip_list;
				ui_shop.updateClothUI((int)shopProxy().petList[curIndex].id);

				MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("133"), null);        //显示购买成功的提示！

				C2S_EQUIP_PET_REQ cs = new C2S_EQUIP_PET_REQ();
				C2S_EQUIP_PET_REQ.EquipPetReqData data = new C2S_EQUIP_PET_REQ.EquipPetReqData();
				data.pet_id = shopProxy().petList[curIndex].id;
				data.equip_id = (uint)Convert.ToInt32(DataBase.GetData<ShopVO>(curBuyData.goods_id.ToString()).resId);
				data.take_off = false;

				cs.execute(data);
			}
			else if (buyTypeEnum == Enum_BuyType.HomeTitle)
			{
				// Reloads home themes from the response, then sends a theme-set request with the
				// bought goods' resId as the theme id.
				shopProxy().initHomeShopData(ret.theme_list);
				ui_shop.InitHomeShop();
				MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("133"), null);
				uint _title_id = (uint)Convert.ToInt32(DataBase.GetData<ShopVO>(curBuyData.goods_id.ToString())
					.resId);
				DebugTool.LogGreen("_title_id : " + _title_id);
				C2S_SCENE_THEME_SET_REQ cs = new C2S_SCENE_THEME_SET_REQ();
				C2S_SCENE_THEME_SET_REQ.SceneThemeSetReqData data =
					new C2S_SCENE_THEME_SET_REQ.SceneThemeSetReqData();
				data.id = _title_id;
				cs.execute(data);
			}
			else if (buyTypeEnum == Enum_BuyType.ClothEgg)
			{
				// Redraws the egg with the chip count already held by the proxy.
				ui_shop.InitEgg(shopProxy().clothChips, false);
			}
			else if (ui_shop.gameObject.activeSelf)
				MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("133"), null);
			return true;
		}

		private void updateCard(ShopMotionGoods _goods)
		{
			if (_goods != null)
			{
			}
		}

		private bool SwapeReadyDog(object[] args)
		{
			// args[0] is the direction; with zero pets nothing changes, and the index moves only
			// while the BattleReadyPet command exists and a preview pet is present.
			bool isleft = Convert.ToBoolean(args [0]);
			isLeft = isleft;
			bool isCanSwape = true;
			if (shopProxy().totalCount == 0)
				return true;
			if (facade.HasCmd(CMD_Enum.BattleReadyPet.ToString()) && dogGO != null)
			{
				CheckIsCanSwape();
				
				// Writes the new index and that pet's id back to the proxy before the old preview
				// is destroyed.
				shopProxy().curPetIndex = curIndex;
				shopProxy().curPetType = (int)shopProxy().petList[curIndex].id;

                if (isCanSwape)
				{
					if (dogGO != null)
						GameObject.Destroy(dogGO);
					isCanCreateDog = true;
				}
			}
			return true;
		}

		/// <summary>
		/// 检查下一个宠物是否能试穿服装
		/// </summary>
		private void CheckIsCanSwape()
		{
			//从左往右滑动
			if (!isLeft)
			{
				if (curIndex < shopProxy().totalCount - 1)
					curIndex++;
				else
				{
					curIndex = 0;
				}
			}
			else
			{
				if (curIndex > 0)
				{
					curIndex--;
				}
				else
				{
					curIndex = shopProxy().totalCount - 1;
				}
			}
		}

		/// <summary>
		/// Started every frame from GameUpdate and does nothing unless a swipe set isCanCreateDog;
		/// it waits for the end of the frame, then asks the panel to build petList[curIndex].
		/// </summary>
		private IEnumerator waitForDog()
		{
			if (isCanCreateDog)
			{
				if (facade.HasCmd(CMD_Enum.BattleReadyPet.ToString()) || dogGO == null)
				{
					yield return new WaitForEndOfFrame();
					int pet_id = (int)shopProxy().petList[curIndex].id;
					
					ui_shop.createDog(pet_id.ToString());
					isCanCreateDog = false;
				}
			}
		}

		/// <summary>
		/// 创建宠物完毕后回调
		/// </summary>
		/// <returns>The pet over.</returns>
		/// <param name="args">Arguments.</param>
		private bool CreatePetOver(object[] args)
		{
			// A new pet resets the try-on list, so the next cloth click reseeds it from the pet's
			// equipped clothes.
			if (!ui_shop.gameObject.activeSelf)
				return true;
			//左右滑动自己装备  清除上次装备的数据
			clothIDS = new List<uint>();
			isFirstEquipDog = true;

			// args[0] is the pet GameObject and args[1] the command; only BattleReadyPet pets
			// become the preview.
			if (args == null || args.Length < 2)
			{
				return true;
			}
			string _cmd = args [1].ToString();
			if (_cmd == CMD_Enum.BattleReadyPet.ToString())
			{
				dogGO = (GameObject)args [0];

				is_first_create_dog = true;
				StopCoroutine("WaitForPlayAction");
				StartCoroutine("WaitForPlayAction");
			}
			return true;
		}

		/// <summary>
		/// Loops while the preview pet is active. After the first pass, the int Random.Range(3, 5)
		/// returns 3 or 4, so each wait is 5 or 6 seconds. Action ids fall in 101 to 111 because
		/// the int upper bound is exclusive; the pet is checked again because it may be destroyed
		/// during the wait.
		/// </summary>
		private IEnumerator WaitForPlayAction()
		{
			while (dogGO != null && dogGO.activeInHierarchy)
			{
				if (is_first_create_dog)
				{
					is_first_create_dog = false;
				}
				else
				{
					int random_time = UnityEngine.Random.Range(3, 5);
					yield return new WaitForSeconds(random_time + 2);
				}
				
				int action_id = UnityEngine.Random.Range(101, 112);

				if (dogGO != null && dogGO.activeInHierarchy)
				{
					facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(),
						new DogBattleData(action_id, CMD_Enum.BattleReadyPet.ToString()), false,true));

				}
			}
		}
	
		/// <summary>
		/// 装备宠物
		/// </summary>
		/// <param name="is_from_cloth">是否是直接读写服装</param> 
		/// <param name="cloth_vo">服装</param> 
		private void equipedDog(bool is_from_cloth = false, ClothVO cloth_vo = null)
		{
			// The first call after a new pet seeds clothIDS from the equipped clothes; later calls
			// only merge the clicked item, and every call sends the whole list.
			if(isFirstEquipDog)
			{
				clothIDS = shopProxy().getEquipedClothID(); 
				getCurClothID(cloth_vo);
				isFirstEquipDog = false;
			}
			else
			{
				getCurClothID(cloth_vo);
			}
			facade.DispatchEvent(new GameEvent(
	            Event_Enum.ChangeDancePetCloth.ToString(),
	            new object[] { CMD_Enum.BattleReadyPet, clothIDS.ToArray() }));
		} 

		/// <summary>
		/// Merges one item into clothIDS. A type 4 item replaces everything, and an item of a type
		/// already listed replaces that entry. Any other item is appended unless a type 4 item is
		/// present, in which case the list becomes just the new item. For example, [hat] plus shoes
		/// gives [hat, shoes], adding a type 4 item gives [that item], and adding a hat then gives
		/// [hat].
		/// </summary>
		private void getCurClothID(ClothVO cloth_vo)
		{
			if (clothIDS == null || clothIDS.Count == 0)
			{
				clothIDS.Add((uint)Convert.ToInt32(cloth_vo.id));
			}
			else if (cloth_vo.type == 4)
			{
				clothIDS.Clear();
				clothIDS.Add((uint)Convert.ToInt32(cloth_vo.id));
			}
			else
			{
				bool isChange = false;
				bool isNet = false;
				for (int i = 0; i < clothIDS.Count; i++)
				{
					var curVO = DataBase.GetData<ClothVO>(clothIDS[i].ToString());
					if (curVO.type == cloth_vo.type)
					{
						isChange = true;
						clothIDS[i] = (uint)Convert.ToInt32(cloth_vo.id);
					}

					if (curVO.type == 4)
						isNet = true;
				}

				if (isNet)
				{
					clothIDS.Clear();
					clothIDS.Add((uint)Convert.ToInt32(cloth_vo.id));
				}
				else if (!isChange)
				{
					clothIDS.Add((uint)Convert.ToInt32(cloth_vo.id));
				}
			}
		}

		private bool ClickShopRaiseItem(object[] args)
		{
			// args[0] is the ShopVO whose resId marks the selected raise item.
			ShopVO vo = (ShopVO)args [0];
			ui_shop.UpdateRaiseItemState(vo.resId);
			return true;
		}

		private bool ClickShopItem(object[] args)
		{
			// args[0] is the grade data; the box detail panel is created once under canvasGO and
			// filled with the proxy's current grade.
			GradeShopData gradeShopData = (GradeShopData)args [0];
			if (ui_shopBoxDetial == null)
				ui_shopBoxDetial = UGUItools.createCompByPrefab<UI_ShopBoxDetial>(shopBoxDetialGO, canvasGO, true, true);
			ui_shopBoxDetial.InitData(gradeShopData, shopProxy().grade);
			return true;
		}

		

		/// <summary>
		/// Starting waitForDog every frame lets a swipe's new pet be requested on the frame after
		/// the swipe.
		/// </summary>
		protected override void GameUpdate()
		{
			StartCoroutine(waitForDog());
		}

		/// <summary>
		/// Both proxies are looked up through the facade by command name on every call.
		/// </summary>
		GameProxy gameProxy()
		{
			return facade.GetProxy(GameCommand.NAME) as GameProxy;
		}

		UI_ShopProxy shopProxy()
		{
			return facade.GetProxy(UI_ShopCommand.NAME) as UI_ShopProxy;
		}

		#region 生命周期

		/// <summary>
		/// Activates this object and loads five prefabs asynchronously. Only the main shop callback
		/// instantiates anything, and it is what sends the shop query; the other callbacks just
		/// store templates that the lazy panel creation relies on.
		/// </summary>
		void loadUIItem()
		{
			UIHelper.SetActive(true, this.gameObject);
			canvasGO = GameConfig.CANVAS.gameObject;

			string bundle = Enum_Bundle.ui_bundle.ToString();
			base.StartCoroutine(UIHelper.LoadPrefab(bundle, "UI_Shop", (obj) =>
			{
				shopGO = obj;
				ui_shop = UGUItools.createCompByPrefab<UI_Shop>(shopGO, canvasGO, true, true);
				UIHelper.SetActive(true, ui_shop.gameObject);
				C2S_SHOP_QUERY_REQ cs = new C2S_SHOP_QUERY_REQ();
				cs.execute();
            }));

			string bundlecloth = Enum_Bundle.ui_bundle.ToString();
			base.StartCoroutine(UIHelper.LoadPrefab(bundlecloth, "UI_ShopBoxDetial", (obj) => { shopBoxDetialGO = obj; }));
			base.StartCoroutine(UIHelper.LoadPrefab(bundlecloth, "UI_MyActionDetial", (obj) => { actionDetialGO = obj; }));
			base.StartCoroutine(UIHelper.LoadPrefab(bundlecloth, "UI_ActionItem", (obj) => { actionItemGO = obj; }));
			base.StartCoroutine(UIHelper.LoadPrefab(bundlecloth, "UI_ShopReward", (obj) => { shopRewardGO = obj; }));
		}

		/// <summary>
		/// Prefab templates filled by loadUIItem callbacks and nulled in GameOnDestroy.
		/// </summary>
		GameObject shopGO;
		GameObject shopBoxDetialGO;
		GameObject actionDetialGO;
		GameObject actionItemGO;
		GameObject shopRewardGO;

		#endregion
	}

	/// <summary>
	/// Pairs a pet id with its drop list; the constructor replaces the default empty list with the
	/// one it is given.
	/// </summary>
	public class BoxRewardData
	{
		public int petID;
		public List<dropData> rewardDatas = new List<dropData>();

		public BoxRewardData(int pet_id, List<dropData> drop_datas)
		{
			petID = pet_id;
			rewardDatas = drop_datas;
		}
	}

	/// <summary>
	/// Purchase payload for CommonDataMgr.Buy; count defaults to 1 in both the field initialiser
	/// and the constructor.
	/// </summary>
	public class BuyData : IData
	{
		public int buy_type;
		public int price;
		public int goods_id;
		public int price_index;
		public int count=1;
		public Enum_BuyType buy_from;

		public BuyData()
		{
		}

		public BuyData(int _id,int _type , int _price ,int _index,int _count=1,Enum_BuyType _from=Enum_BuyType.Null)
		{
			goods_id = _id;
			buy_type = _type;
			price = _price;
			price_index = _index;
			count = _count;
			buy_from = _from;
		}
	}
}
