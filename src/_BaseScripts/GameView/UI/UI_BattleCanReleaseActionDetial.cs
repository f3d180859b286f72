/*
 * Drives the battle's bar of releasable cards: one card component per slot under the "Grid" child,
 * plus the round or step progress line, group-type tips, removal counters and fly-out particle
 * effects. GameAwake subscribes the private handlers to facade events and GameOnDestroy removes
 * them; each handler reads its arguments from an object array and draws on the BattleProxy fetched
 * fresh on every call. initData must run before the card events arrive, because it caches the
 * child transforms once, stores the card and action prefabs and starts loading three more prefabs
 * asynchronously. canReleaseCardList is indexed by slot, and handlers assume those indexes match
 * the proxy's PlayerCanReleaseCardDatas and PlayerCanReleaseDogList. The challenge PVP path adds
 * flying, removing and shifting cards between slots through chained coroutines and timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;
namespace melbeVo
{
	public class UI_BattleCanReleaseActionDetial : ViewBasic
	{
		/// <summary>
		/// One card component per slot, in grid order. Handlers index this list with slot numbers
		/// taken from event arguments and from BattleProxy lists, so initCardData rebuilds it
		/// whenever a new card set arrives.
		/// </summary>
		public List<UI_BattleCanReleaseCard> canReleaseCardList = new List<UI_BattleCanReleaseCard>();
		
		private Transform CanReleaseCardTrans;
        private Transform CanReleaseGridTrans;
		private GameObject cardItemGo;
		private GameObject actionItemGo;
		private Canvas m_Canvas;
		private Transform lineTrans;
		/// <summary>
		/// True until the first initCardData call, which delays the guide by 3.6 seconds; every
		/// later call shows the guide at once.
		/// </summary>
		private bool is_first = true;
		private LineMoveCtr lineMoveCtr;
        private Transform _line1Trans;
        private Transform _line2Trans;
        private Transform _line2GuideTrans;
        private Text _guideLine2TipTex;
        private Text roundNum;
		private Text roundName;
		private Transform lineEffectParent;
		
		/// <summary>
		/// Tip objects created by CreateGroupEffect under Group1Trans, each named
		/// "GroupEffect_&lt;slot&gt;" so that destroyByIndex can find the tip for a slot.
		/// </summary>
		private List<GameObject> groupEffectList = new List<GameObject>();
        private Transform Group1Trans;
        private Transform m_removeTrans;
        private Text m_removeTex;
        private Transform m_leftCardParentTrans;

		private Transform toMyPointTrans;
        /// <summary>
        /// Screen-space y of the "canReleaseCheckPoint" child, computed once in initCanReleaseUI
        /// and passed to every card's InitData.
        /// </summary>
        private float m_CheckPointY;

        private GameObject mine_dog;
        private SkinnedMeshRenderer[] mesh_lists;
        /// <summary>
        /// Length of the tween in ChallengePVP_FlyOneCard and also the delay before the flown copy
        /// is destroyed, so the two finish together.
        /// </summary>
        private float _fly_wait_time = 0.2f;
        //这是一张展示牌牌组类型的ui卡牌
        private UI_BattleGroupTips ui_battleGroupTips;
        /// <summary>
        /// Incremented on every fly so that each timer gets its own key, such as "Fly1" and then
        /// "Fly2", and one fly doesn't replace the timer of another.
        /// </summary>
        private int _fly_index = 0;
        /// <summary>
        /// Handed from ChallengePVP_RemoveCardUI to waitForRemove, because that coroutine is
        /// started by name and takes no argument.
        /// </summary>
        private List<RemoveCardData> removeList = new List<RemoveCardData>();
        private GameObject cardGroupTipsGO;  //最下面那个牌牌组类型显示
        /// <summary>
        /// Assigned by loadPrefab once its load finishes, and null before that and after
        /// GameOnDestroy.
        /// </summary>
        private GameObject particleGO;  //E_Particle
        /// <summary>
        /// Assigned by loadPrefab like particleGO, and used by Battle_FlyTianShiEffect.
        /// </summary>
        private GameObject tianShiGO;  //E_UI_tianshi03
		/// <summary>
		/// Runs its body only while CanReleaseCardTrans is null, so the transforms are cached once
		/// no matter whether initData or BattleReadyStartOver calls it first.
		/// </summary>
		private void initCanReleaseUI()
		{
            if (null == CanReleaseCardTrans)
			{
                CanReleaseCardTrans = transform;
                CanReleaseGridTrans = CanReleaseCardTrans.FindChild("Grid");
                toMyPointTrans = CanReleaseCardTrans.FindChild("canReleaseCheckPoint");
                m_Canvas = GameConfig.CANVAS;

                // Worked out once here instead of per card, then handed to each card in
                // createOneCard and ResetDogCardUI.
                m_CheckPointY = UIHelper.PosCanvas2Screen(m_Canvas, toMyPointTrans, string.Empty).y;

                lineTrans = transform.FindChild("line");
                _line1Trans = lineTrans.FindChild("line1");
                _line2Trans = lineTrans.FindChild("line2");
                _line2GuideTrans = lineTrans.FindChild("Guide");
                _guideLine2TipTex = _line2GuideTrans.FindChild("Text").GetComponent<Text>();
                _guideLine2TipTex.text = string.Empty;
                roundName = _line1Trans.FindChild("Text").GetComponent<Text>();
                roundName.text = ConvertDataMgr.GetTextByID( "1071", string.Empty);
                Group1Trans = transform.FindChild("Group1");
                roundNum = _line1Trans.FindChild("roundNum").GetComponent<Text>();

                m_removeTrans = transform.FindChild("removeTip");
                m_removeTex = m_removeTrans.FindChild("Text").GetComponent<Text>();
                m_leftCardParentTrans = transform.FindChild("leftCardParent");

                // The line starts out visible; initData may hide it again right after this call.
                UIHelper.SetActive(true, lineTrans.gameObject);

                // Only challenge PVP shows the removal counter, seeded with the challenge's total
                // step number; every other battle type hides it.
                if (battleProxy().CurBattleType == Enum_BattleType.PVPChallenge)
                {
                    int num = battleProxy().m_challengeData.totalStepNum;
                    UpdateRemoveNum(num);
                }
                else
                {
                    UIHelper.SetActive(false, m_removeTrans.gameObject);
                }

                // Runs as a coroutine, so cardGroupTipsGO, particleGO and tianShiGO stay null
                // until the loads complete.
                StartCoroutine(loadPrefab());
            }
		}

        /// <summary>
        /// Always makes the removal tip visible, even in battle types where initCanReleaseUI hid
        /// it, then fills text ID 1124 with the number.
        /// </summary>
        public void UpdateRemoveNum(int num)
        {
            UIHelper.SetActive(true, m_removeTrans.gameObject);
            m_removeTex.text = ConvertDataMgr.GetTextByID("1124", num.ToString());
        }

		/// <summary>
		/// The UI is initialised and both prefabs are stored before NeedInitCanReleaseCard is
		/// dispatched, so card creation that follows from that event finds CanReleaseGridTrans and
		/// the prefabs ready.
		/// </summary>
		public void initData(GameObject card_item, GameObject action_item)
		{
			initCanReleaseUI();
			cardItemGo = card_item;
			actionItemGo = action_item;
			facade.DispatchEvent(new GameEvent(Event_Enum.NeedInitCanReleaseCard.ToString()));
			// The line stays visible only outside challenge PVP, and then only in DoublePVP or in
			// battles whose PVE data is timed; challenge PVP turns it on later in
			// ChallengePVP_LineMoveForSingle.
			if (gameProxy().curBattleType == Enum_BattleType.PVPChallenge ||
				(gameProxy().curBattleType != Enum_BattleType.DoublePVP && !battleProxy().m_PVEData.isTiming))
			{
				UIHelper.SetActive(false, lineTrans.gameObject);
			}
		}
		/// <summary>
		/// Copies each slot's data from the proxy by the same index. Every slot gets its
		/// curCardData replaced, but only slots whose fun effect exists and isn't None have their
		/// action item redrawn. The proxy list must be at least as long as canReleaseCardList.
		/// </summary>
		private bool ChallengePVP_UpdataCanReleaseCardList(object[] args)
		{
			for (int i = 0; i < canReleaseCardList.Count; i++)
			{
				if (battleProxy() != null)
				{
					BattleCanReleaseActionCardData cardData = battleProxy().PlayerCanReleaseCardDatas[i];
					canReleaseCardList[i].curCardData = cardData;
					if (cardData.funEffectData != null && cardData.funEffectData.funType != Enum_FunEffectType.None)
					{
						canReleaseCardList[i].UpdataCanReleaseCards(cardData.actionData, cardData.funEffectData == null ? Enum_FunEffectType.None : cardData.funEffectData.funType);
					}
				}
			}
			return true;
		}

		/// <summary>
        ///  初始化可释放卡牌
        /// </summary>
        /// <param name="card_datas"></param>
		private void initCardData(List<BattleCanReleaseActionCardData> card_datas)
		{
            // The list is cleared and the grid emptied before rebuilding, so slot i always matches
            // card_datas[i] and the list count matches the data count.
            canReleaseCardList.Clear();
			UIHelper.DestroyAllChildren(CanReleaseGridTrans, string.Empty);
			int i = 0;
			while (i < card_datas.Count)
			{
                canReleaseCardList.Add(createOneCard(card_datas[i], CanReleaseGridTrans.gameObject, i));
                i++;
			}
			// After 0.2 seconds the group effects are drawn for the proxy's dog list, with both
			// the ready-start and single-card flags false. The timer unregisters itself only once
			// the proxy is found.
			TimerMgr.Register("waitForShowEffect", 0.2f, delegate()
			{
				if (battleProxy() != null)
				{
					ShowCardTypeEffectToUI(new object[]
					{
						battleProxy().PlayerCanReleaseDogList,
						false,false
					});
					TimerMgr.UnRegister("waitForShowEffect");
				}
			}, null, null);
            if (is_first)
            {
                is_first = false;
                TimerMgr.Register("waitForShowGuide", 3.6f, delegate ()
                {
                    ShowGuide();
                    TimerMgr.UnRegister("waitForShowGuide");
                }, null, null);
            }else
            {
                ShowGuide();
            }
		}
		#region 为卡牌UI刷新显示新数据
		/// <summary>
		/// 为卡牌UI刷新显示新数据
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		public bool ResetDogCardUI(object[] args)
		{
			// Re-initialises the existing card components in place without recreating them, so the
			// list passed in must not be longer than canReleaseCardList.
			List<BattleCanReleaseActionCardData> list = (List<BattleCanReleaseActionCardData>)args[0];
			for (int i = 0; i < list.Count; i++)
			{
				canReleaseCardList[i].InitData(list[i], actionItemGo, toMyPointTrans, m_CheckPointY, i, true);
			}
			return true;
		}
		#endregion

        /// <summary>
        /// Dispatches Battle_ChangeGuider with 0 only when the PVE data exists and both its guide
        /// and show-hand flags are set; otherwise it does nothing.
        /// </summary>
        private void ShowGuide()
        {
            if (battleProxy() != null && battleProxy().m_PVEData != null)
            {
                if (battleProxy().m_PVEData != null && battleProxy().m_PVEData.isGuide && battleProxy().m_PVEData.isShowHand)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Battle_ChangeGuider.ToString(), 0));
                }
            }
        }

		#region 创建可释放卡
		/// <summary>
		///  创建可释放卡
		/// </summary>
		/// <param name="_data"></param>
		/// <param name="grid_trans"></param>
		/// <param name="_index"></param>
		private UI_BattleCanReleaseCard createOneCard(BattleCanReleaseActionCardData _data, GameObject grid_trans, int _index)
		{
			// Instantiates cardItemGo under the grid; the rotation is then reset to identity
			// before the card receives its data and slot index.
			var _cs = UGUItools.createCompByPrefab<UI_BattleCanReleaseCard>(cardItemGo, grid_trans, true);
			_cs.transform.rotation = Quaternion.Euler(Vector3.zero);
			_cs.InitData(_data, actionItemGo, toMyPointTrans, m_CheckPointY, _index, true);
			return _cs;
		}
		#endregion

        /// <summary>
        /// 初始化可释放卡牌数据
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool InitCanReleaseCardToUI(object[] args)
        {
            // Event handler for InitCanReleaseCardToUI; args[0] must be the
            // List<BattleCanReleaseActionCardData> for all slots.
            var cards_data = (List<BattleCanReleaseActionCardData>)args[0];
            initCardData(cards_data);
            return true;
        }

        #region 碰撞检测
        /// <summary>
		/// 碰撞检测
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="card_index"></param>
		/// <returns></returns>
		public bool CheckIsInBox(Vector2 pos, out int card_index, out bool is_equiped)
		{
			card_index = 0;
			is_equiped = false;
			for (int i = 0; i < canReleaseCardList.Count; i++)
			{
				if (canReleaseCardList[i].CheckIsInBox(pos, out card_index))
				{
                    is_equiped = canReleaseCardList[i].curCardData.isEquiped;
					return true;
				}
			}
			return false;
		}
		#endregion

        #region 检查一张可释放卡是否可用
        /// <summary>
        /// 检查一张可释放卡是否可用
        /// </summary>
        /// <param name="_index"></param>
        /// <returns></returns>
        public bool CheckIsOpen(int _index)
        {
            // Any index at or beyond the card count counts as not open.
            if(_index >= canReleaseCardList.Count)
            {
                return false;
            }
            return canReleaseCardList[_index].curCardData.isOpen;
        }
        #endregion
        #region 拖牌调用方法（将装备好的牌装入DIC中并且重置buff）
		/// <summary>
		/// 拖牌调用方法（将装备好的牌装入DIC中并且重置buff）
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private bool DragCardToCanReleaseArea(object[] args)
		{
			ActionItemData _data = (ActionItemData)args[0];
            // The boxed value is unboxed to int first, since unboxing needs the exact boxed type,
            // and only then cast to the enum.
            var _fun_type = (Enum_FunEffectType)((int)args[2]);
            int _index = (int)args[1];
            canReleaseCardList[_index].UpdataCanReleaseCards(_data, _fun_type);
			StartCoroutine(waitForResetscore(_index));
			return true;
		}
		/// <summary>
		/// Waits 0.05 seconds before reading the proxy's dog list for this slot, then recomputes
		/// its score and colours from the player's battle score data. Null slots and slots without
		/// an action item are left unchanged.
		/// </summary>
		private IEnumerator waitForResetscore(int card_index)
		{
			yield return new WaitForSeconds(0.05f);
			DogBattleData _data = battleProxy().PlayerCanReleaseDogList[card_index];
			if (!_data.isNull)
			{
				Color m_color;
				Color m_colorOutLine;
				int m_score = ConvertDataMgr.GetActionScoreByType(battleProxy().PlayerPetAttr.battleScoreData, _data, out m_color, out m_colorOutLine);
				var _item = canReleaseCardList[card_index].GetActionItem();
				if (_item != null)
				{
					_item.ChangeScore(m_score, m_color, m_colorOutLine);
				}
			}
		}
		#endregion


		#region 释放聊天重置可释放卡牌调用
		/// <summary>
		/// 释放聊天重置可释放卡牌调用
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private bool ResetCanReleaseCards(object[] args)
		{
            // Calls DestroyCreateSkill on every slot.
            for(int i=0;i<canReleaseCardList.Count;i++)
            {
                canReleaseCardList[i].DestroyCreateSkill();
            }
            return true;
        }
        #endregion

        

		/// <summary>
		/// Returns null whenever BattleCommand isn't registered with the facade. ShowGuide,
		/// initCardData's timer, waitForRemove and the line handlers check for that; the rest
		/// dereference the result directly.
		/// </summary>
		private BattleProxy battleProxy()
		{
			if (Facade.instance.HasCmd(BattleCommand.NAME))
			{
				BattleProxy battleProxy = (BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME);
				return battleProxy;
			}
			return null;
		}

		private GameProxy gameProxy()
		{
			return (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
		}


		#region 战斗开始结束相关

		#region 显示卡牌区域（动画）
		/// <summary>
		/// Does nothing in challenge PVP. Otherwise it makes sure the UI is cached; outside
		/// DoublePVP it adds a LineMoveCtr once, reuses it later, initialises and resets it with
		/// the same first value, and then picks the visible line with setLine.
		/// </summary>
		private bool BattleReadyStartOver(object[] args)
		{
            if(battleProxy().CurBattleType == Enum_BattleType.PVPChallenge)
            {
                return true;
            }
            
			initCanReleaseUI();
            if (battleProxy().CurBattleType != Enum_BattleType.DoublePVP)
            {
                if (null == lineMoveCtr)
                {
                    lineMoveCtr = lineTrans.gameObject.AddComponent<LineMoveCtr>();
                }
                lineMoveCtr.InitData(12, 640);
                lineMoveCtr.Reset(12, false);
                setLine();
            }
			return true;
		}
		#endregion

		#region 战斗结束消除箭头动画
		/// <summary>
		/// Hides the whole line container, including both lines and the guide.
		/// </summary>
		private bool BattleOver(object[] args)
		{
			UIHelper.SetActive(false, lineTrans.gameObject);
			return true;
		}
		#endregion

        /// <summary>
        /// After 0.1 seconds, creates a group effect only for cards that are non-null and the first
        /// card of their group, so each group gets one tip rather than one per card. The coroutine
        /// is started by name so that a later call can stop a run still waiting.
        /// </summary>
        private IEnumerator waitForShowGroupEffect(CardEffectArgs args)
        {
            var _args = args;
            yield return new WaitForSeconds(0.1f);
            for(int i = 0; i < _args.petActionList.Count; i++)
            {
                if(!_args.petActionList[i].isNull && _args.petActionList[i].isFirstIndex)
                {
                    CreateCardEffectByGroup(_args.petActionList[i], i, _args.isReadyStart);
                }
            }
        }

        #region 显示卡牌组合类型的特效和绑定tips调用
        /// <summary>
        /// 显示卡牌组合类型的特效和绑定tips调用
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool ShowPlayEffectToUI(object[] args)
        {
            // Arguments: [0] the dog list and [1] the start slot. The group check reads the
            // proxy's PlayerCanReleaseDogList, while the group size comes from the passed list.
            // With start slot 2 and groupNum 3, slots 2, 3 and 4 play the effect.
            var dogDataList = (List<DogBattleData>)args[0];
            var _from_index = (int)args[1];
            DogBattleData dogData = dogDataList[_from_index];
            if (battleProxy().PlayerCanReleaseDogList[_from_index].groupType != Enum_CardType.CT_INVALID)
            {
                for (int i = _from_index; i < dogData.groupNum + _from_index; i++)
                {
                    canReleaseCardList[i].CreatePlayGroupEffect();
                }
            }
            return true;
        }

        /// <summary>
        /// 显示卡牌组合类型的特效和绑定tips调用
        /// </summary>
        /// <param name="args">参数：dogBttleDatalist</param>
        /// <returns></returns>
        private bool ShowCardTypeEffectToUI(object[] args)
        {
            // Unity can't start coroutines on an inactive GameObject, so the handler returns
            // before any effect or coroutine work.
            if(!gameObject.activeInHierarchy)
            {
                return true;
            }
            // Existing tips are destroyed before new ones are drawn, so tips from an earlier
            // grouping never pile up.
            if(groupEffectList.Count > 0)
            {
                UIHelper.DestroyAllChildren(Group1Trans);
                groupEffectList.Clear();
            }
            DestroyAllEffect();
            var dogDataList = (List<DogBattleData>)args[0];
            // Arguments: [0] the dog list, [1] the ready-start flag, [2] the single-card flag, and
            // [3] the slot, which is read only when [2] is true.
            var isReadyStart = Convert.ToBoolean(args[1]);
            var _isOne = Convert.ToBoolean(args[2]);
            // This local hides the field of the same name; it only picks the slot that shows the
            // drag effect.
            var _fly_index = 0;
            var _card_Args = new CardEffectArgs();
            _card_Args.isReadyStart = isReadyStart;
            _card_Args.petActionList = dogDataList;
            if(_isOne)
            {
                _fly_index = Convert.ToInt32(args[3]);
                canReleaseCardList[_fly_index].ShowDragEffect();
            }
            // Stopping by name before starting again means only the latest list's group effects
            // get drawn when calls come in quick succession.
            StopCoroutine("waitForShowGroupEffect");
            StartCoroutine("waitForShowGroupEffect", _card_Args);
            // Scores are refreshed at once for every non-null slot that has an action item, while
            // the group visuals follow 0.1 seconds later from the coroutine.
            for (int i = 0; i < dogDataList.Count; i++)
            {
                if (!dogDataList[i].isNull)
                {
                    var _item = canReleaseCardList[i].GetActionItem();
                    if (_item != null)
                    {
                        Color m_color;
                        Color m_colorOutLine;
                        int m_score = ConvertDataMgr.GetActionScoreByType(battleProxy().PlayerPetAttr.battleScoreData, dogDataList[i], out m_color, out m_colorOutLine);
                        _item.ChangeScore(m_score, m_color, m_colorOutLine);
                    }
                }
            }
            return true;
        }
        #endregion

        #region 卡牌特效相关

        /// <summary>
        /// Clears per-card effects in every slot; group tips under Group1Trans are left alone.
        /// </summary>
        public void DestroyAllEffect()
        {
            for(int i=0;i<canReleaseCardList.Count;i++)
            {
                canReleaseCardList[i].DestroyEffect();
            }
        }

        #region 通过卡牌类型创建特效和tips
        /// <summary>
        /// 通过卡牌类型创建特效和tips
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="_index"></param>
        private void CreateCardEffectByGroup(DogBattleData _data, int index, bool is_ready_play = false)
        {
            if(!is_ready_play)
            {
                if (_data.groupType == Enum_CardType.CT_3_LINE_SAME_COLOR || _data.groupType == Enum_CardType.CT_4_LINE_SAME_COLOR)
                    ShowAddInEffect(index, index + _data.groupNum, Enum_GroupType.Shunzi);
                else
                    ShowAddInEffect(index, index + _data.groupNum,Enum_GroupType.Group);
            }
            CreateGroupEffect(_data.GroupIndex, index, _data.groupType);
        }


        #region 加入组合特效
        /// <summary>
        /// The end index is exclusive: start 1 and end 4 mark slots 1, 2 and 3.
        /// </summary>
        private void ShowAddInEffect(int _start_index,int _end_index, Enum_GroupType _type)
        {
            for(int i=_start_index;i<_end_index;i++)
            {
                canReleaseCardList[i].ShowAddInGroupEffect(_type);
            }
        }
        #endregion

        #region 创建一个卡牌组合类型的tips,同时刷新卡牌分数
        /// <summary>
        /// Returns without a tip for CT_INVALID or when no effect data is configured for the type.
        /// The position is computed before the asynchronous creation, and the tip is recorded in
        /// groupEffectList only inside the callback, once the prefab exists.
        /// </summary>
        private void CreateGroupEffect(int group_index, int _index, Enum_CardType card_type)
        {
            if (card_type == Enum_CardType.CT_INVALID)
            {
                return;
            }

            var _param = ConvertDataMgr.GetGroupEffectDataByType(card_type);
            if (_param == null)
            {
                return;
            }
            var _pos = getGroupEffectPosByIndex(_index, card_type);
            CommonDataMgr.createPrefab(Group1Trans.gameObject, Enum_Bundle.ui_bundle.ToString(), "UI_GroupEffectTips", delegate (GameObject obj) {
                var _cs = obj.AddComponent<UI_GroupEffectTips>();
                // The slot number in the name is what destroyByIndex later parses back out.
                _cs.name = "GroupEffect_" + _index;
                _cs.transform.localPosition = _pos;
                GroupEffectUIData _data = new GroupEffectUIData();
                _data._params = _param;
                _data.score = ConvertDataMgr.GetGroupScore(card_type);
                _cs.InitData(_data);
                groupEffectList.Add(_cs.gameObject);
            }, false);
        }

        /// <summary>
        /// 通过卡牌组合类型和索引获得生成的tips坐标
        /// </summary>
        /// <param name="_index"></param>
        /// <param name="card_type"></param>
        /// <returns></returns>
        private Vector3 getGroupEffectPosByIndex(int _index, Enum_CardType card_type)
        {
            var _pos = Vector3.zero;
            switch (card_type)
            {
                case Enum_CardType.CT_DOUBLE_SAME_COLOR://两张组合
                    _pos = new Vector3(-220, 0, 0);
                    break;
                case Enum_CardType.CT_3_SAME_COLOR://三张组合  
                case Enum_CardType.CT_3_LINE_SAME_COLOR:                 
                    _pos = new Vector3(-170, 0, 0);
                    break;
                case Enum_CardType.CT_4_SAME_COLOR://四张组合
                case Enum_CardType.CT_4_LINE_SAME_COLOR:
                    _pos = new Vector3(-110, 0, 0);
                    break;
                case Enum_CardType.CT_5_SAME_COLOR://五张组合
                    _pos = new Vector3(-80, 0, 0);
                    break;
                case Enum_CardType.CT_6_SAME_COLOR://六张组合
                    _pos = new Vector3(0, 0, 0);
                    break;
            }
            _pos += new Vector3(_index * 107, 0, 0);
            return _pos;
        }
        #endregion  

        #endregion 
        
        #region 击飞广播
        /// <summary>
        /// 1,为卡牌释放取消选择状态
        /// 2,取消卡牌之间的标记
        /// 3,取消卡牌组合类型ui显示
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool DestroyCardEffectFromUI(object[] args)
        {
            var _index = (int)args[0];
            var _is_all = Convert.ToBoolean(args[2]);
            UIHelper.DestroyAllChildren(Group1Trans);
            if(_is_all)
            {//全部
                for(int i=0;i<canReleaseCardList.Count;i++)
                {
                    canReleaseCardList[i].DestroyEffect();
                }
            }
            else
            {//部分
                for(int i=0;i<=_index;i++)
                {
                    canReleaseCardList[i].DestroyEffect();
                }
            }
            return true;
        }

        #endregion

        #endregion

        #region 回合相关

        #region 回合开始，刷新ui
        /// <summary>
        /// The drag state is reset to Normal before setLine runs, so line1 with the round counter
        /// is the one shown. Arguments: [0] current round and [1] total rounds; once the current
        /// round passes 2 the PVP countdown guide is marked as already seen.
        /// </summary>
        private bool StartOneRound(object[] args)
		{
            battleProxy().SetCardState = Enum_DragTimeState.Normal;
			int _cur_round_num = (int)args[0];
			int _total_round_num = (int)args[1];
			if (_cur_round_num > 2)
			{
				BattleProxy.hadGuidePVP = true;
			}
			setLine();
            if (battleProxy().CurBattleType != Enum_BattleType.DoublePVP)
            {
                if (roundNum != null)
                    roundNum.text = _cur_round_num + "/" + _total_round_num;
                if (null != lineMoveCtr)
                {
                    lineMoveCtr.ResetTex();
                }
                facade.DispatchEvent(new GameEvent(Event_Enum.Battle_UpdateGraphical.ToString()));
            }
			return true;
		}
        #region 设置两条线的信息
		/// <summary>
		/// In the Timing drag state, line2 is shown instead of line1, and its guide appears only
		/// while the PVP guide is needed and not yet seen. Any other state shows line1 and hides
		/// line2 and the guide. An exception, such as a null proxy or transforms not yet cached, is
		/// logged and swallowed.
		/// </summary>
		private void setLine()
		{
            try
            {
                if (battleProxy().SetCardState == Enum_DragTimeState.Timing)
                {
                    UIHelper.SetActive(true, _line2Trans.gameObject);
                    UIHelper.SetActive(false, _line1Trans.gameObject);
                    if (BattleProxy.isNeedGuidePvpGuide && !BattleProxy.hadGuidePVP)
                    {
                        DebugTool.LogGreen("显示pvp倒计时引导");
                        UIHelper.SetActive(true, _line2GuideTrans.gameObject);
                        _guideLine2TipTex.text = BattleProxy.pvpGuideTip;
                    }
                    else
                    {
                        UIHelper.SetActive(false, _line2GuideTrans.gameObject);
                    }
                }
                else
                {
                    UIHelper.SetActive(true, _line1Trans.gameObject);
                    UIHelper.SetActive(false, _line2Trans.gameObject, _line2GuideTrans.gameObject);
                }
            }
            catch (Exception e)
            {
                DebugTool.LogGreen("e.Message :　" + e.Message);
            }
		}
        #endregion

        #endregion

        #region 取出一张卡牌
        /// <summary>
        /// 取出一张卡牌
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool ShowCardScaleEffect(object[] args)
        {
            if(!gameObject.activeInHierarchy)
            {
                return true;
            }
            DogBattleData _data = (DogBattleData)args[0];
            var _from_index = (int)args[1];
            if (!_data.isNull)
            {
                if(_data.groupType == Enum_CardType.CT_INVALID)
                {
                    canReleaseCardList[_from_index].startPlayAnim(true);
                }
                else
                {

                    if(_data.isFirstIndex && _data.groupType == Enum_CardType.CT_DOUBLE_SAME_COLOR)
                    {
                        canReleaseCardList[_from_index].startPlayAnim(true);
                        canReleaseCardList[_from_index + 1].startPlayAnim(true);
                    }
                    else if(_data.isFirstIndex && (_data.groupType == Enum_CardType.CT_3_SAME_COLOR||
                        _data.groupType == Enum_CardType.CT_3_LINE_SAME_COLOR))
                    {//   图片显示-3串
						canReleaseCardList[_from_index].startPlayAnim(true);
                        canReleaseCardList[_from_index + 1].startPlayAnim(true);
                        canReleaseCardList[_from_index + 2].startPlayAnim(true);
					}
                    else if (_data.isFirstIndex && (_data.groupType == Enum_CardType.CT_4_SAME_COLOR ||   
                        _data.groupType == Enum_CardType.CT_4_LINE_SAME_COLOR))
                    {
                        //   图片显示-4串
                        canReleaseCardList[_from_index].startPlayAnim(true);
                        canReleaseCardList[_from_index + 1].startPlayAnim(true);
                        canReleaseCardList[_from_index + 2].startPlayAnim(true);
                        canReleaseCardList[_from_index + 3].startPlayAnim(true);                    
                    }
                    else if(_data.isFirstIndex && _data.groupType == Enum_CardType.CT_5_SAME_COLOR)
                    {
                        //  图片显示-5串
                        canReleaseCardList[_from_index].startPlayAnim(true);
                        canReleaseCardList[_from_index + 1].startPlayAnim(true);
                        canReleaseCardList[_from_index + 2].startPlayAnim(true);
                        canReleaseCardList[_from_index + 3].startPlayAnim(true);
                        canReleaseCardList[_from_index + 4].startPlayAnim(true);
                    }
                    else if(_data.isFirstIndex && _data.groupType == Enum_CardType.CT_6_SAME_COLOR)
                    {
                        //  图片显示-6串
                        canReleaseCardList[_from_index].startPlayAnim(true);
                        canReleaseCardList[_from_index + 1].startPlayAnim(true);
                        canReleaseCardList[_from_index + 2].startPlayAnim(true);
                        canReleaseCardList[_from_index + 3].startPlayAnim(true);
                        canReleaseCardList[_from_index + 4].startPlayAnim(true);
                        canReleaseCardList[_from_index + 5].startPlayAnim(true);
                    }
                }
                // Runs after the animations start, so the tip for this slot disappears 0.6 seconds
                // later.
                StartCoroutine(destroyByIndex(_from_index));
            }
            return true;
        }

        /// <summary>
        /// Finds tips by splitting the name on '_' and comparing the second part with the slot, so
        /// "GroupEffect_3" matches slot 3. Destroyed tips stay in the list, but Unity's null
        /// comparison is true for them, so later passes skip them.
        /// </summary>
        private IEnumerator destroyByIndex(int _index)
        {
            yield return new WaitForSeconds(0.6f);
            if (groupEffectList.Count != 0)
            {
                for (int i = 0; i < groupEffectList.Count; i++)
                {
					if(groupEffectList[i] != null)
					{
						string[] name_args = UIHelper.StringToTArray<string>(groupEffectList[i].name, '_');
						if (Convert.ToInt32(name_args[1]) == _index)
						{
							UnityEngine.GameObject.Destroy(groupEffectList[i]);
						}
					}                                   
                }
            }
            
        }

		#endregion

		#region  天使粒子飞行
		private bool Battle_FlyTianShiEffect(object[] args)
		{
			if (!gameObject.activeInHierarchy)
			{
				return true;
			}
			// Arguments: [0] the first slot and [1] how many slots emit an effect, one tianShiGO
			// instance per slot.
			int active_num = (int)args[0];
			int all_fly_card_num = (int)args[1];
			var dst = new Vector3(0, 2.1f, 6);
			int steplen = 0;
			if (battleProxy().CurBattleType == Enum_BattleType.PVPChallenge || battleProxy().CurBattleType == Enum_BattleType.Single)
			{
				steplen = 1;
			}
			else
			{
				steplen = 2;
			}
			// Challenge PVP and Single battles shift the target x by +0.1 and other types by -0.2;
			// after the 500 offset on every axis the target is (500.1, 502.1, 506) or (499.8,
			// 502.1, 506).
			var _dst_pos = new Vector3(steplen == 1 ? dst.x + 0.1f : dst.x - 0.2f, dst.y, dst.z);
			_dst_pos = new Vector3(500 + _dst_pos.x, 500 + _dst_pos.y, 500 + _dst_pos.z);
			for (int i = active_num; i < all_fly_card_num + active_num; i++)
			{
				EvaluateEffect item = UGUItools.createCompByPrefab<EvaluateEffect>(tianShiGO, canReleaseCardList[i].effectParentTrans.gameObject);
				// Layer 5 is Unity's built-in UI layer.
				UIHelper.ChangeLayer(5, item.gameObject);
				UIHelper.SetActive(true, item.gameObject);
				item.transform.localPosition = Vector3.zero;
				item.aliveTimelen = 0.8f;
				Radar _move_line = item.gameObject.AddComponent<Radar>();
				// The int overload of Random.Range excludes its upper bound, so the angle is 20 to
				// 49.
				_move_line.InitData(new Radar.RadarData() { time = 0.7f, Target = _dst_pos, Angle = UnityEngine.Random.Range(20, 50) });
			}
			return true;
		}
		#endregion

		#region 军训弹珠对战飞行动画
		/// <summary>
		/// Turns a start slot and a count into an exclusive end for moveTo, so a start of 2 with 3
		/// cards covers slots 2, 3 and 4.
		/// </summary>
		private bool ChallengePVP_ToGetFlyItem(object[] args)
		{
			if (!gameObject.activeInHierarchy)
			{
				return true;
			}
			int active_num = (int)args[0];
			int all_fly_card_num = (int)args[1];
			int fly_index = active_num + all_fly_card_num;
			StartCoroutine(moveTo(active_num, fly_index));
		
			return true;
		}

		/// <summary>
		/// SetSkinColor runs up to its first yield inside StartCoroutine, so mine_dog is already
		/// found when its position is read below. One particle is spawned per slot every 0.1
		/// seconds, and each gets its lifetime and Radar motion only after that wait.
		/// </summary>
		private IEnumerator moveTo(int start_index, int end_index)
		{
			StartCoroutine(SetSkinColor());
			var dst = mine_dog.transform.position;
            int steplen = 0;
            if(battleProxy().CurBattleType == Enum_BattleType.PVPChallenge || battleProxy().CurBattleType == Enum_BattleType.Single)
            {
                steplen = 1;
            }
            else
            {
                steplen = 2;
            }
            // Challenge PVP and Single battles lower the target by 0.17 on y; other types shift it
            // by -0.15 on x. Both pin z to 6 before the 500 offset is added to every axis.
            if (steplen == 1)
            {
                dst = new Vector3(dst.x, dst.y - 0.17f, 6);
            }
            else
            {
                dst = new Vector3(dst.x - 0.15f, dst.y, 6);
            }
            
			dst = new Vector3(500 + dst.x,500 + dst.y, 500 + dst.z);
			for (int i = start_index; i < end_index; i++)
			{
				EvaluateEffect item = UGUItools.createCompByPrefab<EvaluateEffect>(particleGO, canReleaseCardList[i].effectParentTrans.gameObject);
				UIHelper.ChangeLayer(5, item.gameObject);
				UIHelper.SetActive(true, item.gameObject);
				item.transform.localPosition = Vector3.zero;
				yield return new WaitForSeconds(0.1f);
				item.aliveTimelen = 0.5f;
				Radar _move_line = item.gameObject.AddComponent<Radar>();
				// The angle falls between 65 and 89, since the int overload of Random.Range
				// excludes 90.
				_move_line.InitData(new Radar.RadarData() { time = 0.4f, Target = dst, Angle = UnityEngine.Random.Range(65, 90) });
				
			}
		}

		/// <summary>
		/// Finds the dog and its direct-child skinned mesh renderers once and caches them. After
		/// 0.6 seconds it sets their "_SColor" to a fixed tint, then after 0.2 seconds writes back
		/// the colour it read. Reading Renderer.material gives each renderer its own material
		/// instance.
		/// </summary>
		private IEnumerator SetSkinColor()
		{
			if (mine_dog == null)
			{
				mine_dog = GameObject.Find(CMD_Enum.BattlePet_mine.ToString());
				mesh_lists = UIHelper.FindComsInDirectChilren<SkinnedMeshRenderer>(mine_dog.transform);
			}
			yield return new WaitForSeconds(0.6f);
			Color _base_color = new Color();
			for (int i = 0; i < mesh_lists.Length; i++)
			{
				if (mesh_lists[i] != null)
				{
					Renderer _render = mesh_lists[i].gameObject.GetComponent<Renderer>();

					if (_render.material != null)
					{
						_base_color = _render.material.GetColor("_SColor");
						_render.material.SetColor("_SColor", new Color(131F / 255F, 106F / 255F, 106F / 255F));
					}
				}
			}
			yield return new WaitForSeconds(0.2f);
			for (int i = 0; i < mesh_lists.Length; i++)
			{
				if (mesh_lists[i] != null)
				{
					Renderer _render = mesh_lists[i].gameObject.GetComponent<Renderer>();
					if (_render.material != null)
					{
						_render.material.SetColor("_SColor", _base_color);
					}
				}
			}
		}

		#endregion

		#region 军训进度条相关
		/// <summary>
		/// Arguments: [0] current step, [1] total steps and [2] fly item count. Each call adds one
		/// to the proxy's curGroupNum and shows it, relabels line1 with text ID 1160, and turns the
		/// line on, creating the LineMoveCtr if needed.
		/// </summary>
		private bool ChallengePVP_LineMoveForSingle(object[] args)
		{
			if (!gameObject.activeInHierarchy || battleProxy() == null)
			{
				return true;
			}
			int _cur_step_num = (int)args[0];
			int _total_step_num = (int)args[1];
			int _fly_item_num = (int)args[2];
			roundName.text = ConvertDataMgr.GetTextByID("1160", string.Empty);
			battleProxy().curGroupNum++;
			roundNum.text = battleProxy().curGroupNum.ToString();
			if (null == lineMoveCtr)
			{
				lineMoveCtr = lineTrans.gameObject.AddComponent<LineMoveCtr>();
			}
			UIHelper.SetActive(true, lineTrans.gameObject);
			lineMoveCtr.SetLineForSingle(_cur_step_num, _total_step_num, _fly_item_num);
			return true;
        }
		#endregion

		#region 进度条
		/// <summary>
		/// 调用参数:是否暂停效果,颜色
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private bool LineMoveIsPause(object[] args)
		{
            setLine();
            if (!gameObject.activeInHierarchy || battleProxy() == null)
            {
                return true;
            }
            // The counter is refreshed from the proxy before the controller is re-initialised, so
            // it reads "current/total" whatever args carry.
            roundNum.text = battleProxy().curRoundNum + "/" + battleProxy().totalRoundNum;
            bool isPause = Convert.ToBoolean(args[0]);
            int _cur_index = (int)args[1];
			if (null == lineMoveCtr)
			{
				lineMoveCtr = lineTrans.gameObject.AddComponent<LineMoveCtr>();
			}
			lineMoveCtr.InitData(_cur_index ,640);
			UIHelper.SetActive(!isPause, lineTrans.gameObject);
			if (isPause)
			{
				if (null != lineMoveCtr)
				{
					lineMoveCtr.Reset(_cur_index, false);
				}
			}
			else
			{
				if (null != lineMoveCtr)
				{
					lineMoveCtr.Reset(_cur_index, true);
				}
			}
			return true;
		}
		#endregion

		#region 卡片牌组类型显示

		/// <summary>
		/// Arguments: [0] show flag and [1] the dog list. The tips object is created once under the
		/// root canvas from cardGroupTipsGO, so loadPrefab must have finished. Hiding returns right
		/// away; showing with a null or empty list leaves the previous content.
		/// </summary>
		private bool Battle_ShowGroupTips(object[] args)
		{
			bool IsShow = Convert.ToBoolean(args[0]);
			var _dog_data_list = (List<DogBattleData>)args[1];
			if(ui_battleGroupTips == null)
			{
				ui_battleGroupTips = UGUItools.createCompByPrefab<UI_BattleGroupTips>(cardGroupTipsGO, GameConfig.ROOT_CANVAS.gameObject, true, true);
			}
			UIHelper.SetActive(IsShow, ui_battleGroupTips.gameObject);
			if(!IsShow)
			{
				return true;
			}
			if (_dog_data_list != null && _dog_data_list.Count > 0)
			{
				CardGroupData _data = new CardGroupData();
				_data.battleScoreData = battleProxy().PlayerPetAttr.battleScoreData;
				// The effect data is looked up by the first dog's groupType but skipped when its
				// cardType is CT_INVALID; the tip text is set only when the lookup succeeds.
				var _group_param = _dog_data_list[0].cardType == Enum_CardType.CT_INVALID ? null : ConvertDataMgr.GetGroupEffectDataByType(_dog_data_list[0].groupType);
				if(_group_param != null)
				_data.tips = ConvertDataMgr.GetTextByID(_group_param.functionValue1, string.Empty);
				_data.dogDatas = _dog_data_list;
				if(_dog_data_list[0].groupType == Enum_CardType.CT_3_LINE_SAME_COLOR ||_dog_data_list[0].groupType == Enum_CardType.CT_4_LINE_SAME_COLOR)
				{
					_data.groupType = Enum_GroupType.Shunzi;
				}
				else if(_dog_data_list[0].groupType == Enum_CardType.CT_INVALID)
				{
					_data.groupType = Enum_GroupType.Group;
				}
				else
                    _data.groupType = Enum_GroupType.Group;

				ui_battleGroupTips.InitData(_data);
			}
			return true;
		}
		#endregion

		#region 回合数
		/// <summary>
		/// 更新回合数UI
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private bool UpdateRoundUI(object[] args)
		{
            DebugTool.LogGreen("更新回合数");
			setLine();
			if (null != lineMoveCtr)
			{
				lineMoveCtr.ResetTex();
			}
			roundNum.text =battleProxy().curRoundNum + "/" + battleProxy().totalRoundNum;
			return true;
        }
        #endregion
        #endregion
        #endregion

        #region 状态更新

        /// <summary>
        /// Asks every slot to refresh its action state.
        /// </summary>
        private bool ResetFunIconState(object[] args)
        {
            for(int i=0;i<canReleaseCardList.Count;i++)
            {
                canReleaseCardList[i].UpdateActionState();
            }
            return true;
        }
        #endregion

        #region 大招表现
        /// <summary>
        /// 特技表现，主要针对拉菲拉品种
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool PlaySpecialEffect(object[] args)
        {
            var dog_list = (List<DogBattleData>)args[0];
            if (dog_list[0].permutationType == Enum_FunEffectPermutationType.None ||
                dog_list[0].permutationType == Enum_FunEffectPermutationType.AllSingle)
            {//全单牌 || 不需要这个效果
                return true;
            }
            var _from_index = Convert.ToInt32(args[1]);
            int _end_index = dog_list[0].groupNum + _from_index;
            int _data_index = 0;
            for (int i = _from_index; i < _end_index; i++)
            {
                canReleaseCardList[i].PlaySpecialEffect(dog_list[_data_index]);
                _data_index++;
            }
            return true;
        }
        #endregion
        
        #region 军训逻辑
        /// <summary>
        /// 军训释放一张牌给按钮瞬移到军牌部分
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool ChallengePVP_FlyOneCard(object[] args)
        {
            if (!gameObject.activeInHierarchy)
            {
                return true;
            }
            ActionItemData _data = (ActionItemData)args[0];
            int _index = Convert.ToInt32(args[1]);
            FunEffectData _fun_data = (FunEffectData)args[2];
            var _item = UGUItools.createCompByPrefab<UI_BattleActionItem>(actionItemGo, m_leftCardParentTrans.gameObject, true);
            var _fun_type = _fun_data == null ? Enum_FunEffectType.None : _fun_data.funType;

            BattleActionDataUI _item_data = new BattleActionDataUI
            {
                itemData = _data,
                itemGO = actionItemGo,
                cardIndex = _index,
                isNeedShowSetEffect = true,
                funType = _fun_type
            };
            _item.InitData(_item_data);
            // The target x is 106 per slot counted from one, so slot 0 lands at 106 and slot 2 at
            // 318.
            Vector3 _to = new Vector3((106 * (_index + 1)), 0, 0);
            UIHelper.MoveTo(_item.gameObject, _to, _fly_wait_time, iTween.EaseType.linear, iTween.LoopType.none);

            _fly_index++;
            battleProxy().ResetCanReleaseData(false, _index, _data, _fun_data);
            TimerMgr.Register("Fly" + _fly_index, _fly_wait_time, delegate ()
            {
                if (_item != null)
                {
                    UnityEngine.Object.Destroy(_item.gameObject);
                    canReleaseCardList[_index].UpdataCanReleaseCards(_data, _fun_type);
                }
            }, null, null);
            return true;
        }

        private bool ChallengePVP_ShowRemove(object[] args)
        {
            for (int i = 0; i < canReleaseCardList.Count; i++)
            {
                canReleaseCardList[i].ShowOrHideRemove(true);
            }
            return true;
        }

        /// <summary>
        /// Arguments: [0] the slot, [1] the moves, and an optional [2] that defaults to true and
        /// decides whether that slot is cleared. Removal markers are hidden on every slot before
        /// the shifting coroutine restarts on the new list.
        /// </summary>
        private bool ChallengePVP_RemoveCardUI(object[] args)
        {
            if (!gameObject.activeInHierarchy)
            {
                return true;
            }
            if(groupEffectList.Count > 0)
            {
                UIHelper.DestroyAllChildren(Group1Trans);
                groupEffectList.Clear();
            }
            int cardIndex = Convert.ToInt32(args[0]);
            List<RemoveCardData> _remove_list = (List<RemoveCardData>)args[1];
            bool _is_need_remove = args.Length > 2 ? Convert.ToBoolean(args[2]) : true;
            if (_is_need_remove)
            {
                canReleaseCardList[cardIndex].DestroyCreateSkill();
            }
            for (int i = 0; i < canReleaseCardList.Count; i++)
            {
                canReleaseCardList[i].ShowOrHideRemove(false);
            }
            removeList = _remove_list;
            StopCoroutine("waitForRemove");
            StartCoroutine("waitForRemove");
           
            return true;
        }
        
        /// <summary>
        /// For each move with a non-negative source whose proxy slot holds action data, the source
        /// item slides by 106 times the slot distance over 0.16 seconds; after 0.17 seconds the
        /// target slot takes the data and the source is cleared. A move from 4 to 2 slides by -212.
        /// The proxy is updated only after all slides, then the list refresh and the random fly are
        /// dispatched 0.2 seconds later.
        /// </summary>
        private IEnumerator waitForRemove()
        {
            var remove_list = removeList;
            for (int i = 0; i < remove_list.Count; i++)
            {
                var _from = remove_list[i].fromIndex;
                if (_from >= 0)
                {
                    ActionItemData _data = battleProxy().PlayerCanReleaseCardDatas[_from].actionData;
                    if (_data != null)
                    {
                        var _to = remove_list[i].toIndex;
                        var _to_pos_x = 106 * (_to - _from);
                        UIHelper.MoveTo(canReleaseCardList[_from].GetActionItem().gameObject, new Vector2(_to_pos_x, canReleaseCardList[_from].GetActionItem().transform.localPosition.y), 0.16f, iTween.EaseType.linear, iTween.LoopType.none);
                        yield return new WaitForSeconds(0.17f);
                        canReleaseCardList[_to].InitActionItem(_data, true);
                        canReleaseCardList[_from].DestroyCreateSkill();
                        yield return new WaitForSeconds(0.01f);
                    }
                }
            }
            if (battleProxy() != null)
            {
                battleProxy().UpdateCanReleaseByRemove(remove_list);
            }
            yield return new WaitForSeconds(0.2f);
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_UpdataCanReleaseCardList.ToString()));
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_RandomFlyCard.ToString()));
        }

        private bool ChallengePVP_RemoveAllGroupCards(object[] args)
        {
            // args[0] lists the slot indexes to clear; group tips are removed first so none is
            // left pointing at a cleared slot.
            var _list = (List<int>)args[0];
            if(groupEffectList.Count > 0)
            {
                UIHelper.DestroyAllChildren(Group1Trans);
                groupEffectList.Clear();
            }
            for (int i = 0; i < _list.Count; i++)
            {
                canReleaseCardList[_list[i]].DestroyCreateSkill();
            }
            return true;
        }


        private bool ChallengePVP_UpdateRemoveNum(object[] args)
        {
            // args[0] is the new removal count, converted with Convert so any numeric boxed type
            // works.
            int nums = Convert.ToInt32(args[0]);
            UpdateRemoveNum(nums);
            return true;
        }

        #endregion




        /// <summary>
        /// Every subscription here has a matching RemoveEvent in GameOnDestroy; a handler added
        /// here must also be removed there, or the facade keeps calling this view after it is
        /// destroyed.
        /// </summary>
        protected override void GameAwake()
		{
            facade.AddEvent(Event_Enum.InitCanReleaseCardToUI.ToString(), InitCanReleaseCardToUI);
			facade.AddEvent(Event_Enum.DragCardToCanReleaseArea.ToString(), DragCardToCanReleaseArea);
			facade.AddEvent(Event_Enum.ResetCanReleaseCards.ToString(), ResetCanReleaseCards);
			facade.AddEvent(Event_Enum.BattleReadyStartOver.ToString(), BattleReadyStartOver);
			facade.AddEvent(Event_Enum.BattleOver.ToString(), BattleOver);
            facade.AddEvent(Event_Enum.ShowCardTypeEffectToUI.ToString(), ShowCardTypeEffectToUI);
			facade.AddEvent(Event_Enum.DestroyCardEffectFromUI.ToString(), DestroyCardEffectFromUI);
			facade.AddEvent(Event_Enum.StartOneRound.ToString(), StartOneRound);
            facade.AddEvent(Event_Enum.Battle_UpdateRoundUI.ToString(), UpdateRoundUI);
            facade.AddEvent(Event_Enum.ShowCardScaleEffect.ToString(), ShowCardScaleEffect);
			facade.AddEvent(Event_Enum.LineMoveIsPause.ToString(), LineMoveIsPause);
			facade.AddEvent(Event_Enum.Battle_ShowGroupTips.ToString(), Battle_ShowGroupTips);
            facade.AddEvent(Event_Enum.ShowPlayEffectToUI.ToString(), ShowPlayEffectToUI);

            
			facade.AddEvent (Event_Enum.Battle_PlaySpecialEffect.ToString (), PlaySpecialEffect);
			facade.AddEvent (Event_Enum.Battle_ResetFunIconState.ToString (), ResetFunIconState);
			facade.AddEvent(Event_Enum.Battle_ResetCardUI.ToString(), ResetDogCardUI);
			facade.AddEvent(Event_Enum.ChallengePVP_FlyOneCard.ToString(),ChallengePVP_FlyOneCard);
			facade.AddEvent(Event_Enum.ChallengePVP_ShowRemove.ToString(), ChallengePVP_ShowRemove);
			facade.AddEvent(Event_Enum.ChallengePVP_RemoveCardUI.ToString(), ChallengePVP_RemoveCardUI);
			facade.AddEvent(Event_Enum.ChallengePVP_RemoveAllGroupCards.ToString(), ChallengePVP_RemoveAllGroupCards);
            facade.AddEvent(Event_Enum.ChallengePVP_UpdateRemoveNum.ToString(), ChallengePVP_UpdateRemoveNum);
            facade.AddEvent(Event_Enum.ChallengePVP_UpdataCanReleaseCardList.ToString(), ChallengePVP_UpdataCanReleaseCardList);

            facade.AddEvent(Event_Enum.ChallengePVP_LineMoveForSingle.ToString(), ChallengePVP_LineMoveForSingle);
            facade.AddEvent(Event_Enum.ChallengePVP_ToGetFlyItem.ToString(), ChallengePVP_ToGetFlyItem);
            
            facade.AddEvent(Event_Enum.Battle_FlyTianShiEffect.ToString(), Battle_FlyTianShiEffect);
      
		}

		protected override void GameStart()
		{

		}

		protected override void GameUpdate()
		{

		}

		/// <summary>
		/// Besides unsubscribing, the tips object is destroyed explicitly, because it was created
		/// under the root canvas and not under this view.
		/// </summary>
		protected override void GameOnDestroy()
		{
			facade.RemoveEvent(Event_Enum.InitCanReleaseCardToUI.ToString(), InitCanReleaseCardToUI);
			facade.RemoveEvent(Event_Enum.DragCardToCanReleaseArea.ToString(), DragCardToCanReleaseArea);
			facade.RemoveEvent(Event_Enum.ResetCanReleaseCards.ToString(), ResetCanReleaseCards);
			facade.RemoveEvent(Event_Enum.BattleReadyStartOver.ToString(), BattleReadyStartOver);
			facade.RemoveEvent(Event_Enum.BattleOver.ToString(), BattleOver);
            facade.RemoveEvent(Event_Enum.ShowCardTypeEffectToUI.ToString(), ShowCardTypeEffectToUI);
			facade.RemoveEvent(Event_Enum.DestroyCardEffectFromUI.ToString(), DestroyCardEffectFromUI);
			facade.RemoveEvent(Event_Enum.StartOneRound.ToString(), StartOneRound);
            facade.RemoveEvent(Event_Enum.ShowCardScaleEffect.ToString(), ShowCardScaleEffect);
			facade.RemoveEvent(Event_Enum.LineMoveIsPause.ToString(), LineMoveIsPause);
			facade.RemoveEvent(Event_Enum.Battle_ShowGroupTips.ToString(), Battle_ShowGroupTips);
			facade.RemoveEvent(Event_Enum.ShowPlayEffectToUI.ToString(), ShowPlayEffectToUI);
            facade.RemoveEvent(Event_Enum.Battle_UpdateRoundUI.ToString(), UpdateRoundUI);
            facade.RemoveEvent(Event_Enum.Battle_ResetFunIconState.ToString(), ResetFunIconState);
            facade.RemoveEvent(Event_Enum.Battle_PlaySpecialEffect.ToString(), PlaySpecialEffect);
            facade.RemoveEvent(Event_Enum.Battle_ResetCardUI.ToString(), ResetDogCardUI);
            facade.RemoveEvent(Event_Enum.ChallengePVP_FlyOneCard.ToString(),ChallengePVP_FlyOneCard);
			facade.RemoveEvent(Event_Enum.ChallengePVP_ShowRemove.ToString(), ChallengePVP_ShowRemove);
			facade.RemoveEvent(Event_Enum.ChallengePVP_RemoveCardUI.ToString(), ChallengePVP_RemoveCardUI);
			facade.RemoveEvent(Event_Enum.ChallengePVP_RemoveAllGroupCards.ToString(), ChallengePVP_RemoveAllGroupCards);
            facade.RemoveEvent(Event_Enum.ChallengePVP_UpdateRemoveNum.ToString(), ChallengePVP_UpdateRemoveNum);
            facade.RemoveEvent(Event_Enum.ChallengePVP_UpdataCanReleaseCardList.ToString(), ChallengePVP_UpdataCanReleaseCardList);
            facade.RemoveEvent(Event_Enum.ChallengePVP_LineMoveForSingle.ToString(), ChallengePVP_LineMoveForSingle);
            facade.RemoveEvent(Event_Enum.ChallengePVP_ToGetFlyItem.ToString(), ChallengePVP_ToGetFlyItem);
            facade.RemoveEvent(Event_Enum.Battle_FlyTianShiEffect.ToString(), Battle_FlyTianShiEffect);
            cardGroupTipsGO = null;
            particleGO = null;
            tianShiGO = null;
            if (ui_battleGroupTips != null)
            {
                UnityEngine.Object.Destroy(ui_battleGroupTips.gameObject);
            }
        }

        /// <summary>
        /// Loads the three prefabs one after another from the UI bundle, each yield waiting for the
        /// previous load before the next starts.
        /// </summary>
        private IEnumerator loadPrefab()
        {
            string ui_bundle = Enum_Bundle.ui_bundle.ToString();
            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_BattleGroupTips", delegate (GameObject obj)
            {//卡牌类型
                cardGroupTipsGO = obj;
            }), string.Empty);

            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "E_particle", delegate (GameObject obj)
            {//军训技能粒子
                particleGO = obj;
            }), string.Empty);

            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "E_UI_tianshi03", delegate (GameObject obj)
            {
                tianShiGO = obj;
            }), string.Empty);
        }
    }
}
