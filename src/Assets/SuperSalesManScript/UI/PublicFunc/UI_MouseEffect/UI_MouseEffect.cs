/*
 * Screen-touch feedback layer that listens on the facade for three events. The first spawns a
 * touch-screen effect at the click point. The second clones a one-shot click effect from a hidden
 * template and hands it to DelayDestroy. The third starts or stops a gesture effect based on a
 * boolean argument; while running, that effect follows the click point every frame. Templates are
 * found among the children in GameAwake, where the listeners are registered, and the listeners are
 * removed in GameOnDestroy.
 */
using UnityEngine;
using melbeVo;

namespace melbeVo
{
    public class UI_MouseEffect : ViewBasic
    {
        private ClientPet m_Pet;
        /// <summary>
        /// 主界面Canvas射线
        /// </summary>
        private Ray m_Ray;
        /// <summary>
        /// 碰撞体碰撞信息
        /// </summary>
        private RaycastHit m_HitInfo;
        /// <summary>
        /// 抚摸效果
        /// </summary>
        private Transform m_GestureEffect;
        /// <summary>
        /// 点击宠物效果
        /// </summary>
        private Transform m_ClickEffect;
        /// <summary>
        /// 根Canvas，用于坐标转换
        /// </summary>
        private Canvas m_Canvas;
        /// <summary>
        /// 触屏特效节点
        /// </summary>
        private Transform m_TouchScreenEffectNode;
        /// <summary>
        /// 正在播放的抚摸效果预制体（重用特效）
        /// </summary>
        private Transform m_PlayingGestureEffect;

        protected override void GameAwake()
        {
            // The templates are hidden so only their clones show. If a named child is missing,
            // these calls throw.
            m_GestureEffect = transform.FindChild("fumo_effect");
            m_GestureEffect.gameObject.SetActive(false);
            m_ClickEffect = transform.FindChild("click_effect");
            m_ClickEffect.gameObject.SetActive(false);
            m_TouchScreenEffectNode = transform.FindChild("touchScreenEffectNode");
            m_Canvas = GameConfig.ROOT_CANVAS;

            m_PlayingGestureEffect = null;
            facade.AddEvent(Event_Enum.Pet_PlayStopGestureEffect.ToString(), EventPlayStopGestureEffect);
            facade.AddEvent(Event_Enum.Home_PlayClickPetAnimalEffect.ToString(), EventPlayClickPetAnimalEffect);
            facade.AddEvent(Event_Enum.Home_PlayTouchScreenEffect.ToString(), EventPlayTouchScreenEffect);
        }

        bool EventPlayTouchScreenEffect(params object[] args)
        {
            // The click's screen point is converted into the effect node's canvas space, and the
            // effect gets a Time of 1.
            EffectHelper.PlayFx(new EffectHelper.EffectData()
            {
                Bundle = Enum_Bundle.ui_bundle.ToString(),
                Prefab = "E_UI_touch",
                Pos = UIHelper.PosScreen2Canvas(m_Canvas, UIHelper.GetClickPos(), m_TouchScreenEffectNode),
                Time = 1f,
                Parent = m_TouchScreenEffectNode,
            });
            return true;
        }

        bool EventPlayStopGestureEffect(params object[] args)
        {
            // With no argument, the call acts as a stop.
            bool isPlay = false;
            if (args != null && args.Length > 0)
            {
                isPlay = (bool)args[0];
            }
            // Any running gesture effect is destroyed first, so at most one exists; a play request
            // replaces it with a fresh clone.
            if (m_PlayingGestureEffect != null)
            {
                m_PlayingGestureEffect.gameObject.SetActive(false);
                Destroy(m_PlayingGestureEffect.gameObject);
            }
            if (isPlay)
            {
                // Cloned from the hidden template and placed under the same parent, then reset to
                // zero rotation and unit scale before being moved to the click.
                m_PlayingGestureEffect = Instantiate(m_GestureEffect);
                m_PlayingGestureEffect.name = "GestureEffect";
                m_PlayingGestureEffect.SetParent(m_GestureEffect.parent);
                m_PlayingGestureEffect.localRotation = Quaternion.Euler(Vector3.zero);
                m_PlayingGestureEffect.localScale = Vector3.one;
                m_PlayingGestureEffect.localPosition = UIHelper.PosScreen2Canvas(m_Canvas, UIHelper.GetClickPos(), m_PlayingGestureEffect);
                m_PlayingGestureEffect.gameObject.SetActive(true);
            }
            return true;
        }

        bool EventPlayClickPetAnimalEffect(params object[] args)
        {
            Transform newGE = Instantiate(m_ClickEffect);
            newGE.name = "ClickEffect";
            newGE.SetParent(m_ClickEffect.parent);
            newGE.localRotation = Quaternion.Euler(Vector3.zero);
            newGE.localScale = Vector3.one;
            newGE.localPosition = UIHelper.PosScreen2Canvas(m_Canvas, UIHelper.GetClickPos(), newGE);
            newGE.gameObject.SetActive(true);
            // Each click gets its own clone, handed to DelayDestroy with 1 so it is removed later.
            DelayDestroy.Add(newGE, 1);
            return true;
        }

        protected override void GameStart()
        {
           
        }

        protected override void GameUpdate()
        {
            // Keeps the gesture effect under the finger. After a stop, the field still holds the
            // destroyed object; Unity's null comparison reports it as null once destruction
            // completes, which ends these updates.
            if (m_PlayingGestureEffect != null && m_Canvas != null)
            {
                m_PlayingGestureEffect.localPosition = UIHelper.PosScreen2Canvas(m_Canvas, UIHelper.GetClickPos(), m_PlayingGestureEffect);
            }
        }

        protected override void GameOnDestroy()
        {
            // Removes the same three handlers registered in GameAwake, so events no longer reach a
            // destroyed view.
            facade.RemoveEvent(Event_Enum.Pet_PlayStopGestureEffect.ToString(), EventPlayStopGestureEffect);
            facade.RemoveEvent(Event_Enum.Home_PlayClickPetAnimalEffect.ToString(), EventPlayClickPetAnimalEffect);
            facade.RemoveEvent(Event_Enum.Home_PlayTouchScreenEffect.ToString(), EventPlayTouchScreenEffect);
        }
    }
}
