/*
 * Builds the VIP screen on top of UI_AniView. Awake finds the exit button and up to three item
 * nodes, Grid/homeItem1 to homeItem3, attaches a UI_VipItem to each, fills the exit button,
 * translates labels and asks to show. Before showing, it tells the home screen to hide its side
 * nodes; before hiding it tells it to show them again. Once hidden, it removes its command.
 * InitData also asks to show.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using proto;
using melbeVo;
using Object = UnityEngine.Object;

namespace melbeVo
{
    public class UI_Vip : UI_AniView
    {
        private Transform _closeBtn;
      
        /// <summary>
        /// Three fixed slots; a missing child leaves a null entry and gets no item component.
        /// </summary>
        private Transform[] _item;

        UI_VipProxy _VipProxy;
        protected override void DoGameAwake()
        {
            //填充控件
            _closeBtn = _ui.FindChild("Title/TL/Exit");
            _item=new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                _item[i] = _ui.FindChild(string.Format("Grid/homeItem{0}",i+1));
                if (_item[i] != null)
                {
                    UI_VipItem item = _item[i].gameObject.AddComponent<UI_VipItem>();
                    // The item receives the zero-based index i while the node name uses i + 1, so
                    // homeItem1 is item 0.
                    item.InitData(new UI_VipItem.VipItemInitData(i));
                }

            }

            FillBtn();

            TranslateStaticLabel();


            // The show is requested from both Awake and InitData, so it happens whichever of the
            // two runs later.
            TryShow(true, true, false);
        }

        protected override void GameOnDestroy()
        {

        }

        public override void InitData(IData data)
        {
            base.InitData(data);

            TryShow(true, true, false);
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);

            // true here pairs with false in BeforeShow, so the home side nodes reappear as this
            // screen goes away.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.Side, true }));
           
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);

            // The command is removed only after the hide has finished, not on the exit click.
            facade.RemoveCmd(UI_VipCommand.NAME);
        }

        protected override bool BeforeShow(int flag)
        {
            // The event is dispatched before the base decides, so it is sent even when
            // base.BeforeShow returns false.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.Side, false }));

            return base.BeforeShow(flag);

        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);

            //更新数据
            RefreshData();
        }

        void RefreshData()
        {

        }


        void FillBtn()
        {

          
            _closeBtn.GetChild(x => UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
            {
                clickEvent = go =>
                {
                    //退出按钮
                    if (!UI_HomeNode.CanCloseClick())
                        return;

                    TryHide(true, false);
                }
            }));


        }

        protected UI_VipProxy TVipProxy
        {
            // The proxy is looked up once from the facade and cached.
            get { return _VipProxy ?? (_VipProxy = (UI_VipProxy)(facade.GetProxy(UI_VipCommand.NAME))); }
        }

        void TranslateStaticLabel()
        {
            // Each call pairs a text ID with a path under this transform; the paths begin with
            // "UI/" because they are resolved from the root, not from _ui.
            UIHelper.TranslateStaticLable(transform, "2034", string.Empty, "UI/Title/Title/Text");
            UIHelper.TranslateStaticLable(transform, "2035", string.Empty, "UI/Grid/homeItem1/title");
            UIHelper.TranslateStaticLable(transform, "2036", string.Empty, "UI/Grid/homeItem1/Tip/Text1");
            UIHelper.TranslateStaticLable(transform, "2037", string.Empty, "UI/Grid/homeItem1/Tip/Text2");
            UIHelper.TranslateStaticLable(transform, "2038", string.Empty, "UI/Grid/homeItem1/Tip/Text3");
            UIHelper.TranslateStaticLable(transform, "2039", string.Empty, "UI/Grid/homeItem1/Tip/Text4");
            UIHelper.TranslateStaticLable(transform, "2040", string.Empty, "UI/Grid/homeItem1/Tip/Text5");
            UIHelper.TranslateStaticLable(transform, "2041", string.Empty, "UI/Grid/homeItem2/title");
            UIHelper.TranslateStaticLable(transform, "2042", string.Empty, "UI/Grid/homeItem2/Tip/Text1");
            UIHelper.TranslateStaticLable(transform, "2043", string.Empty, "UI/Grid/homeItem2/Tip/Text2");
            UIHelper.TranslateStaticLable(transform, "2044", string.Empty, "UI/Grid/homeItem2/Tip/Text3");
            UIHelper.TranslateStaticLable(transform, "2045", string.Empty, "UI/Grid/homeItem2/Tip/Text4");
            UIHelper.TranslateStaticLable(transform, "2046", string.Empty, "UI/Grid/homeItem2/Tip/Text5");
            UIHelper.TranslateStaticLable(transform, "2047", string.Empty, "UI/Grid/homeItem3/title");
            UIHelper.TranslateStaticLable(transform, "2048", string.Empty, "UI/Grid/homeItem3/Tip/Text1");
            UIHelper.TranslateStaticLable(transform, "2049", string.Empty, "UI/Grid/homeItem3/Tip/Text2");
            UIHelper.TranslateStaticLable(transform, "2050", string.Empty, "UI/Grid/homeItem3/Tip/Text3");
            UIHelper.TranslateStaticLable(transform, "2051", string.Empty, "UI/Grid/homeItem3/Tip/Text4");
            UIHelper.TranslateStaticLable(transform, "2052", string.Empty, "UI/Grid/homeItem3/Tip/Text5");
        }


    }
}
