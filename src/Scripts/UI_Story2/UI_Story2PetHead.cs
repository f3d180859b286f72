/*
 * Shows one pet head in the story-2 selection list. InitData supplies the head's index, the pet id
 * used to load its icon, and a flag transform that all heads share. Clicking a head passes its
 * index to the story proxy. Every head listens for UIStory2_SelectOne and compares the proxy's
 * current pet index with its own. The matching head shows its select background and moves the flag
 * over itself; all other heads show the select text.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    /// <summary>
    /// 选择界面-宠物头像
    /// </summary>
    public class UI_Story2PetHead : ViewBasic
    {
        #region member
        private Transform _icon;
        private Story2PetHeadInitData _data;
        private bool _awaked;
        /// <summary>
        /// FillData runs only after both GameAwake and InitData have happened, in either order.
        /// </summary>
        private bool _inited;
        private GameObject _selectTexGO;
        private Text _selectTex;//选中提示文字
        private GameObject m_selectBgGO;
        #endregion

        #region proxy
        private Story2Proxy _storyProxy;
        private Story2Proxy TStoryProxy
        {
            get
            {
                if (_storyProxy == null)
                {
                    _storyProxy = (Story2Proxy)facade.GetProxy(Story2Command.NAME);
                }
                return _storyProxy;
            }
        }
        #endregion

        public UI_Story2PetHead()
        {

        }

        protected override void GameAwake()
        {
            _icon = transform.FindChild("Icon");
            _selectTexGO = transform.FindChild("selectTex").gameObject;
            _selectTex = _selectTexGO.transform.FindChild("Text").GetComponent<Text>();
            _selectTex.text = ConvertDataMgr.GetTextByID("2071");
            m_selectBgGO=transform.FindChild("Select").gameObject;

            GameObject btnGo = gameObject;
            UGUIEventListener listener = UGUIEventListener.Get(btnGo, Enum_SoundEffect_UI.anniu.ToString(), true);
            listener.onClick += OnClickHead;

            // Every head subscribes to this event, and GameOnDestroy removes the subscription.
            facade.AddEvent(Event_Enum.UIStory2_SelectOne.ToString(), EventSelectOne);

            _awaked = true;
            FillData();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            _data = data as Story2PetHeadInitData;
            _inited = true;
            FillData();
        }

        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.UIStory2_SelectOne.ToString(), EventSelectOne);
        }

        private bool EventSelectOne(object[] args)
        {
            // Heads other than the current one show the select text and hide the background. The
            // current head swaps the two and slides the flag to itself with an animation.
            if (TStoryProxy._curPetIdx != _data.idx)
            {
                UIHelper.SetActive(true, _selectTexGO);
                UIHelper.SetActive(false, m_selectBgGO);
            }
            else
            {
                UIHelper.SetActive(false, _selectTexGO);
                UIHelper.SetActive(true, m_selectBgGO);
                RefreshFlag(false);
            }
            return true;
        }

        //点击头像
        private void OnClickHead(GameObject go)
        {
            //选择一个宠物-next
            TStoryProxy.SelectOnePet(_data.idx);
        }

        private System.Collections.IEnumerator IE_WaitRefresh()
        {
            // Waits until the end of the frame, then places the flag without animation.
            yield return new WaitForEndOfFrame();
            RefreshFlag(true);
        }

        private void RefreshFlag(bool first)
        {
            // The target x and y come from the difference between the head's and the flag's
            // canvas-relative positions. The flag then keeps its own local y, and z is zeroed. For
            // example, a head at x 300 and a flag at x 100 give a target x of 200.
            Vector3 selfWorldPos = UIHelper.CalUIPosRelateToCanvas(transform, true);
            Vector3 flagPos = UIHelper.CalUIPosRelateToCanvas(_data._flag, false);
            Vector3 targetPos = selfWorldPos - flagPos;
            targetPos.z = 0;
            targetPos.y = _data._flag.localPosition.y;
            _data._flag.gameObject.SetActive(true);
            if (first)
            {
                _data._flag.localPosition = targetPos;
            }
            else
            {
                // Stops any running tween on the flag first, so a fast change of selection does
                // not leave two moves running at once.
                iTween.Stop(_data._flag.gameObject);
                // The move runs in local space over 0.5 s.
                iTween.MoveTo(_data._flag.gameObject, iTween.Hash("position", targetPos, "islocal", true, "time", 0.5f));
            }
        }

        private void FillData()
        {
            if (!_awaked || !_inited) { return; }
            ResVO data = DataBase.GetData<ResVO>(_data.petID.ToString());
            UGUItools.LoadAssetByAssetBundle<GameObject>(data.bundle, data.prefab1, delegate (GameObject obj)
            {
                UIHelper.CloneGo(_icon, obj, 1, true, false, true);
            });
            // On the first fill, the selected head snaps the flag into place a frame later instead
            // of animating it.
            if (TStoryProxy._curPetIdx == _data.idx)
            {
                UIHelper.SetActive(false, _selectTexGO);
                UIHelper.SetActive(true, m_selectBgGO);
                StartCoroutine("IE_WaitRefresh");
            }
            else
            {
                UIHelper.SetActive(false, m_selectBgGO);
                UIHelper.SetActive(true, _selectTexGO);
            }
        }

        public class Story2PetHeadInitData : IData
        {
            public int idx;
            public uint petID;
            /// <summary>
            /// The flag is shared by all heads; only the selected head moves it.
            /// </summary>
            public Transform _flag;
        }
    }
}
