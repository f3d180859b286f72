/*
 * Keeps a UI icon over a world object. After SetTarget, each frame converts the target's world
 * position plus offsetPos to canvas coordinates, and the icon destroys itself once the target is
 * gone. InitPlayerIcon fills the icon: it picks the height offset by boss flag, looks up child
 * nodes on its first call and shows the male or female head background. It also shows the friend
 * tip only for players other than self and loads the named icon prefab under the Image child.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Runtime.InteropServices;

namespace melbeVo
{
    public class CharacterFollow : ViewBasic
    {
        public Vector3 offsetPos = new Vector3(0, 4.7f, 0);
        private bool m_isStart = false;
        GameObject m_target;
        GameObject playerIconParent;
        GameObject headBG;//-男头像背景
        GameObject headBG1;//-女头像背景

        GameObject friendTip;
        Text friendTipTex;

        GameObject canvasGO = null;

        protected override void GameAwake()
        {
            // Parked far below the view until GameUpdate places it over a target.
            transform.localPosition = new Vector3(0f, -1000f, 0f);
        }

        protected override void GameStart()
        {
        }

        public void SetTarget(GameObject _target)
        {
            this.m_target = _target;
            this.m_isStart = true;
        }

        protected override void GameUpdate()
        {
            if (m_isStart)
            {
                // A destroyed Unity object compares equal to null, so following stops and this
                // icon removes itself.
                if (m_target == null)
                {
                    m_isStart = false;
                    Destroy(gameObject);
                    return;
                }
                if (gameObject != null)
                {
                    if (m_target != null)
                    {
                        transform.localPosition = UIHelper.PosWorld2Canvas(m_target.transform.position + offsetPos, GameConfig.CANVAS);
                    }
                }

            }
        }
        /// <summary>
        /// 初始化图标
        /// </summary>
        /// <param name="_sex">爱宠性别</param>
        public void InitPlayerIcon([Optional, DefaultParameterValue(true)] bool is_show, [Optional, DefaultParameterValue("")] string prefab_name, [Optional, DefaultParameterValue(proto.SEX.SEX_MALE)] proto.SEX _sex, bool is_self = true, bool is_boss = false)
        {
            // Boss icons sit one unit higher: 4.7 above the target instead of 3.7.
            if (is_boss)
            {
                offsetPos = new Vector3(0, 4.7f, 0);
            }
            else
            {
                offsetPos = new Vector3(0, 3.7f, 0);
            }
            // Child lookups run once; a set playerIconParent marks them done, and the friend tip
            // text is filled only on that first pass.
            if (playerIconParent == null)
            {
                playerIconParent = transform.FindChild("Image").gameObject;
                headBG = transform.FindChild("Headbg").gameObject;
                headBG1 = transform.FindChild("Headbg1").gameObject;

                friendTip = transform.FindChild("friendTip").gameObject;
                friendTipTex = friendTip.transform.FindChild("Text").GetComponent<Text>();
                friendTipTex.text = ConvertDataMgr.GetTextByID("2029", string.Empty);
            }
            //-需求变更修改BUG，头像背景样式。
            if (_sex == proto.SEX.SEX_FEMALE)
            {
                UIHelper.SetActive(false, headBG);
                UIHelper.SetActive(true, headBG1);
            }
            else
            {
                UIHelper.SetActive(true, headBG);
                UIHelper.SetActive(false, headBG1);
            }


            UIHelper.SetActive(!is_self, friendTip);

            CommonDataMgr.createPrefab(playerIconParent.gameObject, Enum_Bundle.ui_bundle.ToString(), prefab_name, (GameObject obj) =>
            {

            }, true);
        }

        static Action<GameObject> acn;

        protected override void GameOnDestroy()
        {
        }

    }
}
