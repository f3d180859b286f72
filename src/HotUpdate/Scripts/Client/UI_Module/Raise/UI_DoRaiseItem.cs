/*
 * Drives one feed item tile in the raise panel by showing its stars, owned count and a tip with
 * the value it adds, and by starting a drag when an owned item is pressed and pulled upward. Tiles
 * coordinate through facade events. A press broadcasts DoRaise_SelectOneItem so each tile shows
 * its tip only when its item id matches, and use or buy responses update only the matching tile's
 * count. The tile fills itself only after both GameAwake and InitData have run, in either order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using proto;

namespace melbeVo
{
    public class UI_DoRaiseItem : ViewBasic
    {
        /// <summary>
        /// Set by the creator: dragPoint parents the dragged copy, checkPointY is the pointer
        /// height that must be passed to start a drag, and raiseType picks the tip icon and the
        /// combine panel type.
        /// </summary>
        public class DoRaiseItemInitData : IData
        {
            public UI_DoRaiseProxy.DoRaiseItemData data;
            public Transform dragPoint;
            public float checkPointY;
            public FEED_ATTR raiseType;
        }

        private Transform m_Item;
        private Text m_HaveCount; 
        private Transform m_Img;
        private Transform m_Star;
        private Transform _plus;
        private Transform _tip;
        private Transform _tipIcon;
        private Text _tipVal;
        private Text _tipExp;
        private Canvas m_Canvas;
        private GameObject m_ImgIcon;
        private DoRaiseItemInitData _data;
        private bool _awaked = false;
        private bool _inited = false;

        public UI_DoRaiseItem() { }
        protected override void GameAwake()
        {
            m_Canvas = GameConfig.CANVAS;
            m_Item = this.transform.FindChild("Item");
            m_HaveCount = m_Item.FindChild("HaveNum").GetComponent<Text>();
            _plus = m_Item.FindChild("plus");
            m_Img = m_Item.FindChild("Img");
            m_Star = m_Item.FindChild("Star");
            
            _tip = m_Item.FindChild("Tip");
            _tip.gameObject.SetActive(false);
            _tipIcon = _tip.FindChild("icon");
            _tipExp = _tip.FindChild("exp").GetComponent<Text>();
            _tipVal = _tip.FindChild("val").GetComponent<Text>();

            UGUIEventListener.Get(m_Item.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onDown += OnDownItem;

			facade.AddEvent (Event_Enum.DoRaise_UseRaiseItem.ToString (), EventUseRaiseItem);
            facade.AddEvent(Event_Enum.DoRaise_BuyRsp.ToString(), EventBuyRsp);
			facade.AddEvent (Event_Enum.DoRaise_SelectOneItem.ToString (), EventSelectOneItem);

            _awaked = true;
            TryFillData();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            _data = data as DoRaiseItemInitData;
            _inited = true;
            TryFillData();
        }

        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
			facade.RemoveEvent (Event_Enum.DoRaise_UseRaiseItem.ToString (), EventUseRaiseItem);
            facade.RemoveEvent(Event_Enum.DoRaise_BuyRsp.ToString(), EventBuyRsp);
			facade.RemoveEvent (Event_Enum.DoRaise_SelectOneItem.ToString (), EventSelectOneItem);
        }

        private void TryFillData()
        {
            if (!_awaked || !_inited)
                return; 

            // The icon prefab loads asynchronously, so m_ImgIcon stays null until the callback
            // runs, and a drag attempted before then is dropped by CreateDragItem.
            if (!string.IsNullOrEmpty(_data.data.vo.bundle) && !string.IsNullOrEmpty(_data.data.vo.prefab))
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(_data.data.vo.bundle, _data.data.vo.prefab, (obj) =>
                {
                    m_ImgIcon = UIHelper.CloneGo(m_Img, obj);
                    m_ImgIcon.name = "Icon";
                });
            }
            RefreshData();
            this.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        private void OnDownItem(GameObject go)
        {
            if (null == _data)
                return;

            if (_data.data.item.amount > 0)
            {
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.xuanzhong);
                // Without a pet ready for the current raise, the player only gets a text message
                // and no selection or drag starts.
                if (!UI_DoRaiseProxy.PetReadyCurRaise)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1338"));
                    return;
                }

				facade.DispatchEvent(new GameEvent(Event_Enum.DoRaise_SelectOneItem.ToString(), true, _data.data));

                // Started by name as a coroutine on this tile; it ends on its own when the button
                // is released.
                StartCoroutine("CheckDrag");
            }
            else
            {
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);

				// With none owned, the press opens the item detail panel instead. HEALTH and MOOD
				// map to the MoodClean combine type, WATER maps to Water, and every other raise
				// type maps to Food.
				CommonDataMgr.OpenPropDetialPanel (new PropItemDataUI () {
                    showFromType = Enum_ShowFromType.Raise,
                    propType = Enum_propType.Feed,
					combineType = 	_data.raiseType == FEED_ATTR.HEALTH || _data.raiseType == FEED_ATTR.MOOD ? UI_CombineProxy.CombineType.MoodClean : _data.raiseType == FEED_ATTR.WATER ? UI_CombineProxy.CombineType.Water : UI_CombineProxy.CombineType.Food,
					resVO = DataBase.GetData<ResVO> (_data.data.vo.id),
					shopVO = DataBase.GetData<ShopVO>(_data.data.vo.shopId)
				});
					
				facade.DispatchEvent(new GameEvent(Event_Enum.DoRaise_SelectOneItem.ToString(), false));
            }
        }

        private IEnumerator CheckDrag()
        {
            // Checked at each frame end while the left button is held; releasing before the
            // pointer rises above checkPointY ends the loop with no drag.
            while (Input.GetMouseButton(0))
            {
                yield return new WaitForEndOfFrame();

                Vector2 clickPos = UIHelper.GetClickPos();
                if (clickPos.y > _data.checkPointY)
                {
                    CreateDragItem();
                    break;
                }
            }
        }

        private void CreateDragItem()
        {
            if (null == m_ImgIcon)
                return;

			// Hides all tips before the dragged copy takes over, since the copy handles the drop
			// and the feed request itself.
			facade.DispatchEvent(new GameEvent(Event_Enum.DoRaise_SelectOneItem.ToString(), false));
            var com = UIHelper.CloneT<UI_DoRaiseItemDrag>(_data.dragPoint, m_ImgIcon);
            com.gameObject.name = "DragItem";
            com.transform.localPosition = UIHelper.PosMouse2Canvas(m_Canvas, _data.dragPoint);
			com.transform.SetAsLastSibling ();

			com.InitData (new UI_DoRaiseItemDrag.DoRaiseItemDragInitData () 
				{
					canvas = m_Canvas,
					checkPointY = _data.checkPointY,
					itemId = _data.data.item.id,
					sourcePos = m_ImgIcon.transform
				});
        }

		private bool EventBuyRsp(object[] args)
		{
			if (null == args || args.Length != 1)
				return true;
			
			// Every tile that receives a valid one-argument response shows this message, before
			// the item id filter below.
			MessageBox.SendSimpleMsg (ConvertDataMgr.GetTextByID ("133"));

			var item = args[0] as Item;
            // Only the tile with the matching item id takes the new amount, and the received value
            // replaces the stored count.
            if (item.id != _data.data.item.id)
                return true;

            _data.data.item.amount = item.amount;            
            RefreshAmount();
			return true;
		}

		private bool EventSelectOneItem(object[] args)
		{
			if (null == args || args.Length < 1)
				return true;

			// args[0] is the show flag; false hides the tip on every tile regardless of any second
			// argument.
			if (!((bool)args [0])) 
			{
				_tip.gameObject.SetActive (false);
				return true;
			}

            if (args.Length <= 1)
                return true;

            var data = args[1] as UI_DoRaiseProxy.DoRaiseItemData;
			if (data.item.id == _data.data.item.id) 
			{				
                _tip.gameObject.SetActive (true);
			}
			else 
			{
				_tip.gameObject.SetActive (false);
			}

			return true;
		}

		private bool EventUseRaiseItem(object[] args)
		{
			if (args == null || args.Length != 1) {
				return true;
			}

			var item = args [0] as Item;
			// The new amount overwrites the stored one, so the count and the plus sign switch over
			// when it reaches zero.
			if (null == item || item.id != _data.data.item.id)
				return true;

			_data.data.item.amount = item.amount;
            RefreshAmount();
			return true;
		}

		private void RefreshData()
		{
			UIHelper.SetItemStars (m_Star, _data.data.vo.starLevel, UIHelper.Enum_StarUseType.Normal);

			// The tip icon comes from the ResVO keyed by the numeric value of raiseType, using its
			// prefab2 field.
			var resVo = DataBase.GetData<ResVO> (((int)_data.raiseType).ToString ());
			UGUItools.LoadAssetByAssetBundle<GameObject> (resVo.bundle, resVo.prefab2, obj=>{
                UIHelper.CloneGo(_tipIcon, obj);
			});

			_tipVal.text = string.Format ("+{0}", _data.data.vo.value1);
			// The second label multiplies value1 by petExp: for value1 3 and petExp 10, the tips
			// show +3 and a growth figure of +30.
			_tipExp.text = string.Format ("成长值+{0}", _data.data.vo.value1 * _data.data.vo.petExp);
			RefreshAmount ();
		}

		private void RefreshAmount()
		{
			// A positive count shows the number. Zero or less hides it and shows the plus sign
			// instead, and pressing such a tile opens the detail panel.
			if (_data.data.item.amount > 0) {
				m_HaveCount.gameObject.SetActive (true);
				_plus.gameObject.SetActive (false);
                m_HaveCount.text = string.Format("{0}", _data.data.item.amount);
            } else {
				m_HaveCount.gameObject.SetActive (false);
				_plus.gameObject.SetActive (true);
			}
		}
    }
}
