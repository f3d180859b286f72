/*
 * Shows the detail popup for one crafting recipe and starts the craft. The popup hides itself on
 * wake and is driven by the UICombine_ShowOrHideTip event: false hides it, while true plus a
 * CombineItemInitData stores the data and fills the texts, gold cost and ingredient rows. The
 * start button first checks each ingredient with UI_CombineProxy.GetItemAmt and opens the buy
 * dialog for any shortfall. Only when nothing is short does it go through the gold check, send the
 * combine request, clear the selection and close the popup.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public class UI_CombineTip : ViewBasic
    {
        private Transform itemParent;
        private Transform content;
        private Transform itemPrefab;
        private Transform downBtn;
        private GameObject _clothBG;
        private GameObject _furnBG;
        private Text tname;
        private Text txt0;
        private Text txt1;
        private Text txt2;
        private Text txt3;

        private UI_CombineItem.CombineItemInitData _data;
        /// <summary>
        /// Gold price of the shown recipe; FillData resets and rereads it every time, so the click
        /// handler uses the current item's cost.
        /// </summary>
        private int costGold;
        UI_CombineProxy _combineProxy;
        UI_CombineProxy TCombineProxy
        {
            get
            {
                if (_combineProxy == null)
                {
                    _combineProxy = (UI_CombineProxy)facade.GetProxy(UI_CombineCommand.NAME);
                }
                return _combineProxy;
            }
        }

        public UI_CombineTip()
        {
        }

        override protected void GameAwake()
        {
            itemParent = transform.FindChild("itemParent");
            content = transform.FindChild("ScrollView/Viewport/Content");
            itemPrefab = transform.FindChild("ItemPrefab");
            _clothBG = transform.FindChild("clothBG").gameObject;
            _furnBG = transform.FindChild("furnBG").gameObject;
            itemPrefab.gameObject.SetActive(false);

            tname = transform.FindChild("name").GetComponent<Text>();
            txt0 = transform.FindChild("text0").GetComponent<Text>();
            txt1 = transform.FindChild("text1").GetComponent<Text>();
            txt2 = transform.FindChild("text2").GetComponent<Text>();
            txt3 = transform.FindChild("Image/text3").GetComponent<Text>();

            downBtn = transform.FindChild("DownBtn");
            // Sets the button label and click handler once; FillData later changes only its cost
            // icon and number.
            PrefabInPrefab.GetChild(downBtn, x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    text = "开始制作",
                    clickEvent = OnClickDownBtn,
                });
            });

            // Subscribed before the object is deactivated, since this event is what shows the
            // popup again; GameOnDestroy removes it.
            facade.AddEvent(Event_Enum.UICombine_ShowOrHideTip.ToString(), EventShowOrHideTip);
            gameObject.SetActive(false);
        }

        override protected void GameStart()
        {
        }

        override protected void GameUpdate()
        {
        }

        override protected void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.UICombine_ShowOrHideTip.ToString(), EventShowOrHideTip);
        }

        private void OnClickDownBtn(GameObject go)
        {
            if (!JudgeItems())
            {
                return;
            }

            // The request by recipe id, the selection reset (0u) and the hide event are all sent
            // from inside the JudgeMoney callback rather than directly.
            ConvertDataMgr.JudgeMoney(ConvertDataMgr.MoneyType.Gold, costGold, () =>
            {
                new C2S_COMBINE_REQ().execute(new C2S_COMBINE_REQ.CombineReqData()
                {
                    id = _data._info.id
                });

                facade.DispatchEvent(new GameEvent(Event_Enum.UICombine_SelectOneItem.ToString(), 0u));
                facade.DispatchEvent(new GameEvent(Event_Enum.UICombine_ShowOrHideTip.ToString(), false));
            });
        }

        private bool JudgeItems()
        {
            // Builds the missing amount for each ingredient. Example: a recipe needing 5 of an
            // item with 2 owned records a shortfall of 3; any shortfall opens the buy dialog and
            // cancels the craft.
            List<Res> tarRes = UIHelper.String2ResList(_data._info.synVO.costItems);
            List<Res> lackUseRes = new List<Res>();
            int hasAmt = 0;
            foreach (var item in tarRes)
            {
                hasAmt = TCombineProxy.GetItemAmt(item.id);
                if (hasAmt < item.amount)
                {
                    lackUseRes.Add(
                        new Res()
                        {
                            id = item.id,
                            amount = item.amount - hasAmt
                        });
                }
            }
            if (lackUseRes.Count > 0)
            {
                UI_CombineBuyMediator.ShowCombineBuy(lackUseRes);
                return false;
            }

            return true;
        }

        private void FillData()
        {
            UGUItools.LoadAssetByAssetBundle<GameObject>(_data._resVO.bundle, _data._resVO.prefab1, obj =>
            {
                UIHelper.CloneGo(itemParent, obj, 1, true);
            });
            tname.text = ConvertDataMgr.GetTextByID(_data._resVO.name.ToString());
            // The cloth background is the default; only the Furniture case switches to the
            // furniture background.
            UIHelper.SetActive(true, _clothBG);
            UIHelper.SetActive(false, _furnBG);
            DebugTool.LogGreen("_data._info == null : " + (_data._info == null));
            switch (_data._combineType)
            {
                case UI_CombineProxy.CombineType.Cloth:
                    txt0.text = string.Format("时装评分：{0}", _data.GetScore().ToString());
                    txt1.text = string.Format("时装加成：{0}%", (int)_data._clothVO.attributePool);
                    txt3.text = UIHelper.GetClothTime(_data._clothVO.time, false);
                    break;
                case UI_CombineProxy.CombineType.Furniture:
                    txt0.text = string.Format("家具评分：{0}", _data.GetScore().ToString());
                    Vector3 tsize = UIHelper.String2Vector3(_data._furnVO.size, '|');
                    txt1.text = string.Format("家具大小：{0}x{1}x{2}", (int)tsize.x, (int)tsize.y, (int)tsize.z);
                    txt3.text = UI_RoomCtrProxy.FurnType2Name((UI_RoomCtrProxy.FurnType)_data._furnVO.type);
                    UIHelper.SetActive(false, _clothBG);
                    UIHelper.SetActive(true, _furnBG);
                    break;
                case UI_CombineProxy.CombineType.Food:
                case UI_CombineProxy.CombineType.Water:
                case UI_CombineProxy.CombineType.MoodClean:
                    string name = "饱食度";
                    ResVO tvo = DataBase.GetData<ResVO>(_data._feedVO.relationId.ToString());
                    if (tvo != null)
                    {
                        name = ConvertDataMgr.GetTextByID(tvo.name.ToString());
                    }
                    txt0.text = string.Format("使用效果：{0}成长值/1点{1}", _data._feedVO.petExp, name);
                    // The maximum bonus is petExp times value1. Example: petExp 2 and value1 10
                    // show 20.
                    txt1.text = string.Format("最大加成：{0}成长值", (_data._feedVO.petExp * _data._feedVO.value1));
                    txt3.text = string.Format("+{0}%", _data._feedVO.value1);
                    break;
            }
            txt2.text = string.Format("拥有数量：{0}", _data._info.amt);

            // Reset here so a recipe with no gold cost does not carry over the previous recipe's
            // price.
            costGold = 0;
            Res costMoney = UIHelper.String2Res(_data._info.synVO.costGold);
            if (costMoney != null)
            {
                costGold = costMoney.amount;
                PrefabInPrefab.GetChild(downBtn, x =>
                {
                    UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                    {
                        iconID = costMoney.id.ToString(),
                        num = costMoney.amount.ToString()
                    });
                });
            }

            // Removes the rows of the recipe shown before, then clones one row per ingredient from
            // the hidden prefab.
            UIHelper.DestroyAllChildren(content);

            List<Res> tarRes = UIHelper.String2ResList(_data._info.synVO.costItems);
            foreach (var item in tarRes)
            {
                UI_CombineUseItem useItem = UIHelper.CloneT<UI_CombineUseItem>(content, itemPrefab.gameObject);
                useItem.InitData(new UI_CombineUseItem.UI_CombineUseItemInitData(item));
            }
        }

        private bool EventShowOrHideTip(params object[] args)
        {
            if (args == null || args.Length < 1)
            {
                return true;
            }

            // args[0] must be a bool. A hide needs nothing else, while a show is ignored unless
            // args[1] holds the item data, which is stored before FillData reads it.
            bool open = (bool)args[0];
            if (!open)
            {
                gameObject.SetActive(open);
                return true;
            }

            if (args.Length < 2)
            {
                return true;
            }

            _data = (UI_CombineItem.CombineItemInitData)args[1];
            gameObject.SetActive(open);
            FillData();

            return true;
        }
    }
}
