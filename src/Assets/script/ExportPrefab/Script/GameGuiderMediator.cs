/*
 * Keeps the pending newbie guide as a level plus an optional ID in static proxy fields, and starts
 * it later. MarkGuider stores the guide and CheckDirtyGuider consumes it, which opens the single
 * shared guide view through TryDoGuider. The guide view is loaded from the UI bundle on first use
 * and is reused afterwards.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 新手引导的中介: 标记待做的引导 (升级, 剧情结束, 重开), 在合适的时候 (主场 UI 就绪, 升级界面关闭) 执行;
    /// 执行时打开引导界面 (UI_GameGuider, 常驻) 并交给它引导的等级/ID; 服务器控制的引导把进度告诉服务器
    /// </summary>
    public class GameGuiderMediator : MediatorBasic
    {
        public const string NAME = "UI_GameGuider";

        /// <summary>
        /// A single static view is shared by every call. Once loaded it survives scene changes
        /// through DontDestroyOnLoad and is reused.
        /// </summary>
        private static UI_GameGuider s_view;

        public GameGuiderMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
        }

        /// <summary>
        /// 引导ID: 指定了ID就是它, 否则是该等级的引导 (以等级为ID)
        /// </summary>
        public static string GetGuiderID(int lev, string id = "")
        {
            // Example: lev 5 with no id gives "5"; lev 5 with id "a" gives "a".
            return string.IsNullOrEmpty(id) ? lev.ToString() : id;
        }

        /// <summary>
        /// 标记待做的引导 (引导进行中不再标记, 除非 force: 重开当前引导)
        /// </summary>
        public static void MarkGuider(int lev, string id = "", bool force = false)
        {
            if (GameGuiderMgr.m_InGuider && !force)
            {
                return;
            }
            // force skips both checks, so a forced mark is stored even when no guide data exist
            // for that ID.
            if (!force && !DataBase.HasData<GameGuiderVO>(GetGuiderID(lev, id)))
            {
                return;
            }
            GameGuiderProxy.GameGuiderDirty = true;
            GameGuiderProxy.NextGuiderLev = lev;
            GameGuiderProxy.NextGuiderID = id;
        }

        /// <summary>
        /// 待做的引导ID, 没有时为空
        /// </summary>
        public static string CurGuiderID()
        {
            return GameGuiderProxy.GameGuiderDirty ? GetGuiderID(GameGuiderProxy.NextGuiderLev, GameGuiderProxy.NextGuiderID) : string.Empty;
        }

        public static bool IsDirtyOrInGuider()
        {
            return GameGuiderProxy.GameGuiderDirty || GameGuiderMgr.m_InGuider;
        }

        /// <summary>
        /// 执行待做的引导
        /// </summary>
        public static void CheckDirtyGuider()
        {
            if (!GameGuiderProxy.GameGuiderDirty)
            {
                return;
            }
            // The pending state is cleared before the guide starts, so a guide marked during
            // TryDoGuider stays pending instead of being wiped. The level resets to -1 and the ID
            // to empty.
            GameGuiderProxy.GameGuiderDirty = false;
            int lev = GameGuiderProxy.NextGuiderLev;
            string id = GameGuiderProxy.NextGuiderID;
            GameGuiderProxy.NextGuiderLev = -1;
            GameGuiderProxy.NextGuiderID = string.Empty;
            TryDoGuider(lev, id);
        }

        /// <summary>
        /// 进入主场时: 在别的场景标记的引导, 等主场 UI 就绪后执行
        /// </summary>
        public static void CheckStateGuider()
        {
            if (GameGuiderProxy.GameGuiderDirty)
            {
                UI_LevUpProxy.m_HaveOtherSceneGuide = true;
            }
        }

        /// <summary>
        /// 打开引导界面 (第一次时从包里加载) 并开始该引导
        /// </summary>
        public static void TryDoGuider(int lev, string id = "")
        {
            UI_GameGuider.GameGuiderData data = new UI_GameGuider.GameGuiderData() { lev = lev, id = id };
            if (s_view != null)
            {
                s_view.InitData(data);
                return;
            }
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), NAME, delegate (GameObject prefab)
            {
                // The null check is repeated inside the callback. If two loads start before the
                // first finishes, only the first callback creates the view and the mediator, and
                // both callbacks pass their data to that view.
                if (s_view == null)
                {
                    s_view = UGUItools.createCompByPrefab<UI_GameGuider>(prefab, null);
                    Object.DontDestroyOnLoad(s_view.gameObject);
                    new GameGuiderMediator(s_view, NAME);
                }
                s_view.InitData(data);
            });
        }

        /// <summary>
        /// 告诉服务器当前的引导 (空: 没有引导了)
        /// </summary>
        public static void SetServerGuiderState(string guiderID)
        {
            new C2S_SET_GUIDE_STATE_REQ_rqst().execute(new C2S_SET_GUIDE_STATE_REQ_rqst.SetGuideStateReqData() { state = guiderID });
        }
    }
}
