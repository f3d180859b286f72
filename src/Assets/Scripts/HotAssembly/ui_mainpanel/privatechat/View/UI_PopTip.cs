/*
 * A generic pop-up with a title and a content text, filled from a PopTipData. GameAwake caches the
 * mask, the close button and the texts, and DoWork stores the data. Each of them sets a flag and
 * calls TryWork, which shows and fills the panel only once both have happened. Closing through the
 * mask or the close button plays the "close" trigger when an Animator is ready and waits 0.2
 * seconds. It then hides the object and removes UI_PopTipCommand from the facade.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_PopTip : ViewBasic
    {
        private Transform _Mask;
        private Transform _ui;
        private Transform _closeBtn;

        private Text _title;
        private Text _content;

        private bool _inited = false;
        private bool _awaked = false;
        private Animator _uiAnim;
        private bool _isShow = false;

        private UI_PopTipProxy.PopTipData _data;

        protected override void GameAwake()
        {
            _uiAnim = transform.GetComponent<Animator>();
            _ui = transform.FindChild("UI");

            _Mask = transform.FindChild("Mask");
            // The mask listener, registered with Enum_Key.Back, closes the pop-up through
            // OnClickExit.
            UGUIEventListener.Get(_Mask.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.Back).onClick += OnClickExit;

            _closeBtn = _ui.FindChild("BG/CloseBtn");
            PrefabInPrefab.GetChild(_closeBtn, x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    clickEvent = OnClickExit
                });
            });

            _title = _ui.FindChild("BG/Title").GetComponent<Text>();
            _content = _ui.FindChild("BG/Content").GetComponent<Text>();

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

        public void DoWork(UI_PopTipProxy.PopTipData data)
        {
            // A repeat call while the pop-up is shown replaces the data and refills the texts in
            // place.
            _data = data;
            _inited = true;
            TryWork();
        }
        //设置背景框大小
        private void SetBgSize() {
            // This needs _data to be set, which TryWork ensures by running only after DoWork.
            if (_data.isResetHeight)
            {
                _ui.FindChild("BG").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(500, _data.bgHeight);
            }
        }

        private void OnClickExit(GameObject go)
        {
            // Blocks a second close while the delayed hide is still pending.
            if (!_isShow)
                return;
            _isShow = false;
			if (_uiAnim != null && _uiAnim.isInitialized == true) {
				StartCoroutine (IE_DelayHide ());
			} else {
				gameObject.SetActive(false);
				facade.RemoveCmd(UI_PopTipCommand.NAME);
			}
        }

		private IEnumerator IE_DelayHide() {
			_uiAnim.SetTrigger ("close");
			// Hiding waits 0.2 seconds so that the close trigger's animation can play first.
			yield return new WaitForSeconds (.2f);
			gameObject.SetActive(false);
			facade.RemoveCmd(UI_PopTipCommand.NAME);
        }

        private void TryWork()
        {
            if (_inited == false || _awaked == false)
            {
                return;
            }
            gameObject.SetActive(true);
            _isShow = true;
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);

            _title.text = _data.title;
            _content.text = _data.content;
            SetBgSize();
        }
    }
}
