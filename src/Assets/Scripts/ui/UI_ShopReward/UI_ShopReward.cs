/*
 * Plays a reward-box reveal: InitData queues the dropped items and pet rewards, loads the box
 * model for box_id, and runs a chain of timers that plays the intro animation before enabling
 * taps. Each tap on the mask or background then plays the box-opening animation once and, one
 * second later, shows the next reward card, which flies up into the card area. Cards are dequeued
 * from the item queue first and then from the pet queue, and total_num counts how many are left.
 * Once it reaches zero, the next tap closes the panel and dispatches ShopRewardBack.
 */
using melbeVo.Utils;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;


namespace melbeVo
{
    public class UI_ShopReward : UI_CommonAni
    {
        /// <summary>
        /// Pending rewards, shown one card per tap; initCard empties this queue before it takes
        /// anything from rewardBoxDatas.
        /// </summary>
        private Queue<dropData> drop_datas = new Queue<dropData>();
        private Queue<BoxRewardData> rewardBoxDatas = new Queue<BoxRewardData>();
        private Transform aboutBoxTrans, frontCanvas, boxParent;

        GameObject effectGO, bgBtn, rewardItem, newBoxGO;
        private Transform aboutCardTrans;
        private int curIndex = 0;
        /// <summary>
        /// Cards still to reveal. It is decremented in startInitCard, and at zero handleClick
        /// closes the panel instead of showing another card.
        /// </summary>
        private int total_num = 0;
        private bool isFirst = true;

        /// <summary>
        /// Stays false until the intro timers have run, so taps made during the box intro animation
        /// do nothing.
        /// </summary>
        private bool is_box_to_end = false;
        /// <summary>
        /// Makes clickBox play the opening animation only on the first tap.
        /// </summary>
        private bool is_show_open = true;

        #region implement abstract methods
        protected override void GameStart()
        {
        }
        protected override void GameAwake()
        {
            base.GameAwake();

            aboutBoxTrans = m_uiTrans.FindChild("AboutBox");
            effectGO = aboutBoxTrans.FindChild("effect").gameObject;
            bgBtn = aboutBoxTrans.FindChild("bgBtn").gameObject;
            boxParent = aboutBoxTrans.FindChild("Box");

            aboutCardTrans = m_uiTrans.FindChild("AboutCard");

            rewardItem = m_uiTrans.FindChild("UI_BoxRewardItem").gameObject;

            // Both the full-screen mask and the background button go to handleClick, which treats
            // them the same way.
            UIHelper.OnClick(handleClick, m_maskBtn, bgBtn);

            UIHelper.SetActive(false, effectGO);

            frontCanvas = UGUItools.RootCanvasGo_DOWN.transform;
        }

        public void InitData(List<dropData> _data, List<BoxRewardData> reward_pet_list, int box_id)
        {
            UIHelper.DestroyAllChildren(aboutCardTrans);
            UIHelper.ResetForFrontPos(base.transform, frontCanvas);

            if (_data.Count > 0)
            {
                for (int i = 0; i < _data.Count; i++)
                {
                    drop_datas.Enqueue(_data[i]);
                }
            }

            if (reward_pet_list.Count > 0)
            {
                for (int i = 0; i < reward_pet_list.Count; i++)
                {
                    rewardBoxDatas.Enqueue(reward_pet_list[i]);
                }
            }

            // Sets how many taps reveal a card: for example, 3 drops and 2 pets give 5 cards, and
            // the sixth tap closes the panel.
            this.total_num = this.drop_datas.Count + reward_pet_list.Count;

            ResVO boxResVO = DataBase.GetData<ResVO>(box_id.ToString());

            CommonDataMgr.createPrefab(boxParent.gameObject, boxResVO.bundle, boxResVO.prefab1, (obj) =>
            {
                obj.transform.localScale = Vector3.one * 400;
                newBoxGO = obj;
                newBoxGO.GetComponent<Animator>().enabled = true;

                UIHelper.ChangeLayer(Convert.ToInt32(Enum_Layer.UIPet), obj);
                melbeVo.Utils.ShaderTools.ForceShaderSpecifyObj(obj);
                // The timers are nested, so their delays add up: sound at 0.2s, box effect at
                // 0.45s, and taps enabled with the effect shown at 0.95s after the prefab loads.
                TimerMgr.Register("box_anim_1", 0.2f, delegate
                {
                    // The panel or the box can be destroyed before the timer fires, and
                    // GameOnDestroy clears newBoxGO, so both are checked first.
                    if (gameObject == null || newBoxGO == null) return;

                    newBoxGO.GetComponent<Animator>().enabled = true;
                    isFirst = true;
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.lihe_1);
                    TimerMgr.Register("rotation", 0.25f, () =>
                    {
                        UIHelper.CreateBoxEffect(newBoxGO);

                        TimerMgr.Register("rotation1", 0.5f, () =>
                        {
                            is_box_to_end = true;
                            if (newBoxGO != null)
                            {
                                UIHelper.SetActive(true, effectGO);
                                newBoxGO.GetComponent<Animator>().Play("Item_AwardBox_2_3");
                            }
                        });

                    });

                });
            });
        }

        private GameProxy gameProxy()
        {
            return this.facade.GetProxy(GameCommand.NAME) as GameProxy;
        }

        private GameObject initCard(int _index)
        {
            UI_ShopRewardItem itemCard = UGUItools.createCompByPrefab<UI_ShopRewardItem>(rewardItem, aboutCardTrans.gameObject);
            if (this.drop_datas.Count > 0)
            {
                dropData _drop_data = this.drop_datas.Dequeue();
                itemCard.InitDropData(_drop_data);
            }
            else if (this.rewardBoxDatas.Count > 0)
            {
                BoxRewardData _box_reward = this.rewardBoxDatas.Dequeue();
                itemCard.InitBoxDropData(_box_reward);
            }

            return itemCard.gameObject;
        }

        /// <summary>
        /// Clears the card area, builds the next card, and animates it. The short first wait lets
        /// the previous card's Destroy take effect before the new one is made.
        /// </summary>
        IEnumerator flyCard(params System.Object[] args)
        {
            yield return new WaitForSeconds(0.1f);

            UIHelper.DestroyAllChildren(aboutCardTrans);

            int _index = (int)args[0];

            GameObject fly_item = initCard(_index);
            go_new = fly_item;
            // Starts the card 320 units below the area's origin and moves it to the card area's
            // world position over 0.4s.
            go_new.transform.localPosition = new Vector3(0, -320, 0);

            UIHelper.MoveToNotLocal(go_new, aboutCardTrans.position, 0.4f, iTween.EaseType.linear);
            UIHelper.ScaleTo(go_new, Vector3.one, 0.2f, iTween.EaseType.linear);

            yield return new WaitForSeconds(0.3f);
        }
        private void handleClick(GameObject go)
        {
            if (go == m_maskBtn || go == bgBtn)
            {
                if (is_box_to_end)
                {
                    // Every card has been shown, so this tap closes the panel. is_box_to_end is
                    // reset so no later tap is handled while the close runs.
                    if (total_num <= 0)
                    {
                        closeUI(() =>
                        {
                            is_box_to_end = false;
                            facade.DispatchEvent(new GameEvent(Event_Enum.ShopRewardBack.ToString(), (object)null));
                            UIHelper.SetActive(false, gameObject);
                        }, 0.2f);
                    }
                    else
                    {
                        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.lihe_2);
                        // The opening animation starts at once, and the card is delayed one second
                        // so the box can open first.
                        clickBox();

                        TimerMgr.Register("clickBox", 1.0f, () =>
                        {
                            startInitCard();
                        });
                    }
                }
            }
        }

        void clickBox()
        {
            if (is_show_open)
            {
                is_show_open = false;
                newBoxGO.GetComponent<Animator>().enabled = true;
                newBoxGO.GetComponent<Animator>().Play("Item_AwardBox_2_2");
            }
        }

        private GameObject go_new;
        void startInitCard()
        {
            // Removes the card shown before, so only one card is on screen at a time.
            if (go_new != null) Destroy(go_new);

            if (isFirst)
            {
                curIndex = 0;
            }
            // Stopping by name works only because flyCard is started by its string name below.
            StopCoroutine("flyCard");
            object[] p = new object[1];
            p[0] = curIndex;
            // Unity passes p as the coroutine's single argument, so it arrives as the args array
            // and args[0] is curIndex.
            StartCoroutine("flyCard", p);
            curIndex++;

            total_num--;
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            // Lets any pending timer callback see that the box is gone, through the null check in
            // its guard.
            newBoxGO = null;
        }
        #endregion
    }
}
