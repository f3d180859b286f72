/*
 * Full-screen theme picker. On awake it wires the exit button, hides the item template, listens
 * for HomeTheme_Exit and asks to be shown; InitData asks again. Before showing it hides all home
 * nodes and the scene menu, and after showing it rebuilds the list with one item per id in the
 * player's local theme list plus one trailing empty item. Before hiding it restores the menu and
 * home nodes, and after hiding it removes its own command.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_HomeTheme : UI_AniView
    {
        public const string PREFAB_NAME = "UI_HomeTheme";

        private Transform _CloseBtn;

        private Transform _ThemeItemPrefab;

        private Transform _ScrollViewContent;

        protected override void DoGameAwake()
        {
            base.DoGameAwake();

            _CloseBtn = _ui.FindChild("Title/TL/Exit");
            PrefabInPrefab.GetChild(_CloseBtn,x =>
            {
                x.FillCommonBtn(new UIHelper.FillCommonBtnData
                {
                    clickEvent = go =>
                    {
                        TryHide();
                    },
                });
            });

            _ScrollViewContent = _ui.FindChild("Scroll/Viewport/Grid");
            _ThemeItemPrefab = _ui.FindChild("homeItem");
            // The template stays inactive and only serves as the source for cloned items.
            _ThemeItemPrefab.gameObject.SetActive(false);

            facade.AddEvent(Event_Enum.HomeTheme_Exit.ToString(),EventExit);
            
            TranslateStaticLabel();
            
            TryShow(true,true);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.HomeTheme_Exit.ToString(), EventExit);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            
            TryShow(true,true);
        }

        protected override bool BeforeShow(int flag)
        {
            // Home nodes and the scene menu are hidden before the picker appears; BeforeHide
            // restores them in reverse order.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),
                UI_HomeNodeAni.NodeAniShowType.All , false));
            facade.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_ShowOrHideMenu.ToString(), false));

            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);

            InitTheme();
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);

            facade.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_ShowOrHideMenu.ToString(), true));
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),
                UI_HomeNodeAni.NodeAniShowType.All , true));
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            // Removing the command after the hide finishes tears down this picker, so opening it
            // again goes through the command.
            facade.RemoveCmd(UI_HomeThemeCommand.NAME);
        }

        private bool EventExit(object[] args)
        {
            // Lets other views close the picker by dispatching HomeTheme_Exit, as UI_ThemeItem
            // does before opening the shop.
            TryHide();

            return true;
        }

        private void InitTheme()
        {
            // Old items are destroyed first so repeated shows do not pile up duplicates.
            UIHelper.DestroyAllChildren(_ScrollViewContent);
            
            foreach(var id in GameProxy.m_PlayerInfo.localThemeList)
            {
                var themeItem = _ScrollViewContent.CloneT<UI_ThemeItem>(_ThemeItemPrefab.gameObject);
                themeItem.InitData(new UI_ThemeItem.ThemeItemInitData
                {
                    id = id,
                });
            }
            
            {
                // The last item always uses EMPTY_ID, which shows the placeholder that offers the
                // shop.
                var themeItem = _ScrollViewContent.CloneT<UI_ThemeItem>(_ThemeItemPrefab.gameObject);
                themeItem.InitData(new UI_ThemeItem.ThemeItemInitData
                {
                    id = UI_ThemeItem.EMPTY_ID,
                });
            }
        }

        /// <summary>
        /// 初始化显示文字
        /// </summary>
        private void TranslateStaticLabel()
        {
            // Each call puts the text for an id onto the label at a path under this transform.
            UIHelper.TranslateStaticLable(transform,"379","UI/Title/Title/Text");
            UIHelper.TranslateStaticLable(transform,"978","UI/homeItem/empty/Text");
            UIHelper.TranslateStaticLable(transform,"976","UI/Main/Theme/UI_Item_Home/Occupied/Text");
            UIHelper.TranslateStaticLable(transform,"977","UI/Main/Facility/Bkg1/Text");
            
        }
    }
}
