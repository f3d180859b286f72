/*
 * Drives the lucky turntable window. GameAwake finds the grid, the hidden cell template and the
 * buttons, and wires run, five-run and reset to the proxy. FillSlots rebuilds one cell per prize
 * when the mediator receives slot data. PlayRun moves a highlight around the cells, stops it at
 * each index the server returned, and then applies the player diff and shows the rewards. The
 * static locked_Close, set when a run is requested, and the local _running together block run,
 * reset and close while a result is pending or playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    /// <summary>
    /// 幸运转盘界面: 格子上的奖品, 单抽/五连抽/重置, 摇奖时高亮在格子间转动后停在抽中的格子上
    /// </summary>
    public class UI_LuckyTurnTable : UI_CommonAni
    {
        /// <summary>
        /// 摇奖中不能关闭界面 (任何服务器应答经 MsgPool.CheckError 时解锁)
        /// </summary>
        public static bool locked_Close = false;

        private Transform _grid;
        private GameObject _itemPrefab;
        private GameObject _closeBtn;
        private Transform _runBtn;
        private Transform _runFiveBtn;
        private Transform _resetBtn;

        /// <summary>
        /// Cells in prize order; Select and the animation index into this list, so it must match
        /// what FillSlots built.
        /// </summary>
        private List<Transform> _cells = new List<Transform>();
        /// <summary>
        /// True while IE_Run plays; cleared only when the coroutine finishes.
        /// </summary>
        private bool _running = false;

        protected override void GameAwake()
        {
            base.GameAwake();
            this._grid = this.m_uiTrans.FindChild("bg/Grid");
            this._itemPrefab = this.m_uiTrans.FindChild("bg/ItemPrefab").gameObject;
            // The template stays hidden; FillSlots activates each clone.
            this._itemPrefab.SetActive(false);
            this._closeBtn = this.m_uiTrans.FindChild("bg/Close").gameObject;
            this._runBtn = this.m_uiTrans.FindChild("bg/RunBtn");
            this._runFiveBtn = this.m_uiTrans.FindChild("bg/RunFiveBtn");
            this._resetBtn = this.m_uiTrans.FindChild("bg/ResetBtn");

            UIHelper.TranslateStaticLable(this.m_uiTrans, "180001", "bg/Title");
            PrefabInPrefab.GetChild(this._runBtn, x => x.FillCommonBtn(ConvertDataMgr.GetTextByID("180002"), go => OnClickRun(false)));
            PrefabInPrefab.GetChild(this._runFiveBtn, x => x.FillCommonBtn(ConvertDataMgr.GetTextByID("180003"), go => OnClickRun(true)));
            PrefabInPrefab.GetChild(this._resetBtn, x => x.FillCommonBtn(ConvertDataMgr.GetTextByID("180004"), OnClickReset));
        }

        protected override void GameStart()
        {
            // The mask and the close button share one handler.
            UIHelper.OnClick(OnClickClose, this.m_maskBtn, this._closeBtn);
        }

        /// <summary>
        /// 按奖品列表重建格子
        /// </summary>
        public void FillSlots(List<Res> slots)
        {
            // Old cells are removed and the list cleared first, so server indexes line up with the
            // new prizes; an empty list leaves an empty grid.
            this._grid.DestroyAllChildren();
            this._cells.Clear();
            foreach (Res res in slots)
            {
                GameObject cell = UIHelper.CloneGo(this._grid, this._itemPrefab);
                cell.SetActive(true);
                cell.transform.FindChild("num").GetComponent<Text>().text = res.amount.ToString();
                cell.transform.FindChild("select").gameObject.SetActive(false);
                // A prize id with no ResVO entry still gets a cell with its amount but no icon.
                if (DataBase.HasData<ResVO>(res.id.ToString()))
                {
                    ResVO vo = DataBase.GetData<ResVO>(res.id.ToString());
                    CommonDataMgr.createPrefab(cell.transform.FindChild("icon").gameObject, vo.bundle, vo.prefab1);
                }
                this._cells.Add(cell.transform);
            }
        }

        /// <summary>
        /// 播放转动: 高亮转两圈后依次停在每个抽中的格子上, 然后更新玩家数据并发奖, 解锁关闭
        /// </summary>
        public void PlayRun(LOTTERY_RUN_RSP rsp)
        {
            StartCoroutine(IE_Run(rsp));
        }

        IEnumerator IE_Run(LOTTERY_RUN_RSP rsp)
        {
            this._running = true;
            int cur = 0;
            // With no cells the loop is skipped, and the rewards are still handed out without
            // animation.
            for (int i = 0; i < rsp.index_list.Count && this._cells.Count > 0; i++)
            {
                // Modulo keeps the index on the wheel; e.g. with 8 cells an index of 10 lands on
                // cell 2.
                int target = rsp.index_list[i] % this._cells.Count;
                // The first stop adds two full laps and later stops only move forward. Example
                // with 8 cells: from cur 0 to target 3 takes 16 + 3 = 19 steps, ending at 19 % 8 =
                // 3; then to target 1 takes (1 - 3 + 8) % 8 = 6 steps; the same target again takes
                // 0.
                int steps = (i == 0 ? this._cells.Count * 2 : 0) + (target - cur + this._cells.Count) % this._cells.Count;
                for (int s = 0; s < steps; s++)
                {
                    // Each step advances one cell, wraps at the end and lasts 0.05 seconds.
                    cur = (cur + 1) % this._cells.Count;
                    this.Select(cur);
                    yield return new WaitForSeconds(0.05f);
                }
                // Covers the zero-step case where the target is already the current cell.
                this.Select(target);
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
                yield return new WaitForSeconds(0.3f);
            }
            // Unlocking waits until the last stop has shown, so the window cannot close during the
            // animation.
            this._running = false;
            locked_Close = false;
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            CommonDataMgr.GetNormalReward(new GetRewardData()
            {
                drop_list = ConvertDataMgr.Res2DropData(rsp.res_list),
                isAutoQuit = true,
                quitTime = 1f,
                isFlyToUp = true
            });
        }

        /// <summary>
        /// Lights exactly one cell; an index outside the list turns them all off.
        /// </summary>
        private void Select(int index)
        {
            for (int i = 0; i < this._cells.Count; i++)
            {
                this._cells[i].FindChild("select").gameObject.SetActive(i == index);
            }
        }

        /// <summary>
        /// Fetched on each use rather than cached.
        /// </summary>
        private UI_LuckyTurnTableProxy Proxy
        {
            get { return (UI_LuckyTurnTableProxy)facade.GetProxy(UI_LuckyTurnTableCommand.NAME); }
        }

        private void OnClickRun(bool isFive)
        {
            // locked_Close covers the wait for the server response and _running covers the
            // animation; either one refuses the click.
            if (this._running || locked_Close)
                return;
            this.Proxy.Run(isFive);
        }

        private void OnClickReset(GameObject go)
        {
            if (this._running || locked_Close)
                return;
            this.Proxy.Reset();
        }

        private void OnClickClose(GameObject go)
        {
            if (this._running || locked_Close)
                return;
            // The home UI is shown again and the command removed only after the close animation
            // ends; removal leads to the mediator destroying this view.
            closeUI(() =>
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
                facade.RemoveCmd(UI_LuckyTurnTableCommand.NAME);
            });
        }
    }
}
