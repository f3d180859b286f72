/*
 * Links the potion view to its proxy. Show sends a quantity query. The proxy answers by
 * dispatching Potion_InitUIData, which this mediator forwards to the view. Potion clicks are
 * handed to the proxy's UsePotion.
 */
using System;
using System.Collections.Generic;

namespace melbeVo
{
	public class UI_TrainingPotionMediator : MediatorBasic
	{
		private UI_TrainingPotion _view;

		public UI_TrainingPotionMediator(ViewBasic view, string NAME)
			: base(view, NAME)
		{
			// Null if the view is not a UI_TrainingPotion, in which case Potion_InitUIData would
			// fail.
			_view = view as UI_TrainingPotion;
		}

		protected override void OnCreate()
		{
			facade.AddEvent(Event_Enum.Potion_InitUIData.ToString(), Potion_InitUIData);
			facade.AddEvent(Event_Enum.Potion_ClickPotion.ToString(), Potion_ClickPotion);
		}

		protected override void OnDispose()
		{
			facade.RemoveEvent(Event_Enum.Potion_InitUIData.ToString(), Potion_InitUIData);
			facade.RemoveEvent(Event_Enum.Potion_ClickPotion.ToString(), Potion_ClickPotion);
		}

		/// <summary>
		/// 每次打开都重新查询药水数量
		/// </summary>
		public override void Show()
		{
			new C2S_QUERY_TRAIN_FEED_REQ_rqst().execute();
		}

		private bool Potion_InitUIData(params object[] args)
		{
			// Arguments are (list, index of the potion to focus, whether the data came from using
			// a potion), matching what the proxy dispatches.
			_view.InitProtoData((List<PotionItemData>)args[0], Convert.ToInt32(args[1]), Convert.ToBoolean(args[2]));
			return true;
		}

		private bool Potion_ClickPotion(params object[] args)
		{
			potionProxy().UsePotion((PotionItemData)args[0]);
			return true;
		}

		private UI_TrainingPotionProxy potionProxy()
		{
			return (UI_TrainingPotionProxy)facade.GetProxy(UI_TrainingPotionCommand.NAME);
		}
	}
}
