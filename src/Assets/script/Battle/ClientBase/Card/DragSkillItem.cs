/*
 * Moves a dragged hand card with the pointer and resolves the drop. GameStart records the pointer
 * position at press and starts OnDrag, so Init must have supplied the canvas and data before the
 * first frame. OnDrag moves the card to the pointer each frame while the left button is held. On
 * each frame IsInBox refreshes the target slot index, the equipped flag and the open flag. On
 * release the card either snaps onto a release slot and dispatches DragToField, or shows a message
 * explaining the refusal. OnFinish then dispatches HideOrShowAllCards and destroys the dragged
 * object.
 */
using System.Collections;
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 手牌的拖拽表现
    /// </summary>
    public class DragSkillItem : ViewBasic
    {
        private Canvas m_Canvas;
        bool Success = false;
        ActionItemData actionData;
        int cardIndex;

        Vector2 xLimit;               //滑动的x范围  
        Vector2 yLimit;               //滑动的y范围 
        private UI_BattleCanReleaseActionDetial ui_battleCanReleaseDetial;

        //判断该手牌能不能释放
        bool isOpen = true;
        Enum_FunEffectType m_funType;


       Vector3 startMousePosition;
       Vector3 afterMousePosition;

       int canReleaseCardIndex;
       bool isInBox = false;
       bool isEquiped = false;


       //旋转欧拉角
       Quaternion targetRotation;
       Quaternion targetRotation1;
        float speed = 0.8f;
        float speed1 = 3f;
        /// <summary>
        /// 是否响应拖拽事件
        /// </summary>
        private bool is_can_drag = true;

        protected override void GameAwake() 
        {

        }

        protected override void GameStart()
        {
            startMousePosition = UIHelper.GetClickPos();
            StartCoroutine(OnDrag());
        }

        //初始化卡牌拖拽数据
        public void Init(Canvas canvas,ActionItemData itemData,int card_index,Enum_FunEffectType _fun)
        {
            this.actionData = itemData;
            this.m_Canvas = canvas;
            Success = false;
            cardIndex = card_index;
            m_funType = _fun;
            // A scene object named CanReleaseCard must exist and carry
            // UI_BattleCanReleaseActionDetial, or this line fails.
            ui_battleCanReleaseDetial = GameObject.Find("CanReleaseCard").GetComponent<UI_BattleCanReleaseActionDetial>();
            if(GetComponent<UI_BattleActionItem>() != null)
            {
                // The hand-item component is destroyed, so the dragged copy carries only the drag
                // behaviour.
                Destroy(GetComponent<UI_BattleActionItem>());
            }
        }

        //可释放的卡牌拖拽
        IEnumerator OnDrag()
        {
            if(is_can_drag)
            {
                // The card is repositioned once per frame, after rendering, for as long as the
                // left button stays down.
                while (Input.GetMouseButton(0))//判断鼠标左键是否被按下
                {
                    yield return new WaitForEndOfFrame();

                    if (is_can_drag)
                    {
                        // Both branches place the card under the pointer. The call is still made
                        // every frame because it updates isInBox, canReleaseCardIndex, isEquiped
                        // and isOpen, which the release logic reads.
                        bool is_in_box = IsInBox();//，检查是否在可释放的卡牌范围内

                        if (is_in_box)
                        {
                            Vector3 pos = UIHelper.PosScreen2Canvas(m_Canvas,UIHelper.GetClickPos(),transform);
                            transform.localPosition = new Vector3(pos.x, pos.y, 0f);
                        }
                        else
                        {
                            Vector3 pos = UIHelper.PosScreen2Canvas(m_Canvas, UIHelper.GetClickPos(),transform);
                            transform.localPosition = new Vector3(pos.x, pos.y, 0f);
                        }

                        if (battleProxy().SetCardState != Enum_DragTimeState.NoOutTime)
                        {
                            // The card is kept unrotated while the drag state is anything other
                            // than NoOutTime.
                            transform.localRotation = Quaternion.Euler(Vector3.zero);
                        }
                    }

                }

                // Success is set to true on the first release, so OnFinish takes the
                // destroy-with-event branch.
                if (!Success)
                {
                    afterMousePosition = UIHelper.GetClickPos();
                    is_can_drag = false;
                    Success = true;
                    // Compares the release point with the press point and may clear isInBox before
                    // the landing check.
                    checkIsUp();

                    // A card lands only if the slot is free, the slot is open, the release point
                    // is inside a slot and the state is NoOutTime. It is then snapped to the
                    // slot's screen position and announced with the card data, hand index, slot
                    // index and effect type.
                    if (!isEquiped && isOpen && isInBox && battleProxy().SetCardState == Enum_DragTimeState.NoOutTime)
                    {
                        UIHelper.GetAudioClipByName("Carddown", (clip) =>
                        {
                            BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, clip);
                        },"audio_bundle");

                        Vector3 new_pos = UIHelper.PosScreen2Canvas(m_Canvas, (Vector3)ui_battleCanReleaseDetial.canReleaseCardList[canReleaseCardIndex].CardScreenPos, transform);
                        transform.localPosition = new Vector3(new_pos.x, new_pos.y, 0f);
                        transform.localRotation = Quaternion.Euler(0f,0f,0f);

                        facade.DispatchEvent(new GameEvent(Event_Enum.DragToField.ToString(), actionData,cardIndex,canReleaseCardIndex,m_funType));

                    }
                    else if (!isOpen)
                    {
                        MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("343"));
                    
                    }
                    else if (battleProxy().SetCardState == Enum_DragTimeState.OutTime)
                    {
                        MessageBox.ShowTips(ConvertDataMgr.GetTextByID("344"), m_Canvas.gameObject);
                    }
                    else if(battleProxy().SetCardState == Enum_DragTimeState.Ready)
                    {
                        MessageBox.ShowTips(ConvertDataMgr.GetTextByID("345"), m_Canvas.gameObject);
                    }
                    StopCoroutine("OnDrag");
                }

                OnFinish();
            }
        }

        //放手结束，还原数据
        void OnFinish()
        {
            if (Success)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.HideOrShowAllCards.ToString(), null));
                Destroy(gameObject);
            }
            else
            {
                OniTweenComplete();
            }
        }

        void checkIsUp()
        {
            // Screen y grows upward. A release no higher than the press point is therefore treated
            // as outside every slot. For example, a press at y 120 and a release at y 90 give
            // isInBox = false.
            if (startMousePosition.y >= afterMousePosition.y)
            {
                isInBox = false;
            }
        }

        private bool IsInBox()
        {
            isInBox = ui_battleCanReleaseDetial.CheckIsInBox((Vector2)UIHelper.GetClickPos(), out canReleaseCardIndex,out isEquiped);
            // In DoublePVP every slot counts as open. In other modes the open flag is taken from
            // the slot that was hit.
            isOpen = (battleProxy().CurBattleType == Enum_BattleType.DoublePVP) ? true : ui_battleCanReleaseDetial.CheckIsOpen(canReleaseCardIndex);
            return isInBox;
        }

        /// <summary>
        /// 计算移动方向
        /// </summary>
        /// <param name="per_pos">移动前的点击位置</param>
        /// <param name="after_pos">移动后的点击位置</param>
        /// <param name="is_in_box">判断是否在该拖拽手牌内</param>
        Enum_DragDirection checkDragDirection(Vector3 per_pos,Vector3 after_pos,bool is_in_box)
        {
            // Inside a slot, horizontal movement takes priority: the card tilts to -10 pitch and
            // yaws ±10. Outside, vertical movement takes priority with pitches of 60 or 40.
            // RotateTowards turns at most speed or speed1 degrees per call, and equal points give
            // None.
            if(is_in_box)
            {
                targetRotation1 = Quaternion.Euler(new Vector3(-10f, transform.eulerAngles.y, 0f));
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation1, speed1);
                if (per_pos.x > after_pos.x)
                {
                    targetRotation = Quaternion.Euler(new Vector3(-10, -10, 0));
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, speed);

                    return Enum_DragDirection.Left;
                }
                else if (per_pos.x < after_pos.x)
                {
                    targetRotation = Quaternion.Euler(new Vector3(-10, 10, 0));
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, speed);

                    return Enum_DragDirection.Right;
                }
                else
                {
                    if (per_pos.y > after_pos.y)
                    {
                        return Enum_DragDirection.Down;
                    }

                    else if (per_pos.y < after_pos.y)
                    {
                        return Enum_DragDirection.Up;
                    }
                }

                return Enum_DragDirection.None;
                         
            }
            else
            {
                if (per_pos.y > after_pos.y)
                {
                    targetRotation = Quaternion.Euler(new Vector3(60, 0, 0));
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, speed1);

                    return Enum_DragDirection.Down;
                }

                else if (per_pos.y < after_pos.y)
                {
                    targetRotation = Quaternion.Euler(new Vector3(40, 0, 0));
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, speed1);

                    return Enum_DragDirection.Up;
                }
                else
                {
                    if (per_pos.x > after_pos.x)
                    {
                        return Enum_DragDirection.Left;
                    }

                    else if (per_pos.x < after_pos.x)
                    {
                        return Enum_DragDirection.Right;
                    }
                }

                return Enum_DragDirection.None;
            }

            
        }

        BattleProxy battleProxy()
        {
            // Unlike the bar controller, there is no HasCmd check here, so a battle proxy must be
            // registered while dragging.
            return (BattleProxy)facade.GetProxy(BattleCommand.NAME);
        }

        /// <summary>
        /// Restores the hand display and removes the dragged copy, the same way as the success
        /// path.
        /// </summary>
        void OniTweenComplete()
        {
            //HideOrShowAllCards 隐藏所有显示手牌,待类似卡牌自动归位时再显示回来
            facade.DispatchEvent(new GameEvent(Event_Enum.HideOrShowAllCards.ToString(), null));
            Destroy(gameObject);
            
        }
         
       
        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
           
        }
    }
}
