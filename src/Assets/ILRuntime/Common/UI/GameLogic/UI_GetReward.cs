/*
 * Base reward popup. InitData positions the content, sets the title and, when there are drops,
 * loads the card prefab and spawns one card every 0.1 s. With isAutoQuit, GameUpdate counts down
 * quitTime, dispatching GetReward_UpdateCountTime about each second and calling Leave at the end.
 * Leave closes directly, or starts a fly effect toward a target or upward and waits for
 * GetReward_Fly_Started. _leave then removes the UI_GetReward command, dispatches GetReward_Over,
 * runs btn1CallBack except for TrainGame, and destroys the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CoreGameLib;
using System;
using UnityEngine.UI;
using LitJson;

namespace melbeVo
{
    public class UI_GetReward : ViewBasic
    {  

        /// <summary>
        /// Set by InitData when isAutoQuit is on. GameUpdate counts only while it is true, and
        /// subclasses clear it to stop the automatic Leave.
        /// </summary>
        public bool is_start = false;
        /// <summary>
        /// Seconds since the countdown started, compared against total_time.
        /// </summary>
        private float delta_time = 0;

        public GameObject cardItem;
        public Animator m_animator;
        private Transform m_uiTrans;
        public Transform m_contentTrans;
        public RectTransform cardScrollTrans;
        public Transform cardGridTrans;
        public Transform flyPointTrans;//对应的飞的位置节点
        private Text titleTex;
        private GameObject m_titleBgGo;

        /// <summary>
        /// Points at the same list as datas after InitData; passed to the fly effects.
        /// </summary>
        private List<dropData> drops = new List<dropData>();

        public List<UI_BattleResultCardItem> m_cardItemList = new List<UI_BattleResultCardItem>();
        public List<dropData> datas = new List<dropData>();

        public GetRewardData m_GetRewardData;

        private string content;

        /// <summary>
        /// cur_down_time is the value sent to listeners; cur_delta_time builds up until a whole
        /// second has passed.
        /// </summary>
        private float cur_down_time = 0;
        private float cur_delta_time = 0;

        private float total_time = 2f;

        protected override void GameAwake()
        {
  
            initUI();

        }
        
        void initUI()
        {
            m_animator = GetComponent<Animator>();
            m_uiTrans = transform.FindChild("UI");
            m_contentTrans = m_uiTrans.FindChild("content");
            cardScrollTrans = m_contentTrans.FindChild("cardScroll").GetComponent<RectTransform>();
            flyPointTrans = cardScrollTrans.FindChild("flyPoint");
            cardGridTrans = cardScrollTrans.FindChild("Grid");
            titleTex = cardScrollTrans.FindChild("cardTitle").GetComponent<Text>();
            m_titleBgGo = cardScrollTrans.FindChild("Image").gameObject;

            // Clears any cards left in the prefab's grid.
            UIHelper.DestroyAllChildren(cardGridTrans);
            
        }

        public override void InitData(IData data)
        {
            UIHelper.SetActive(true, gameObject);

            GetRewardData enter_data = data as GetRewardData;
            m_GetRewardData = enter_data;
            datas.Clear();


            m_contentTrans.transform.localPosition = enter_data.pos;

            // datas and drops both refer to the caller's drop_list from here on.
            datas = m_GetRewardData.drop_list;
            drops = datas;

            if (!string.IsNullOrEmpty(enter_data.title_content))
            {        
                titleTex.text = enter_data.title_content;
                // A non-empty title is turned on only for CommonReward; other types keep the
                // title's current active state.
                if (m_GetRewardData.enterType == Enum_RewardEnterType.CommonReward)
                {
                    UIHelper.SetActive(true, titleTex.gameObject, m_titleBgGo);
                }

            }
            else
            {
                UIHelper.SetActive(false, titleTex.gameObject, m_titleBgGo);
            }

            if (datas != null && datas.Count > 0)
            {
                CommonDataMgr.GetBundlePrefab(Enum_Bundle.ui_bundle.ToString(), "UI_BattleResultCardItem", (obj) =>
                {
                    cardItem = obj;
                    // The prefab loads asynchronously. Cards are created only if the view still
                    // exists and is active, because Unity cannot start a coroutine on an inactive
                    // object.
                    if (this!=null && this.gameObject!=null && gameObject.activeInHierarchy )
                    {
                        StartCoroutine(initCards());
                    }
                });
            }

            if (enter_data.isAutoQuit)
            {
                // Example: with quitTime 5 the display starts at 5, drops by one about every
                // second, and Leave runs once 5 s have passed in total.
                cur_down_time = m_GetRewardData.quitTime;
                total_time = m_GetRewardData.quitTime;
                is_start = true;
            }

        }

        IEnumerator initCards()
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiangli);

            UIHelper.SetActive(true,cardScrollTrans.gameObject);
            UIHelper.DestroyAllChildren(cardGridTrans);
            

            if (cardGridTrans != null)
            {
                // Training entries wait an extra 0.1 s before the first card.
                if (m_GetRewardData.enterType == Enum_RewardEnterType.TrainDance || m_GetRewardData.enterType == Enum_RewardEnterType.TrainGame)
                {
                    yield return new WaitForSeconds(0.1f);
                }

                var card_list = m_GetRewardData.drop_list;
                // One card per 0.1 s, each kept in m_cardItemList.
                for (int i = 0; i < card_list.Count; i++)
                {
                    var _data = createOneCard(card_list[i], cardGridTrans.gameObject);
                    m_cardItemList.Add(_data);
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

        public UI_BattleResultCardItem createOneCard( dropData data, GameObject parent)
        {
            var item = UIHelper.CreateOnePrefab<UI_BattleResultCardItem>(cardItem, parent);
            UIHelper.SetActive(true, item.gameObject);
            item.InitData(data, true);

            if (m_GetRewardData.isChangeLayer)
            {
                item.changeLayer();
            }

            // Cards pop in: they spawn at 1.7x and shrink to 1x over 0.2 s.
            item.transform.localScale = Vector3.one * 1.7f;
            UIHelper.ScaleTo(item.gameObject, Vector3.one, 0.2f, iTween.EaseType.linear);
            return item;
        }

        protected override void GameStart()
        {
            Facade.instance.AddEvent(Event_Enum.GetReward_Fly.ToString(), Fly);
        }

        /// <summary>
        /// External leave request: stops the countdown, resets the timer and closes. For isFlyToUp
        /// it first starts the upward fly effect, and close then waits for GetReward_Fly_Started
        /// when there are drops.
        /// </summary>
        private bool Fly(object[] args)
        {
            DebugTool.LogGreen("注销之前执行飞的效果！");
            is_start = false;
            delta_time = 0;
            total_time = m_GetRewardData.quitTime;
            if (m_GetRewardData.isFlyToUp)
            {
                CommonDataMgr.CreateFlyToUpEffect(drops, cardGridTrans);
                close();
            }
            else {
                close();
            }
            return true;
        }

        private bool leaveWhileFlyStarted(object[] args)
        {
            // Unsubscribes itself first, so a second GetReward_Fly_Started does not repeat the
            // exit.
            facade.RemoveEvent(Event_Enum.GetReward_Fly_Started.ToString(), leaveWhileFlyStarted);

            if (m_animator != null && m_animator.isInitialized)
            {
                StartCoroutine(IE_DelayHide());
            }
            else {
                _leave();
            }
            return true;
        }

        public void Leave()
        { 
            // Closes at once when there are no drops or when there is neither a target nor
            // isFlyToUp. A target takes priority over isFlyToUp.
            if (m_GetRewardData.drop_list == null || m_GetRewardData.drop_list.Count == 0)
            {
                close();
                return;
            }

            if (m_GetRewardData.target == null && !m_GetRewardData.isFlyToUp)
            {
                close();
                return;
            }

            if (m_GetRewardData.target != null)
            {
                CommonDataMgr.CreateFlyEffect(drops, m_GetRewardData.target, cardGridTrans);
                WaitForRemoveCommond();
            }
            else
            {
                if (m_GetRewardData.isFlyToUp)
                {
                    CommonDataMgr.CreateFlyToUpEffect(drops, cardGridTrans);
                    WaitForRemoveCommond();
                }
            }

        }

        void WaitForRemoveCommond()
        {
            hideUI();
            // Unity's overloaded comparison makes this false once the component has been
            // destroyed.
            if (this!=null  && gameObject!=null)
            {
                close();
            }
        }
        
        private void close()
        {
            // With drops and a fly destination, the real exit is put off until
            // GetReward_Fly_Started arrives; until then the popup stays.
            if (m_GetRewardData.drop_list != null && m_GetRewardData.drop_list.Count > 0){
                
                if (m_GetRewardData.isFlyToUp || m_GetRewardData.target != null)
                {
                    facade.AddEvent(Event_Enum.GetReward_Fly_Started.ToString(), leaveWhileFlyStarted);
                    return;
                }
            }
            // With an initialized Animator, the close trigger plays for 0.2 s before hiding;
            // otherwise _leave runs at once.
            if (m_animator != null && m_animator.isInitialized)
            {
                StartCoroutine(IE_DelayHide());
            }
            else {
                _leave();
            }
            
        }
               
        IEnumerator IE_DelayHide()
        {
            m_animator.SetTrigger("close");
            yield return new WaitForSeconds(0.2f);
            if (gameObject != null)
                gameObject.SetActive(false);
            _leave();

        }

        void hideUI()
        {
            if (this != null && gameObject != null)
            {
                // Keeps only the Grid child of the card scroll active and turns off the scroll's
                // own Image, so only the cards stay visible.
                var coms = UIHelper.FindComsInDirectChilren<RectTransform>(cardScrollTrans);

                cardScrollTrans.GetComponent<Image>().enabled = false;
                for (int i = 0; i < coms.Length; i++)
                {
                    if (coms[i].name.Equals("Grid"))
                    {
                        UIHelper.SetActive(true, coms[i].gameObject);
                    }
                    else {
                        UIHelper.SetActive(false, coms[i].gameObject);
                    }
                }
            }
        }

        void _leave()
        {
            // Order: remove the command, announce GetReward_Over, run btn1CallBack (skipped for
            // TrainGame), then hide and destroy the view.
            Facade.instance.RemoveCmd(CMD_Enum.UI_GetReward.ToString());

            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GetReward_Over.ToString(), null));
            if (m_GetRewardData.enterType != Enum_RewardEnterType.TrainGame)
            {
                if (m_GetRewardData.btn1CallBack != null)
                    m_GetRewardData.btn1CallBack();
            }

            if (this != null && gameObject != null)
            {
                UIHelper.SetActive(false, gameObject);
                Destroy(gameObject);
            }

        }

        protected override void GameUpdate()
        {
            if (is_start)
            {
                delta_time += Time.deltaTime;
                cur_delta_time += Time.deltaTime;

                // Ticks once per accumulated second. Any time beyond 1 s is dropped when
                // cur_delta_time resets to 0, so ticks slowly lag behind delta_time.
                if (cur_delta_time >= 1f)
                {
                    cur_down_time -= 1;
                    cur_delta_time = 0;
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GetReward_UpdateCountTime.ToString(), cur_down_time));
                }

                // Checked in the same frame after the tick, so the last tick and Leave can happen
                // together.
                if (delta_time >= total_time)
                {
                    cur_down_time = 0;
                    is_start = false;
                    Leave();
                }
            }
        }

        protected override void GameOnDestroy()
        {
            Facade.instance.RemoveEvent(Event_Enum.GetReward_Fly.ToString(), Fly);
        }
    }

}
