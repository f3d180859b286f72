/*
 * The command creates its proxy and listens for two events until disposed, when it destroys any
 * screens it still holds. ShowCalculate reads the battle result from BattleProxy. It replaces any
 * open result screen and loads the PVP or PVE prefab, binding the matching component in the load
 * callback. ShowScoreList loads the score panel. A click on its bg child runs HideScoreList, which
 * destroys the panel and announces that it is hidden.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 战斗结算: 战斗场景执行它后, 结算数据备好时 (ShowCalculate) 打开 PVP 或 PVE 的结算界面;
    /// 结算界面要显示得分详情时 (BattleResult_ShowScoreList) 打开它, 点击后关闭并通知结算界面 (BattleResult_HideScoreList)
    /// </summary>
    public class UI_BattleResultCommand : CommandBasic
    {
        public static string NAME
        {
            get { return CMD_Enum.UI_BattleResult.ToString(); }
        }

        private ViewBasic _view;

        private UI_BattleResultScore _score;

        public override void OnCreate()
        {
            proxy = new UI_BattleResultProxy(NAME);
            facade.AddEvent(Event_Enum.ShowCalculate.ToString(), ShowCalculate);
            facade.AddEvent(Event_Enum.BattleResult_ShowScoreList.ToString(), ShowScoreList);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.ShowCalculate.ToString(), ShowCalculate);
            facade.RemoveEvent(Event_Enum.BattleResult_ShowScoreList.ToString(), ShowScoreList);
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
            if (_score != null)
            {
                Object.Destroy(_score.gameObject);
            }
        }

        private bool ShowCalculate(object[] args)
        {
            BattleProxy _battle = (BattleProxy)facade.GetProxy(BattleCommand.NAME);
            // Without a battle proxy or result data, the event does nothing.
            if (_battle == null || _battle.battleResultData == null)
            {
                return true;
            }
            BattleResultData _data = _battle.battleResultData;
            // An existing result screen is destroyed first, so a repeated event does not stack two
            // screens.
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
                _view = null;
            }
            // Only DoublePVP uses the PVP layout; every other battle type gets the PVE screen.
            bool is_pvp = _data.battleType == Enum_BattleType.DoublePVP;
            CommonDataMgr.createPrefab(GameConfig.CANVAS.gameObject, Enum_Bundle.ui_bundle.ToString(),
                is_pvp ? "UI_BattleResultForPVP" : "UI_BattleResultForPVE", (GameObject x) =>
            {
                if (is_pvp)
                {
                    UI_BattleResultForPVP _pvp = UGUItools.addCompTo<UI_BattleResultForPVP>(x, null);
                    // _view is set only inside the load callback, once the prefab has been
                    // created.
                    _view = _pvp;
                    _pvp.InitData(_data);
                }
                else
                {
                    UI_BattleResultForPVE _pve = UGUItools.addCompTo<UI_BattleResultForPVE>(x, null);
                    _view = _pve;
                    _pve.InitData(_data);
                }
            }, false);
            return true;
        }

        private bool ShowScoreList(object[] args)
        {
            // The score data is read when the event fires and captured by the callback.
            BattleResultScoreData _data = ((BattleProxy)facade.GetProxy(BattleCommand.NAME)).battleResultData.resultScoreData;
            CommonDataMgr.createPrefab(GameConfig.CANVAS.gameObject, Enum_Bundle.ui_bundle.ToString(), "UI_BattleResultScore", (GameObject x) =>
            {
                _score = UGUItools.addCompTo<UI_BattleResultScore>(x, null);
                _score.InitData(_data);
                UIHelper.OnClick(HideScoreList, x.transform.FindChild("bg").gameObject);
            }, false);
            return true;
        }

        private void HideScoreList(GameObject go)
        {
            // Nulling _score after destroying it keeps OnDispose from destroying the same object
            // again.
            Object.Destroy(_score.gameObject);
            _score = null;
            facade.DispatchEvent(new GameEvent(Event_Enum.BattleResult_HideScoreList.ToString()));
        }
    }
}
