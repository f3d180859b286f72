/*
 * Builds the bottom battle skill bar: one card per skill card datum, plus a preview slot that
 * shows the next action. It animates action items flying onto the cards. InitData runs initUI,
 * initPoints and InitCardsToUI in that order, and the points must be mapped before any fly
 * coroutine reads them. Events registered in GameStart drive later updates. When a card's action
 * is used, the current preview action flies onto that card and the queued action after it becomes
 * the new preview. NextActionQueue and cardIndexQueue together hold that pending state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace melbeVo
{
    /// <summary>
    /// 最下端技能选择视图;
    /// </summary>
    public class UI_BattleActionDetail : ViewBasic
    {
        Transform toSelfCardTrans; //抽到的技能卡(下端);

        /// <summary>
        /// Parent grid that every created card is placed under.
        /// </summary>
        Transform toSelfGridTrans;

        ScrollRect toSelfScroll;

        /// <summary>
        /// Drop point passed to cards and to action items as their drag target.
        /// </summary>
        Transform toMyPointTrans;

        GameObject cardItemGo;

        GameObject ActionItemGo;

        //显示下一个技能及帮助大TIPS;
        Transform leftBottomTrans;

        Transform flyPointTrans;

        GameObject flyPointGo;

        /// <summary>
        /// Start positions of fly items, taken from fly points four to seven.
        /// </summary>
        Transform[] leftBottomList = new Transform[4];

        /// <summary>
        /// Destination positions of the initial fly items, taken from fly points zero to three.
        /// </summary>
        Transform[] cardPointList = new Transform[4];

        Transform[] totalFlyPoints = new Transform[8];

        /// <summary>
        /// Screen-space y of the drop point, computed once in initUI and handed to every card.
        /// </summary>
        float m_CheckPointY;

        Canvas m_Canvas;

        List<UI_BattleCard> toSelfCardList = new List<UI_BattleCard>();

        /// <summary>
        /// Every fly item created by flyToCard is added here.
        /// </summary>
        public List<GameObject> FlyActionItemLists = new List<GameObject>();

        ActionItemData newActionData;

        /// <summary>
        /// Head is the action currently shown in the preview slot; later entries are actions still
        /// waiting for a card.
        /// </summary>
        Queue<ActionItemData> NextActionQueue = new Queue<ActionItemData>();

        /// <summary>
        /// Card indexes whose action was used, matched in order with the entries of NextActionQueue
        /// behind its head.
        /// </summary>
        Queue<int> cardIndexQueue = new Queue<int>();

        public void initUI()
        {
            // The null check makes the lookups run only once, so InitData can be called again
            // without searching the hierarchy again.
            if (toSelfCardTrans == null)
            {
                toSelfCardTrans = transform.FindChild("toSelfCard");
                toSelfGridTrans = toSelfCardTrans.FindChild("ToMySelf/toSelfGrid");
                toSelfScroll = toSelfCardTrans.FindChild("ToMySelf").GetComponent<ScrollRect>();
                toMyPointTrans = toSelfScroll.transform.FindChild("CheckPoint");
                //大TIPS的处理;
                flyPointTrans = transform.FindChild("flyPoint");
                flyPointGo = flyPointTrans.gameObject;
                totalFlyPoints = UIHelper.FindComsInDirectChilren<RectTransform>(flyPointTrans);
                initNextActionUI();
                m_Canvas = GameConfig.CANVAS;
                // The canvas must be assigned before this conversion runs.
                m_CheckPointY = UIHelper.PosCanvas2Screen(m_Canvas, toMyPointTrans).y;
            }
        }

        void initPoints()
        {
            // Splits the direct children of the fly point: index 0 to 3 go to card targets and
            // index 4 to 7 go to start points, so child 5 becomes leftBottomList[1].
            for (int i = 0; i < totalFlyPoints.Length; i++)
            {
                if (i < 4)
                {
                    cardPointList[i] = totalFlyPoints[i];
                }
                else
                {
                    leftBottomList[(i - 4)] = totalFlyPoints[i];
                }
            }
        }

        public void InitData(GameObject card_item, GameObject _item)
        {
            UIHelper.SetActive(true, gameObject);
            initUI();
            initPoints();
            cardItemGo = card_item;
            ActionItemGo = _item;
            // Needs the prefabs assigned just above, because card and action creation instantiate
            // them.
            InitCardsToUI();
        }

        void initSelfCardData(List<BattleActionCardData> card_datas)
        {
            UIHelper.SetActive(true, toSelfCardTrans.gameObject);
            for (int i = 0; i < card_datas.Count; i++)
            {
                toSelfCardList.Add(createOneCard(card_datas[i], toSelfGridTrans.gameObject, i, true));
            }
        }
        //创建卡牌
        UI_BattleCard createOneCard(BattleActionCardData _data, GameObject grid_trans, int _index, bool is_player_card)
        {
            // Each card's transform is reset so that the grid layout alone decides where it sits.
            UI_BattleCard one_card = UGUItools.createCompByPrefab<UI_BattleCard>(cardItemGo, grid_trans);
            one_card.transform.rotation = Quaternion.Euler(Vector3.zero);
            one_card.transform.localScale = Vector3.one;
            one_card.transform.localPosition = Vector3.zero;
            one_card.name = string.Format("Card{0}", _index);
            one_card.InitData(_data, ActionItemGo, toMyPointTrans, m_CheckPointY, _index);
            return one_card;
        }
        /// <summary>
        /// Creates an action item from the action prefab. A preview item (is_false_item) only gets
        /// its icon, while a real item also gets the drag point and card index. Both kinds get a
        /// score from the player's battle score data and are named after the motion id.
        /// </summary>
        UI_BattleActionItem createOneAction(ActionItemData data, float _scale, GameObject parent, Vector3 local_pos, int card_index = 0, bool is_false_item = false, Enum_FunEffectType _type = Enum_FunEffectType.None)
        {
            UI_BattleActionItem _item = UGUItools.createCompByPrefab<UI_BattleActionItem>(ActionItemGo, parent);
            _item.transform.localPosition = local_pos;
            _item.transform.rotation = Quaternion.Euler(Vector3.zero);
            _item.transform.localScale = Vector3.one * _scale;
            if (is_false_item)
            {
                _item.initIcon(data);
            }
            else
            {
                _item.InitData(new BattleActionDataUI()
                {
                    itemData = data,
                    dragPoint = toMyPointTrans,
                    itemGO = ActionItemGo,
                    cardIndex = card_index,
                    isNeedShowSetEffect = false
                });
            }
            Color temp_bg, temp_desc;
            int part_score = ConvertDataMgr.GetActionScoreByType(battleProxy().PlayerPetAttr.battleScoreData, new DogBattleData(data.petMotion, data.curLevel), out temp_bg, out temp_desc, false);
            _item.ChangeScore(part_score, temp_bg, temp_desc);
            _item.name = data.petMotion.id;
            return _item;
        }
        #region 飞动画的触发点;

        /// <summary>
        /// Creates the cards, staggers the initial fly animations, then seeds the queue with the
        /// next action so that its head matches the preview slot.
        /// </summary>
        public void InitFlyAction(List<BattleActionCardData> to_self_cards, List<ActionItemData> init_action_datas, ActionItemData next_action_item)
        {
            initSelfCardData(to_self_cards);

            UIHelper.SetActive(true, flyPointGo);

            StartCoroutine(waitForFlyCard(toSelfCardList, init_action_datas, 0.15f));

            NextActionQueue.Enqueue(next_action_item);

            CreateNextAction(next_action_item);
        }

        /// <summary>
        /// Only cards that are open and not equiped receive an initial action. Each fly starts
        /// 0.15s after the previous one, so three eligible cards start at 0, 0.15 and 0.3s. _datas
        /// must not be longer than _cards or cardPointList.
        /// </summary>
        IEnumerator waitForFlyCard(List<UI_BattleCard> _cards, List<ActionItemData> _datas, float wait_time)
        {
            for (int i = 0; i < _datas.Count; i++)
            {
                if (_cards[i].battleCardData.isOpen && !_cards[i].battleCardData.isEquiped)
                {
                    StartCoroutine(flyToCard(_datas[i], cardPointList[i], i, wait_time));
                    yield return new WaitForSeconds(wait_time);
                }
            }
            yield return new WaitForSeconds(0.1f);
        }

        /// <summary>
        /// The item starts at 0.6 scale on a start point and grows to full size while it rotates
        /// back to zero. For a next-action fly, the card is made its parent first, so it moves to
        /// local zero on the card and is then handed over. Otherwise the card builds its own item
        /// and the flying copy is destroyed.
        /// </summary>
        IEnumerator flyToCard(ActionItemData item_data, Transform trans, int _index, float wait_time, bool is_next_fly = false)
        {
            var fly_item = createOneAction(item_data, 0.6f, flyPointGo, leftBottomList[_index].localPosition, _index);
            var fly_go = fly_item.gameObject;
            FlyActionItemLists.Add(fly_go);
            if (is_next_fly)
            {
                toSelfCardList[_index].SetActionParent(fly_go);
                UIHelper.MoveTo(fly_go, Vector3.zero, wait_time);
            }
            else
                UIHelper.MoveTo(fly_go, trans.localPosition, wait_time);
            UIHelper.ScaleTo(fly_go, Vector3.one, wait_time);
            UIHelper.RotateTo(fly_go, Vector3.zero, wait_time);
            yield return new WaitForSeconds(wait_time);
            if (is_next_fly)
            {
                SetActionToCard(_index, fly_go);
            }
            else
            {
                CreateActionToCard(_index, item_data);
                GameObject.Destroy(fly_go.gameObject);
            }
        }

        void SetActionToCard(int card_index, GameObject item)
        {
            item.transform.localPosition = Vector3.zero;
            toSelfCardList[card_index].SetActionItem(item);
        }

        void CreateActionToCard(int card_index, ActionItemData action_data)
        {
            toSelfCardList[card_index].createActionItem(action_data);
        }

        /// <summary>
        /// The arguments are ignored, and every card receives true.
        /// </summary>
        public bool HideOrShowAllCards(object[] args)
        {
            for (int i = 0; i < toSelfCardList.Count; i++)
            {
                toSelfCardList[i].HideOrShowCreateAction(true);
            }
            return true;
        }

        #endregion;

        protected override void GameAwake()
        {

        }

        protected override void GameStart()
        {
            // Registers five handlers; GameOnDestroy removes the same five.
            facade.AddEvent(Event_Enum.UpdateCardStateToUI.ToString(), UpdateActionStateToUI);
            facade.AddEvent(Event_Enum.HideOrShowAllCards.ToString(), HideOrShowAllCards);
            facade.AddEvent(Event_Enum.Battle_UpdateCanDragCards.ToString(), UpdateCanDragCards);
            facade.AddEvent(Event_Enum.Battle_SetBottomCardUnDrag.ToString(), SetBottomCardUnDrag);
            facade.AddEvent(Event_Enum.Battle_SetEffectToBottomUI.ToString(), SetEffectToBottomUI);
        }

        /// <summary>
        /// 设置卡不可拖拽
        /// </summary>
        /// <returns></returns>
        bool SetBottomCardUnDrag(params object[] args)
        {
            float all_time = (float)args[0];
            for (int i = 0; i < toSelfCardList.Count; i++)
            {
                toSelfCardList[i].EffectCanDrag(false, all_time, true);
            }
            return true;
        }

        BattleProxy battleProxy()
        {
            return (BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME);
        }

        void InitCardsToUI()
        {
            // The card list, the first random actions and the next action all come from the battle
            // proxy as it is at call time.
            List<BattleActionCardData> card_data_list = battleProxy().ToSelfActionCardData;
            List<ActionItemData> left_bottom_datas = battleProxy().myActionsMgr.FirstRandomActions;
            ActionItemData next_action = battleProxy().myActionsMgr.NextActionData;
            InitFlyAction(card_data_list, left_bottom_datas, next_action);
        }

        /// <summary>
        /// args[0] is the card index and args[1] is the action that will follow. The card's current
        /// action is destroyed first, then both queues receive the pair before processing starts.
        /// </summary>
        bool UpdateActionStateToUI(object[] args)
        {
            int _index = Convert.ToInt32(args[0]);
            newActionData = (ActionItemData)args[1];
            cardIndex = _index;
            toSelfCardList[_index].DestroyCreateAction();
            // Stays false until the first use event, so the canFlyToCard call made during initial
            // setup does nothing.
            is_can_fly_to_card = true;

            cardIndexQueue.Enqueue(cardIndex);
            NextActionQueue.Enqueue(newActionData);

            canFlyToCard();
            return true;
        }

        bool is_can_fly_to_card;
        int cardIndex;

        protected override void GameUpdate()
        {

        }

        void resetDelta()
        {
            canFlyToCard();
        }

        /// <summary>
        /// Takes the previewed action off the head of the queue and flies it to the dequeued card.
        /// The action behind it becomes the new preview. Example: queue [A], card 2 used with B
        /// gives [A,B]. A flies to card 2, B is shown and [B] remains. CreateNextAction calls back
        /// here through resetDelta, so any further queued card indexes are drained one after
        /// another.
        /// </summary>
        void canFlyToCard()
        {
            if (is_can_fly_to_card)
            {
                if (cardIndexQueue.Count == 0) return;

                ActionItemData next_action = NextActionQueue.Dequeue();
                ActionItemData[] datas = NextActionQueue.ToArray();
                ActionItemData next_next_action = datas[0];
                int index = cardIndexQueue.Dequeue();

                StartCoroutine(flyToCard(next_action, cardPointList[index], index, 0.18f, true));

                CreateNextAction(next_next_action);
            }
        }

        Transform leftBottomCardTrans;

        Transform cardParentTrans;

        void initNextActionUI()
        {
            leftBottomCardTrans = transform.FindChild("LeftBottomCard");
            cardParentTrans = leftBottomCardTrans.FindChild("NextSkill");
        }

        /// <summary>
        /// Clears the preview slot before adding the new item, so only one preview exists at a
        /// time.
        /// </summary>
        void CreateNextAction(ActionItemData next_data)
        {
            UIHelper.DestroyAllChildren(cardParentTrans, string.Empty);
            createOneAction(next_data, 0.6f, cardParentTrans.gameObject, Vector3.zero, 0, true);
            // Re-enters the queue processing; see canFlyToCard.
            resetDelta();
        }

        /// <summary>
        /// args[0] is a card index and args[1] selects all cards. With the flag false and index 1,
        /// only card 1 becomes draggable and the others are locked.
        /// </summary>
        bool UpdateCanDragCards(object[] args)
        {
            int index = Convert.ToInt32(args[0]);
            bool is_all_drag = Convert.ToBoolean(args[1]);
            if (is_all_drag)
            {
                for (int i = 0; i < toSelfCardList.Count; i++)
                {
                    toSelfCardList[i].CanDrag(true);
                }
            }
            else
            {
                for (int i = 0; i < toSelfCardList.Count; i++)
                {
                    if (index == i)
                        toSelfCardList[i].CanDrag(true);
                    else
                        toSelfCardList[i].CanDrag(false);
                }
            }
            return true;
        }

        bool SetEffectToBottomUI(object[] args)
        {
            // The pair holds the card index first and then the value given to that card's special
            // effect.
            int[] _pair = (int[])args[0];
            toSelfCardList[_pair[0]].SetSpecialEffect(_pair[1]);
            return true;
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.UpdateCardStateToUI.ToString(), UpdateActionStateToUI);
            facade.RemoveEvent(Event_Enum.HideOrShowAllCards.ToString(), HideOrShowAllCards);
            facade.RemoveEvent(Event_Enum.Battle_UpdateCanDragCards.ToString(), UpdateCanDragCards);
            facade.RemoveEvent(Event_Enum.Battle_SetBottomCardUnDrag.ToString(), SetBottomCardUnDrag);
            facade.RemoveEvent(Event_Enum.Battle_SetEffectToBottomUI.ToString(), SetEffectToBottomUI);
        }
    }
}
