/*
 * Holds home-scene data. On create it reads three ResVO rows; on dispose it removes the proxy and
 * the timer registered as "WeatherSystem". The static IsFunctionOpen checks a feature's required
 * level against the player's level and can show a lock message. The scene point manager exists
 * only after InitScenePoints is called.
 */
using System;
using Object = UnityEngine.Object;

namespace melbeVo
{
    public class HomeProxy : ProxyBasic
    { 
        private ScenePointsMgr scenePointsMgr;

        public HomeProxy(string NAME)
            : base(NAME)
        {

        }
        public static bool needChangeWeather = false;
     
        #region OnCreate

        public override void OnCreate()
        {
            GetLoadData();
        }

        #endregion

        #region OnDispose

        public override void OnDispose()
        {
            facade.RemoveProxy("WeatherSystem");
            TimerMgr.UnRegister("WeatherSystem");
        }

        #endregion

        #region public void GetLoadData()
        public void GetLoadData()
        {
            AddMoneyBundleData();
        }
        #endregion

        #region private void AddMoneyBundleData()
        private void AddMoneyBundleData()
        {
            // Requests ResVO rows "1", "2" and "3"; the returned values are not kept.
            for (int i = 1; i < 4; i++)
            {
                DataBase.GetData<ResVO>(i.ToString());
            }
        } 
        #endregion

        /// <summary>
        /// 指定按钮功能是否开启
        /// </summary>
        /// <param name="showLockMsg">是否展示锁住的信息</param>
        public static bool IsFunctionOpen(string id, bool showLockMsg)
        {
            // A missing row counts as open and returns true. A negative lev means the feature is
            // always locked and uses message text "33". Otherwise the feature is open when the
            // player's level is at least lev. For example, with lev 10 and player level 8 it shows
            // text "357" with "10" and returns false, while level 12 returns true.
            HomeFunctionVO vo = DataBase.GetData<HomeFunctionVO>(id);
            if (vo != null)
            {
                if (vo.lev < 0)
                {
                    if (showLockMsg)
                    {
                        MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("33", string.Empty),null);   
                    }
                    return false;
                }
                if (showLockMsg && GameProxy.m_PlayerInfo.playervo.lev < vo.lev)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("357",vo.lev.ToString()),null);
                }
                return GameProxy.m_PlayerInfo.playervo.lev >= vo.lev;
            }
            return true;
        }

        public ScenePointsMgr GetScenePointsMgr
        {
            get
            {
                // Returns null until InitScenePoints has run.
                return scenePointsMgr;
            }
        }

        public void InitScenePoints()
        {
            // Each call replaces any earlier manager with a new one and initialises its points.
            scenePointsMgr = new ScenePointsMgr();
            scenePointsMgr.InitPoints();
        }

    }
}
