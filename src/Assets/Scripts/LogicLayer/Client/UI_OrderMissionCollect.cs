/*
 * Shows one required item of an order inside a collect slot. InitData supplies the prefab. The
 * first ShowOrHide(true, ...) clones that prefab once, hooks its click and caches its Progress
 * text and Icon; later calls only update them. Hiding deactivates the clone instead of destroying
 * it, and a click opens an item tip for the item shown last.
 */
using UnityEngine;
using proto;
using UnityEngine.UI;
using System;

namespace melbeVo
{
    public class UI_OrderMissionCollect : ViewBasic
    {
        private GameObject _child;
        private Text _progress;
        private Transform _icon;
        private GameObject _iconGo;
        private OrderMissionCollectInitData _data;
        /// <summary>
        /// Guards the one-time clone; _child, _progress and _icon are set only after it becomes
        /// true.
        /// </summary>
        private bool _haveChild = false;
        private string _itemID = string.Empty;

        public class OrderMissionCollectInitData : IData
        {
            public GameObject prefab;
        }

        protected override void GameAwake()
        {
        }

        public override void InitData(IData data)
        {
            _data = data as OrderMissionCollectInitData;
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
        }

        /// <summary>
        /// collect must be non-null whenever isShow is true. The null default exists only for hide
        /// calls, which read nothing from it.
        /// </summary>
        public void ShowOrHide(bool isShow,OrderMission.Item collect = null)
        {
            if (!isShow)
            {
                if (_haveChild)
                {
                    _child.SetActive(false);
                }
                return;
            }
            if (!_haveChild)
            {
                _child = UIHelper.CloneGo(transform, _data.prefab);
                UGUIEventListener.Get(_child).onClick += OnClickItem;
                _haveChild = true;
                _progress = _child.transform.FindChild("Progress").GetComponent<Text>();
                _icon = _child.transform.FindChild("Icon");
            }

            _child.SetActive(true);
            _itemID = collect.id.ToString();
            // An unmet requirement is drawn in red: 3 of 5 shows a red 3/5, while 5 of 5 shows a
            // plain 5/5.
            if (collect.amount < collect.needed_amount)
            {
                _progress.text = string.Format("<color=#d92213>{0}</color>/{1}", collect.amount, collect.needed_amount);
            }
            else
            {
                _progress.text = string.Format("{0}/{1}", collect.amount, collect.needed_amount);
            }

            var itemInfo = DataBase.GetData<ResVO>(collect.id.ToString());

            if (itemInfo != null)
            {
                // The icon loads asynchronously. The callback destroys the previous icon instance
                // before cloning the new one, so each slot keeps a single icon.
                UGUItools.LoadAssetByAssetBundle<GameObject>(itemInfo.bundle, itemInfo.prefab1, (GameObject obj) => 
                {
                    if (_icon != null)
                    {
                        if (_iconGo != null)
                        {
                            UnityEngine.Object.Destroy(_iconGo);
                        }
                        _iconGo = UIHelper.CloneGo(_icon, obj);
                    }
                });
            }
        }


        /// <summary>
        /// Uses the item id saved by the last ShowOrHide(true, ...) call.
        /// </summary>
        private void OnClickItem(GameObject go)
        {
            UI_ItemTipMediator.ShowTip(new UI_ItemTip.ItemTipInitData() 
            {
                item_id = _itemID
            });
        }
    }
}
