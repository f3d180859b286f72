/*
 * One card slot in the battle's row of releasable cards. It holds a
 * BattleCanReleaseActionCardData, builds or reuses a UI_BattleActionItem child under
 * scaleParent/itemParent, and shows that item's score from ConvertDataMgr.GetActionScoreByType. A
 * group effect or special effect requested before the item exists is parked in fields and handed
 * to the item the next time InitActionItem runs, and those fields are cleared once consumed.
 * CheckIsInBox tests a screen x against a horizontal range that is computed lazily from the card's
 * RectTransform and widened for the end slots. InitData has to run before the other methods,
 * because it looks up the child transforms they use.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// Per-slot state; cardIndex also indexes PlayerCanReleaseDogList in GetDogData and is what
    /// CheckIsInBox reports.
    /// </summary>
    public class BattleCanReleaseActionCardData
    {
        public int cardIndex;
        public bool isOpen;
        /// <summary>
        /// Set to true when InitActionItem creates an item, and set back to false by
        /// DestroyCreateSkill.
        /// </summary>
        public bool isEquiped;//是否有技能存在

        public int extraScore;

        public ActionItemData actionData;
        public FunEffectData funEffectData;

        /// <summary>
        /// Both data arguments are optional; a null funEffectData makes InitData treat the card's
        /// fun type as None.
        /// </summary>
        public BattleCanReleaseActionCardData(int index,bool is_open,bool is_equiped,ActionItemData action_data=null,FunEffectData fun_data=null)
        {
            cardIndex = index;
            isOpen = is_open;
            isEquiped = is_equiped;
            actionData = action_data;
            funEffectData = fun_data;
        }
    }

    public class CardEffectArgs :IData
    {
        public bool isReadyStart;
        public List<DogBattleData> petActionList = new List<DogBattleData>();
    }

    public class UI_BattleCanReleaseCard : ViewBasic
    {

        /// <summary>
        /// Taken from GameConfig.CANVAS in InitData; its worldCamera turns the card's world
        /// position into a screen point in getXYLimit.
        /// </summary>
        private UnityEngine.Canvas m_Canvas;

        //计算用
        private Vector2 xLimit;
        private Vector2 yLimit;
        public BattleCanReleaseActionCardData curCardData;

        private GameObject actionItemGO;
        private Transform itemParentTrans;
        public Transform effectParentTrans;
        private UI_BattleActionItem ui_battleActionItem;
        private Transform checkPointTrans;
        /// <summary>
        /// The card centre in screen pixels, written only by getXYLimit, so it stays unset until
        /// CheckIsInBox first computes the limits.
        /// </summary>
        public Vector2 CardScreenPos;
        public int curIndex;

        private Transform scaleParentTrans;

        /// <summary>
        /// card_index 0 marks the first slot and 5 the last; getXYLimit widens the hit range
        /// outward for these two.
        /// </summary>
        private bool is_first, is_end;//是否是第一个和最后一个

        private Enum_FunEffectType m_funType = Enum_FunEffectType.None;

        private Animation _animation;
        private Enum_GroupType _group_type;

        //是否需要创建组合效果
        private bool is_need_create_group;
        /// <summary>
        /// Set when PlaySpecialEffect arrives while no item exists; effectDogData carries the dog
        /// data that the item later receives.
        /// </summary>
        private bool isNeedPlaySpecialEffect;
        private DogBattleData effectDogData;

        /// <summary>
        /// If an item already exists, this only refreshes its score and group highlight, or
        /// destroys it when the new data has no action. If there is no item, one is created only
        /// when the data has an action.
        /// </summary>
        public void InitData( BattleCanReleaseActionCardData _data, GameObject action_item, Transform check_point, float check_point_y, int card_index,bool is_show_effect = true)
        {
            m_funType = Enum_FunEffectType.None;
            scaleParentTrans = transform.FindChild("scaleParent");
            m_Canvas = GameConfig.CANVAS;
            itemParentTrans = scaleParentTrans.FindChild("itemParent");
            effectParentTrans = scaleParentTrans.FindChild("EffectParent");

            curIndex = _data.cardIndex;

            checkPointTrans = check_point;
            curCardData = _data;
            actionItemGO = action_item;

            // card_index only decides first/last; the slot's identity comes from _data.cardIndex.
            if (card_index == 0)
            {
                is_first = true;
            }
            else if (card_index == 5)
            {
                is_end = true;
            }

            if (ui_battleActionItem != null)
            {
                if (_data.actionData == null)
                {
                    DestroyCreateSkill();
                    return;
                }
                // The reuse path scores against the live battle dog entry for this slot, while
                // InitActionItem scores against a freshly built DogBattleData.
                DogBattleData _dog_data = GetDogData();
                Color tips_tex_color;
                Color tips_score_color;
                int score = ConvertDataMgr.GetActionScoreByType(GetScoreData(), _dog_data, out tips_tex_color, out tips_score_color);
                ui_battleActionItem.ChangeScore(score, tips_tex_color, tips_score_color);

                // A dog with no valid group type loses any pending or shown group highlight.
                if (_dog_data.groupType == Enum_CardType.CT_INVALID)
                {
                    _group_type = Enum_GroupType.Null;
                    ui_battleActionItem.ResetGroupEffect();
                }
            }
            else if (_data.actionData != null)
            {
                // The stored int funType is cast to the enum; InitActionItem then passes it to the
                // item as funType.
                m_funType = _data.funEffectData == null ? Enum_FunEffectType.None : (Enum_FunEffectType)_data.funEffectData.funType;
                InitActionItem(_data.actionData, is_show_effect);
                
            }
        }

        /// <summary>
        /// Picks the score source by which command is registered: battle first, then the help
        /// panel, otherwise a default BattleScoreData.
        /// </summary>
        private BattleScoreData GetScoreData()
        {
            if (Facade.instance.HasCmd(BattleCommand.NAME))
                return battleProxy().PlayerPetAttr.battleScoreData;
            if (Facade.instance.HasCmd(UI_HelpDescribePanelCommand.NAME))
                return helpDestribeProxy().scoreData;
            return new BattleScoreData();
        }

        /// <summary>
        /// Returns null unless the battle command is registered.
        /// </summary>
        private DogBattleData GetDogData()
        {
            if (Facade.instance.HasCmd(BattleCommand.NAME))
                return battleProxy().PlayerCanReleaseDogList[curCardData.cardIndex];

            return null;

        }

        /// <summary>
        /// Sets the fun type, then re-runs InitActionItem with effects shown; this creates the item
        /// if the slot is empty.
        /// </summary>
        public void UpdataCanReleaseCards(ActionItemData _data, Enum_FunEffectType _fun_type)
        {
            m_funType = _fun_type;
            InitActionItem(_data);
        }

        private BattleProxy battleProxy()
        {
            return (BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME);
        }
        private UI_HelpDescribePanelProxy helpDestribeProxy()
        {
            return (UI_HelpDescribePanelProxy)Facade.instance.GetProxy(UI_HelpDescribePanelCommand.NAME);
        }

        /// <summary>
        /// Example: with the card centre at screen x 500 and a width of 120, the range is 440..560;
        /// for the first slot it becomes 340..560, and for the last 440..660. Only x is computed.
        /// </summary>
        private void getXYLimit()
        {
            RectTransform _trans = GetComponent<RectTransform>();
            Vector2 _size = _trans.sizeDelta;

            Vector3 worldSpace = m_Canvas.worldCamera.WorldToScreenPoint(transform.position);
            CardScreenPos = worldSpace;
            float _xMin = worldSpace.x - _size.x / 2;
            float _xMax = worldSpace.x + _size.x / 2;
            if (is_first)
            {
                _xMin -= 100;
            }
            else if (is_end)
            {
                _xMax += 100;
            }
            xLimit = new Vector2(_xMin, _xMax);
        }

        public bool CheckIsInBox(Vector2 pos,out int _index)
        {
            // A zero vector means the limits have not been computed; after the first call they are
            // cached, so later movement of the card does not change them.
            if (xLimit == Vector2.zero)
            {
                getXYLimit();
            }
            // _index is always the card index, even when the point misses and the method returns
            // false.
            _index = curCardData.cardIndex;
            if (pos.x >= xLimit.x && pos.x <= xLimit.y)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// With timescale off, the "UI_battle_card_scale" clip runs through the
        /// UIHelper.PlayAnimation coroutine; otherwise the Animation plays its default clip.
        /// </summary>
        public void startPlayAnim(bool is_use_timescale = true)
        {
            _animation = scaleParentTrans.GetComponent<Animation>();
            _animation.enabled = true;
            if ( !is_use_timescale)
                StartCoroutine(UIHelper.PlayAnimation(_animation,"UI_battle_card_scale", is_use_timescale));
            else
                _animation.Play();
        }

        /// <summary>
        /// With an item present, the effect shows at once and the stored type is cleared; without
        /// one, the type stays stored and InitActionItem passes it as groupType.
        /// </summary>
        public void ShowAddInGroupEffect(Enum_GroupType _type)
        {
            _group_type = _type;
            if (ui_battleActionItem != null)
            {
                _group_type = Enum_GroupType.Null;
                if (_type == Enum_GroupType.Group)
                    ui_battleActionItem.ShowGroupEffect();
                else if (_type == Enum_GroupType.Shunzi)
                    ui_battleActionItem.ShowShunziEffect();
            }
            
        }

        public void ShowDragEffect()
        {
            if (ui_battleActionItem != null)
            {
                ui_battleActionItem.ShowAddInEffect();
            }
        }

        /// <summary>
        /// Uses the same deferral: the flag is passed on as isNeedShowGroupEffect when the item is
        /// next initialised.
        /// </summary>
        public void CreatePlayGroupEffect()
        {
            if (ui_battleActionItem != null)
            {

                is_need_create_group = false;
                ui_battleActionItem.CreateGroupEffect();
            }
            else
                is_need_create_group = true;
        }

        public void DestroyEffect()
        {
            if (ui_battleActionItem != null)
            {
                ui_battleActionItem.DestroyAddInEffects();
            }
        }

        public UI_BattleActionItem GetActionItem()
        {
            return ui_battleActionItem;
        }

        /// <summary>
        /// Empties itemParent and resets every pending effect field, so a later InitActionItem
        /// starts from a clean slot.
        /// </summary>
        public void DestroyCreateSkill()
        {
            UIHelper.DestroyAllChildren(itemParentTrans);
            curCardData.isEquiped = false;
            ui_battleActionItem = null;
            m_funType = Enum_FunEffectType.None;
            _group_type = Enum_GroupType.Null;
            is_need_create_group = false;
            isNeedPlaySpecialEffect = false;
            _group_type = Enum_GroupType.Null;
            effectDogData = null;
        }

        /// <summary>
        /// Only reparents the object and zeroes its local position; isEquiped and the pending
        /// effect fields are left unchanged.
        /// </summary>
        public void SetActionItem(GameObject go, ActionItemData data,bool is_show_effect = false)
        {
            go.transform.SetParent(itemParentTrans);
            go.transform.localPosition = Vector3.zero;
            ui_battleActionItem = go.transform.GetComponent<UI_BattleActionItem>();
        }

        //创建动作技能牌
        public void InitActionItem(ActionItemData _data, bool is_show_effect = true)
        {
            BattleActionDataUI ui_data;

            // Creation path: clones the action prefab under itemParent and normalises its
            // transform.
            if (ui_battleActionItem == null)
            {
                UI_BattleActionItem _item = UGUItools.createCompByPrefab<UI_BattleActionItem>(actionItemGO, itemParentTrans.gameObject,true,false);
                _item.isCanDrag = false;
                // Removes the clone's own Image graphic; together with isCanDrag being false, this
                // copy is not set up for dragging.
                Destroy(_item.GetComponent<Image>());
                _item.transform.rotation = Quaternion.Euler(Vector3.zero);
                _item.transform.localPosition = Vector3.zero;
                _item.transform.localScale = Vector3.one;

                ui_data = new BattleActionDataUI() {
                    itemData = _data,
                    dragPoint = checkPointTrans,
                    itemGO = actionItemGO,
                    cardIndex = curCardData.cardIndex,
                    isNeedShowSetEffect = is_show_effect,
                    isNeedShowGroupEffect = is_need_create_group,
                    groupType = _group_type,
                    funType = m_funType,
                    isNeedSpecialEffect = isNeedPlaySpecialEffect,
                    dogData = effectDogData,
                };
                _item.InitData(ui_data);


                // Pending effects are one-shot: once handed to the item they are cleared, so a
                // later refresh does not replay them.
                is_need_create_group = false;
                isNeedPlaySpecialEffect = false;
                _group_type = Enum_GroupType.Null;
                effectDogData = null;
                ui_battleActionItem = _item;
                curCardData.isEquiped = true;
            }
            else
            {
                ui_data = new BattleActionDataUI()
                {
                    itemData = _data,
                    dragPoint = checkPointTrans,
                    itemGO = actionItemGO,
                    cardIndex = curCardData.cardIndex,
                    isNeedShowSetEffect = is_show_effect,
                    isNeedShowGroupEffect = is_need_create_group,
                    groupType = _group_type,
                    funType = m_funType,
                    isNeedSpecialEffect = isNeedPlaySpecialEffect,
                    dogData = effectDogData,
                };
                ui_battleActionItem.InitData(ui_data);

                is_need_create_group = false;
                _group_type = Enum_GroupType.Null;
                isNeedPlaySpecialEffect = false;
                effectDogData = null;
            }

            Color tips_tex_color;
            Color tips_score_color;

            // The fun type here comes from curCardData.funEffectData, not from m_funType, so
            // UpdataCanReleaseCards' argument does not affect the score.
            DogBattleData _dog_data = new DogBattleData(_data.petMotion,_data.curLevel,0);
            _dog_data.funType = curCardData.funEffectData == null ? Enum_FunEffectType.None : (Enum_FunEffectType)curCardData.funEffectData.funType;

            int score = ConvertDataMgr.GetActionScoreByType(GetScoreData(), _dog_data, out tips_tex_color, out tips_score_color);
            ui_battleActionItem.ChangeScore(score, tips_tex_color, tips_score_color);

            // The item object is named after the motion id.
            ui_battleActionItem.name = _data.petMotion.id.ToString();
        }
        /// <summary>
        /// 改变技能特殊效果状态
        /// </summary>
        public void UpdateActionState()
        {
            if (ui_battleActionItem != null)
            {
                ui_battleActionItem.changeByFunEffectType();
            }
        }

        /// <summary>
        /// effectDogData is kept even when the effect plays at once; it is cleared by the next
        /// InitActionItem or by DestroyCreateSkill.
        /// </summary>
        public void PlaySpecialEffect(DogBattleData _dog_data)
        {
            effectDogData = _dog_data;
            if(ui_battleActionItem != null)
            {
                isNeedPlaySpecialEffect = false;
                ui_battleActionItem.PlaySpecialEffect(_dog_data);
            }
            else
            {
                isNeedPlaySpecialEffect = true;
            }
        }

        /// <summary>
        /// Does nothing while the slot has no item.
        /// </summary>
        public void ShowOrHideRemove(bool is_show = false)
        {
            if (ui_battleActionItem != null)
            {
                ui_battleActionItem.ShowOrHideRemove(is_show);
            }
        }

        #region monobehavior func
        protected override void GameAwake()
        {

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
#endregion

    }

}
