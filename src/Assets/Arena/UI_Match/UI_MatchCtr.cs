/*
 * Match screen view. On awake it loads the item prefab and then the panel prefab from the UI
 * bundle, instantiates the panel under the main canvas and fills it. initUIData, which
 * UI_MatchCommand also calls on later opens, shows the panel, plays the UI sound and sends an
 * arena info query. After a 0.2 delay it hides the arena panel and hands the item prefab to the
 * UI_Match panel.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

namespace melbeVo
{
    /// <summary>
    /// 游戏匹配界面
    /// </summary>
    public class UI_MatchCtr : ViewBasic
    {
        GameObject canvas;
        private GameObject matchPanel, matchItem;
        private UI_Match uiMatchPanel;

        /// <summary>
        /// Counter that gives each initUIData call its own timer key.
        /// </summary>
        private int match_index = 0;

        protected override void GameAwake()
        {
            StartCoroutine(loadUI());
        }

        protected override void GameOnDestroy()
        {
            matchPanel = null;
            matchItem = null;

            if (uiMatchPanel != null)
            {
                Destroy(uiMatchPanel.gameObject);
            }
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        private IEnumerator loadUI()
        {
            canvas = GameConfig.CANVAS.gameObject;
            // The item prefab loads first, so matchItem is set before initUIData passes it on. If
            // the panel prefab fails to load, initUIData is never reached.
            yield return AssetBundleManager.CoroutineLoadAsset(Enum_Bundle.ui_bundle.ToString(), "UI_MatchItem", typeof(GameObject), request => {
                matchItem = request.GetAsset<GameObject>();
            });

            yield return AssetBundleManager.CoroutineLoadAsset(Enum_Bundle.ui_bundle.ToString(), "UI_Match", typeof(GameObject), request => {
                GameObject curReq = request.GetAsset<GameObject>();
                if (curReq != null)
                {
                    matchPanel = UGUItools.CreateCompByPrefab(curReq, canvas);
                    initUIData();
                }
            });
        }

        public void initUIData()
        {
            if (uiMatchPanel == null)
                uiMatchPanel = UGUItools.addCompTo<UI_Match>(matchPanel);

            uiMatchPanel.Show();
            UIHelper.SetActive(true, uiMatchPanel.gameObject);

            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);

            // Incremented on each call, so the keys run "match_index1", "match_index2" and so on,
            // one timer registration per open.
            match_index++;
            C2S_ARENA_QUERY_INFO_rqst request = new C2S_ARENA_QUERY_INFO_rqst();
            request.execute();
            TimerMgr.Register("match_index" + match_index, 0.2f, () =>
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.ShowOrHideArenaPanel.ToString(), false));
                UIHelper.SetActive(true, uiMatchPanel.gameObject);
                uiMatchPanel.InitData(matchItem);
            });
        }
    }
}
