/*
 * Lets the player choose how many units of one item to discard and then sends a drop request.
 * Awake wires the close, OK, plus and minus buttons and subscribes to the guide's remove-other-UI
 * event. AfterShow resets the count to 1 and loads the item's name, description and icon from the
 * resource table, closing the panel if the item is unknown. Holding plus or minus runs a repeating
 * coroutine that changes the count within 1 and the owned amount. Hiding removes the command, and
 * destroying the view drops the event subscription.
 */
using melbeVo;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
	public class UI_ItemGiveUp : UI_AniView
	{
		public class ItemGiveUpInitData : IData
		{
			public uint item_id;
			public Int32 amount;
		}

		private Transform _closeBtn;
		private Text _name;
		private Transform _icon;
		private Text _des;
		private Transform _okBtn;
		private Transform _plusBtn;
		private Transform _minusBtn;
		private Text _giveUpNumTxt;

		private ItemGiveUpInitData _data;
		/// <summary>
		/// Chosen discard count; it starts at 1 and AfterShow sets it back to 1 each time the panel
		/// opens.
		/// </summary>
		private Int32 _giveUpNum = 1;

		protected override void DoGameAwake()
		{
			base.DoGameAwake();
			_closeBtn = _ui.FindChild("CloseBtn");
			PrefabInPrefab.GetChild(_closeBtn, (x) =>
			{
				UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
				{
					clickEvent = OnClickExit
				});
			});

			_des = _ui.FindChild("Des").GetComponent<Text>();
			_name = _ui.FindChild("Name").GetComponent<Text>();
			_icon = _ui.FindChild("Icon");
			_okBtn = _ui.FindChild("ButtonOK");

			// OK sends the item id and the chosen count, then hides without waiting for a reply.
			UGUIEventListener.Get(_okBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.QR_2).onClick += go =>
			{
				new C2S_DROP_CROP_FEED_REQ().execute(new C2S_DROP_CROP_FEED_REQ.DropCropFeedReqData()
				{
					id = _data.item_id,
					amt = _giveUpNum
				});
				TryHide();
			};

			_plusBtn = _ui.FindChild("Plus");
			PrefabInPrefab.GetChild(_plusBtn, (x) =>
			{
				// Press and hold: onDown starts the stepping coroutine by name and onUp stops it
				// by that same name, which is why the string overloads are used on both sides.
				UGUIEventListener.Get(x, Enum_SoundEffect_UI.anniu.ToString(), false, Enum_Key.QR_2).onDown += go =>
				{
					StartCoroutine("IE_AddOrMinus", true);
				};
				UGUIEventListener.Get(x, Enum_SoundEffect_UI.anniu.ToString(), false, Enum_Key.QR_2).onUp += go =>
				{
					StopCoroutine("IE_AddOrMinus");
				};
			});

			_minusBtn = _ui.FindChild("Minus");
			PrefabInPrefab.GetChild(_minusBtn, (x) =>
			{
				UGUIEventListener.Get(x, Enum_SoundEffect_UI.anniu.ToString(), false, Enum_Key.QR_2).onDown += go =>
				{
					StartCoroutine("IE_AddOrMinus", false);
				};
				UGUIEventListener.Get(x, Enum_SoundEffect_UI.anniu.ToString(), false, Enum_Key.QR_2).onUp += go =>
				{
					StopCoroutine("IE_AddOrMinus");
				};
			});

			_giveUpNumTxt = _ui.FindChild("Num").GetComponent<Text>();

			// Subscribed here and removed in GameOnDestroy; the handler only hides the panel.
			facade.AddEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
			TryShow();
		}

		public override void InitData(IData data)
		{
			base.InitData(data);

			_data = data as ItemGiveUpInitData;
			TryShow();
		}

		protected override void GameOnDestroy()
		{
			base.GameOnDestroy();
			facade.RemoveEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
		}

		protected override void AfterShow(int flag)
		{
			base.AfterShow(flag);
			_giveUpNum = 1;

			ResVO resvo = DataBase.GetData<ResVO>(_data.item_id.ToString());
			// An item id with no resource row closes the panel right away instead of showing empty
			// fields.
			if(resvo == null)
			{
				OnClickExit();
				return;
			}

			RefreshNum();
			_name.text = ConvertDataMgr.GetTextByID(resvo.name.ToString());
			_des.text = ConvertDataMgr.GetTextByID(resvo.tip.ToString());

			// The icon prefab is cloned under _icon when the load completes, after the texts are
			// already set.
			UGUItools.LoadAssetByAssetBundle<GameObject>(resvo.bundle, resvo.prefab1, (obj) =>
			{
				UIHelper.CloneGo(_icon, obj);
			});
		}

		protected override void AfterHide(int flag)
		{
			base.AfterHide(flag);
			facade.RemoveCmd(UI_ItemGiveUpCommand.NAME);
		}

		private IEnumerator IE_AddOrMinus(bool add)
		{
			while (true)
			{
				// The count stays between 1 and _data.amount. The first step happens at once and
				// then one every 0.2 s: with amount 5, holding plus from 1 reaches 5 after four
				// steps and then stays there. Steps at a bound play no sound.
				if (add && _giveUpNum < _data.amount)
				{
					++_giveUpNum;
					GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
					RefreshNum();
				}
				else if (!add && _giveUpNum > 1)
				{
					--_giveUpNum;
					GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
					RefreshNum();
				}
				yield return new WaitForSeconds(0.2f);
			}
		}

		private void RefreshNum()
		{
			// Displayed as "chosen/owned", e.g. "3/5".
			_giveUpNumTxt.text = string.Format("{0}/{1}", _giveUpNum, _data.amount);
		}

		/// <summary>
		/// The optional parameter lets the same method serve as a button click handler and be
		/// called directly.
		/// </summary>
		private void OnClickExit(GameObject go = null)
		{
			TryHide();
		}

		private bool EventRemoveOtherUI(object[] args)
		{
			TryHide();
			return true;
		}
	}
}
