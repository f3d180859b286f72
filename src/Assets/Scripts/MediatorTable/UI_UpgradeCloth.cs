/*
 * Shows the clothing upgrade screen with three slots, binding the Head, Face and Body children to
 * EQUIP_POS_RING1, RING2 and RING3. Showing needs two flags: _awaked is set at the end of
 * GameAwake and _inited by DoWork. Whichever call comes second runs TryWork. TryWork brings the
 * panel to the front, plays a sound, queries the equip piece count and starts each slot. Closing
 * plays the "close" trigger when the Animator is ready, then hides the panel and removes the
 * command.
 */
using System;
using System.Collections;
using proto;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;
using Object = UnityEngine.Object;

namespace melbeVo
{
    public class UI_UpgradeCloth : ViewBasic
    {
        private Transform m_CloseBtn;//退出按钮

        private Transform _head;
        private Transform _face;
        private Transform _body;

        private Animator _uiAnim;
        /// <summary>
        /// Set when shown and cleared on the first exit click, so repeated clicks during the close
        /// delay start only one hide.
        /// </summary>
        private bool _isShow;

        private Transform _ui;

        private UI_UpgradeClothItem _shead;
        private UI_UpgradeClothItem _sface;
        private UI_UpgradeClothItem _sbody;

        protected override void GameAwake()
        {
            //获取各个控件
            _uiAnim = GetComponent<Animator>();
            _ui = transform.FindChild("UI");
            _head = _ui.FindChild("Head");
            // Each slot gets its position through InitData here; its own refresh waits until
            // TryWork calls its DoWork.
            _shead = _head.gameObject.AddComponent<UI_UpgradeClothItem>();
            _shead.InitData(new UI_UpgradeClothItem.UpgradeClothItemData { pos = EQUIP_POS.EQUIP_POS_RING1 });
            _face = _ui.FindChild("Face");
            _sface = _face.gameObject.AddComponent<UI_UpgradeClothItem>();
            _sface.InitData(new UI_UpgradeClothItem.UpgradeClothItemData { pos = EQUIP_POS.EQUIP_POS_RING2 });
            _body = _ui.FindChild("Body");
            _sbody = _body.gameObject.AddComponent<UI_UpgradeClothItem>();
            _sbody.InitData(new UI_UpgradeClothItem.UpgradeClothItemData { pos = EQUIP_POS.EQUIP_POS_RING3 });

            //填充控件
            m_CloseBtn = _ui.FindChild("CloseBtn");
            m_CloseBtn.GetChild(x => UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { clickEvent = OnClickExit }));

            // Static labels are translated from text IDs at fixed paths under this transform.
            TranslateStaticLabel();

            _awaked = true;
            TryWork();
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

        private bool _inited;
        private bool _awaked;

        private void TryWork()
        {
            // DoWork may arrive before Awake has found the children, and Awake may run before the
            // command asks to show; the second of the two does the work.
            if (!_inited || !_awaked)
                return;

            // Moving to the last sibling draws this panel above its siblings on the same canvas.
            transform.SetAsLastSibling();
            _isShow = true;
            gameObject.SetActive(true);

            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);

            // The reply is handled by UI_UpgradeClothProxy, which stores the count and dispatches
            // the refresh event the slots listen for.
            new C2S_QUERY_EQUIP_PIECE_REQ().execute();

            //更新装饰数据

            if (_shead != null)
                _shead.DoWork();

            if (_sface != null)
                _sface.DoWork();

            if (_sbody != null)
                _sbody.DoWork();
        }

        //打开界面
        public void DoWork()
        {
            _inited = true;
            TryWork();
        }


        private void OnClickExit(GameObject go)
        {
            if (!_isShow)
                return;
            _isShow = false;

            // Without an initialized Animator the trigger cannot play, so the panel hides at once.
            if (_uiAnim != null && _uiAnim.isInitialized)
            {
                StartCoroutine(IE_DelayHide());
            }
            else
            {
                //隐藏UI
                gameObject.SetActive(false);
                facade.RemoveCmd(UI_UpgradeClothCommand.NAME);
            }
        }

        IEnumerator IE_DelayHide()
        {
            _uiAnim.SetTrigger("close");
            // The hide waits 0.2 seconds after the trigger so the close animation can start.
            yield return new WaitForSeconds(0.2f);

            //隐藏UI
            gameObject.SetActive(false);
            facade.RemoveCmd(UI_UpgradeClothCommand.NAME);
        }

        private void TranslateStaticLabel()
        {
            //UI界面表现
            UIHelper.TranslateStaticLable(transform, "995", string.Empty, "UI/Name");
            UIHelper.TranslateStaticLable(transform, "996", string.Empty, "UI/Tip");
        }
    }
}
