/*
 * PotionItemData holds one configured potion and its owned count. The proxy builds the list once
 * in OnCreate from the TrainFeedVO table. Server responses then fill in counts, and every update
 * is re-dispatched as Potion_InitUIData for the view. UsePotion sends a use request for one
 * potion. IsNeedUpdatePet refreshes the red dot after potions were used.
 */
using System;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
	/// <summary>
	/// 一种训练药水: 配置, 道具 id, 拥有数量, 在列表中的位置
	/// </summary>
	public class PotionItemData : IData
	{
		public TrainFeedVO vo;
		public ResVO resVO;
		public uint id;
		public int amount;
		public int index;
	}

	/// <summary>
	/// 训练药水: 按配置列出药水, 服务器给出数量, 对正在训练的宠物使用
	/// </summary>
	public class UI_TrainingPotionProxy : ProxyBasic
	{
		public List<PotionItemData> potionList = new List<PotionItemData>();

		//打开界面后用过药水
		private bool isUsed;

		public UI_TrainingPotionProxy(string NAME) : base(NAME)
		{
		}

		public override void OnCreate()
		{
			foreach (TrainFeedVO vo in DataBase.GetDataDictionary<TrainFeedVO>().Values)
			{
				PotionItemData data = new PotionItemData();
				data.vo = vo;
				// The potion's item id comes from resId1 and is what server Item ids are matched
				// against.
				data.id = (uint)vo.resId1;
				data.resVO = DataBase.GetData<ResVO>(vo.resId1.ToString());
				// index equals the entry's position in potionList, in table enumeration order.
				data.index = potionList.Count;
				potionList.Add(data);
			}
			facade.AddEvent(Event_Enum.Potion_QueryRsp.ToString(), Potion_QueryRsp);
			facade.AddEvent(Event_Enum.Potion_UsePotionRsp.ToString(), Potion_UsePotionRsp);
		}

		public override void OnDispose()
		{
			facade.RemoveEvent(Event_Enum.Potion_QueryRsp.ToString(), Potion_QueryRsp);
			facade.RemoveEvent(Event_Enum.Potion_UsePotionRsp.ToString(), Potion_UsePotionRsp);
		}

		private bool Potion_QueryRsp(params object[] args)
		{
			List<Item> items = args[0] as List<Item>;
			foreach (PotionItemData data in potionList)
			{
				// Potions missing from the response, or every potion when the list is null, get an
				// amount of 0.
				Item item = items == null ? null : items.Find(x => x.id == data.id);
				data.amount = item == null ? 0 : item.amount;
			}
			// A full query uses focus index 0 and false for the "after use" flag.
			facade.DispatchEvent(new GameEvent(Event_Enum.Potion_InitUIData.ToString(), potionList, 0, false));
			return true;
		}

		private bool Potion_UsePotionRsp(params object[] args)
		{
			Item item = args[0] as Item;
			// A response for an item not in the list, or a null item, changes nothing and
			// dispatches nothing.
			PotionItemData data = item == null ? null : potionList.Find(x => x.id == item.id);
			if (data == null)
			{
				return true;
			}
			data.amount = item.amount;
			isUsed = true;
			// Sends the used potion's index with true, so the view can highlight that row.
			facade.DispatchEvent(new GameEvent(Event_Enum.Potion_InitUIData.ToString(), potionList, data.index, true));
			return true;
		}

		/// <summary>
		/// 对正在训练的宠物使用一瓶药水
		/// </summary>
		public void UsePotion(PotionItemData data)
		{
			// With none left, a message built from text 134 and the potion's name is shown and no
			// request is sent.
			if (data.amount <= 0)
			{
				MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("134", ConvertDataMgr.GetTextByID(data.resVO.name.ToString())));
				return;
			}
			// Uses the pet selected for training if set, otherwise the player's current pet.
			uint petID = UI_TrainProxy.idOfPetSelected != 0 ? UI_TrainProxy.idOfPetSelected : GameProxy.m_PlayerInfo.GetCurPet().id;
			new C2S_USE_TRAIN_FEED_REQ_rqst().execute(new C2S_USE_TRAIN_FEED_REQ_rqst.UsePotionData()
			{
				petID = petID,
				potionID = data.id,
				potionNum = 1
			});
		}

		/// <summary>
		/// 关闭界面时: 用过药水则按剩余数量刷新"有训练药水"红点
		/// </summary>
		public void IsNeedUpdatePet()
		{
			if (!isUsed)
			{
				return;
			}
			// Clearing the flag means the red dot is recomputed once per set of uses, not on every
			// close.
			isUsed = false;
			// has_train_feed is true if any potion still has a count above zero.
			GameProxy.m_PlayerInfo.SetRedDot(new RedDot() { has_train_feed = potionList.Exists(x => x.amount > 0) });
		}
	}
}
