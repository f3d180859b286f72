/*
 * A battle hand-card slot that hosts one UI_BattleActionItem under its "skillItem" child. The item
 * is either created from the action prefab in createActionItem or adopted from an existing object
 * in SetActionItem. InitData must come first: it finds the parent transform and stores the prefab,
 * check point and slot index that createActionItem passes to the new item. A request to change
 * effect dragging made while no item exists is remembered in isEffectCanDrag and applied when an
 * item arrives. DestroyCreateAction empties the slot and marks it unequipped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_BattleCard : ViewBasic
    {

        //动作放置的位置
        private Transform actionItemParentTrans;
        private GameObject actionItem;
        private Transform checkPointTrans;

        public UI_BattleActionItem ui_battleActionItem;

        public BattleActionCardData battleCardData;
        private GameObject canClickEffect;
        private GameObject createActionItemGo;
        private int curCardIndex;

        /// <summary>
        /// Set when EffectCanDrag is called with no item present; it is consumed by SetActionItem
        /// or createActionItem.
        /// </summary>
        private bool isEffectCanDrag;

        #region monobehavirior func
        protected override void GameAwake()
        {


        }

        protected override void GameStart()
        {

        }
        
        /// <summary>
        /// Looks up the "skillItem" child only once; later calls keep the cached transform.
        /// </summary>
        private void initUI()
        {
            if (actionItemParentTrans == null)
            {
                actionItemParentTrans = transform.FindChild("skillItem");
            }
        }
#endregion
        /// <summary>
        /// 初始化相应Ui面板的数据
        /// </summary>
        /// <param name="data">数据传输用</param>
        /// <param name="action_item">动作牌预制件</param>
        /// <param name="check_point">检测点(Transform)</param>
        /// <param name="check_point_y">检测点y轴坐标</param>
        /// <param name="card_index">卡牌标号</param>
        public void InitData(BattleActionCardData data, GameObject action_item, Transform check_point, float check_point_y, int card_index)
        {
            if (actionItemParentTrans == null)
            {
                initUI();
            }
            
            
            // This slot index, not data.cardIndex, is the one given to items created here.
            curCardIndex = card_index;
            battleCardData = data;

            checkPointTrans = check_point;
            actionItem = action_item;
        }

        /// <summary>
        /// Only reparents; it does not record the item, normalise its transform or mark the card
        /// equipped.
        /// </summary>
        public void SetActionParent(GameObject _item)
        {
            _item.transform.SetParent(actionItemParentTrans);
        }

        /// <summary>
        /// Adopts the object: resets rotation, scale and position under the slot, caches its
        /// UI_BattleActionItem and marks the card equipped.
        /// </summary>
        public void SetActionItem(GameObject _item)
        {
            _item.transform.SetParent(actionItemParentTrans);
            _item.transform.rotation = Quaternion.Euler(Vector3.zero);
            _item.transform.localScale = Vector3.one;
            _item.transform.localPosition = Vector3.zero;
            ui_battleActionItem = _item.GetComponent<UI_BattleActionItem>();
            createActionItemGo = _item;
            battleCardData.isEquiped = true;
            // A deferred request is applied as (false, 1.0f, true), whatever arguments the
            // original EffectCanDrag call carried.
            if (isEffectCanDrag)
            {
                ui_battleActionItem.SetSpecialEffectDrag(false, 1.0f, true);
                isEffectCanDrag = false;
            }
        }

        /// <summary>
        /// Toggles raycastTarget on the item's Image, which decides whether the item receives
        /// pointer events; it does nothing with no item.
        /// </summary>
        public void CanDrag(bool is_can = true)
        {
            if(ui_battleActionItem != null)
            {
                ui_battleActionItem.gameObject.GetComponent<Image>().raycastTarget = is_can;
            }
        }

        /// <summary>
        /// With an item, the setting is applied at once; without one, only the flag is set.
        /// </summary>
        public void EffectCanDrag(bool is_can = false, float wait_time = 0, bool is_special_effect_drag = true)
        {
            if (ui_battleActionItem != null)
            {
                ui_battleActionItem.SetSpecialEffectDrag(is_can, wait_time, is_special_effect_drag);
                isEffectCanDrag = false;
            }
            else
            {
                isEffectCanDrag = true;
            }
        }

        /// <summary>
        /// The score always comes from the battle proxy's PlayerPetAttr, so this needs the battle
        /// command registered.
        /// </summary>
        public void createActionItem(ActionItemData _data)
        {
            UI_BattleActionItem _item = UGUItools.createCompByPrefab<UI_BattleActionItem>(actionItem, actionItemParentTrans.gameObject,false,false);
            _item.transform.localPosition = Vector3.zero;
            _item.transform.localScale = Vector3.one;
            _item.transform.rotation = Quaternion.Euler(Vector3.zero);
            // A pending drag request reaches the new item as isSpecialEffectDrag and is cleared
            // below.
            _item.InitData(new BattleActionDataUI() {
                itemData = _data,
                dragPoint = checkPointTrans,
                itemGO = actionItem,
                cardIndex = curCardIndex,
                isNeedShowSetEffect = false,
                isSpecialEffectDrag = isEffectCanDrag,
            });

            createActionItemGo = _item.gameObject;
            battleCardData.isEquiped = true;

            Color tips_tex_color;
            Color tips_score_color;

            DogBattleData _dog_data = new DogBattleData(_data.petMotion, _data.curLevel, 0);

            int score = ConvertDataMgr.GetActionScoreByType(getBattleProxy().PlayerPetAttr.battleScoreData, _dog_data, out tips_tex_color, out tips_score_color);
            _item.ChangeScore(score, tips_tex_color, tips_score_color);

            _item.name = _data.petMotion.id;
            isEffectCanDrag = false;
            ui_battleActionItem = _item;
        }

        /// <summary>
        /// _id is cast directly to Enum_FunEffectType; nothing happens while the slot is empty.
        /// </summary>
        public void SetSpecialEffect(int _id)
        {
            if (ui_battleActionItem != null)
            {
                ui_battleActionItem.InitCardByEffectType((Enum_FunEffectType)_id);
            }
        }
       
        private BattleProxy getBattleProxy()
        {
            return (BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME);
        }

        /// <summary>
        /// Destroys every child of skillItem, not only the tracked item.
        /// </summary>
        public void DestroyCreateAction()
        {
            UIHelper.DestroyAllChildren(actionItemParentTrans);

            battleCardData.isEquiped = false;
            ui_battleActionItem = null;
        }

        public void HideOrShowCreateAction(bool is_show)
        {
            if(createActionItemGo != null)
                UIHelper.SetActive(is_show, createActionItemGo);
        }
        #region monobehavior

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {

        }

#endregion    

    }

    /// <summary>
    /// The constructor leaves actionData null; callers assign it separately.
    /// </summary>
    public class BattleActionCardData
    {
        public int cardIndex;
        public bool isOpen;
        public bool isEquiped;
        public ActionItemData actionData;

        public BattleActionCardData(int index, bool is_open, bool is_equiped)
        {
            cardIndex = index;
            isOpen = is_open;
            isEquiped = is_equiped;
        }
    }

}
