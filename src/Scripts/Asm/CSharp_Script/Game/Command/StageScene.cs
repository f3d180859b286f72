/*
 * Builds the 3D stage map: one container per chapter laid out along z, one clickable point per
 * stage on it, a camera-moving component and the overlay stage UI. The UI prefab and the point
 * prefab load separately. ShowStages records its arguments, so the point-prefab callback can draw
 * a request made before the prefab arrived. Each ShowStages call recreates all points but keeps
 * the chapter containers. Stage_ShowOrHideMap leaves active only the containers next to a given
 * chapter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 关卡地图场景: 章节地图, 地图上的关卡点, 拖动的地图镜头, 关卡界面 (返回, 难度, 扫荡券, 拼图, 通关奖励)
    /// </summary>
    public class StageScene : SceneBasic
    {
        /// <summary>
        /// 章节地图之间的距离 (与 MoveCamera 的限位相同)
        /// </summary>
        private const float CHAPTER_SPACE = 220f;

        private UI_StageUI ui_stage;
        private MoveCamera moveCamera;
        private GameObject pointItemGO;
        /// <summary>
        /// Keyed by chapter id and created lazily; kept across ShowStages calls until the scene is
        /// destroyed.
        /// </summary>
        private Dictionary<int, GameObject> chapterMaps = new Dictionary<int, GameObject>();
        /// <summary>
        /// The points drawn by the last ShowStages call; destroyed and refilled on each call.
        /// </summary>
        private List<UI_StagePointItem> pointItems = new List<UI_StagePointItem>();

        /// <summary>
        /// Last requested data and difficulty, replayed when the point prefab finishes loading;
        /// RefreshUI also reads curDiff.
        /// </summary>
        private StageDiffcultData curData;
        private Enum_StageDiffcult curDiff = Enum_StageDiffcult.ordinary;

        protected override void GameStart()
        {
            facade.AddEvent(Event_Enum.Stage_ShowOrHideMap.ToString(), Stage_ShowOrHideMap);
            string ui_bundle = Enum_Bundle.ui_bundle.ToString();
            UGUItools.LoadAssetByAssetBundle(ui_bundle, "UI_Stage", (GameObject obj) =>
            {
                ui_stage = UGUItools.createCompByPrefab<UI_StageUI>(obj, GameConfig.CANVAS.gameObject, true, true);
                // The reward tip starts hidden; the mediator passes the real state on its next
                // RefreshUI call.
                RefreshUI(false);
            });
            UGUItools.LoadAssetByAssetBundle(Enum_Bundle.stage_bundle.ToString(), "UI_StagePointItem", (GameObject obj) =>
            {
                pointItemGO = obj;
                if (curData != null)
                {
                    ShowStages(curData, curDiff);
                }
            });
            // Without a main camera moveCamera stays null, and all camera steps below are skipped.
            if (Camera.main != null)
            {
                moveCamera = Camera.main.gameObject.AddComponent<MoveCamera>();
            }
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Stage_ShowOrHideMap.ToString(), Stage_ShowOrHideMap);
            if (ui_stage != null)
            {
                Destroy(ui_stage.gameObject);
            }
            if (moveCamera != null)
            {
                // Only the added component is destroyed, not the camera object.
                Destroy(moveCamera);
            }
        }

        /// <summary>
        /// 显示一种难度的全部章节和关卡点, 镜头移到已打开的最后一关
        /// </summary>
        public void ShowStages(StageDiffcultData data, Enum_StageDiffcult diff)
        {
            curData = data;
            curDiff = diff;
            // The arguments are recorded before this early return, so a request made while the
            // prefab is loading is drawn by its callback.
            if (data == null || pointItemGO == null)
            {
                return;
            }
            for (int i = 0; i < pointItems.Count; i++)
            {
                if (pointItems[i] != null)
                {
                    Destroy(pointItems[i].gameObject);
                }
            }
            pointItems.Clear();

            for (int c = 0; c < data.ChapterDatas.Count; c++)
            {
                List<StageItemData> _items = data.ChapterDatas[c].NormalStageItemDatas;
                // Empty chapters get no container at all.
                if (_items.Count == 0)
                {
                    continue;
                }
                // The container is chosen from the first item; StageProxy groups items by
                // consecutive chapterId, so all items share it.
                GameObject _map = getChapterMap(_items[0].stageVoData.chapterId);
                for (int i = 0; i < _items.Count; i++)
                {
                    UI_StagePointItem _item = UGUItools.createCompByPrefab<UI_StagePointItem>(pointItemGO, _map, true, true);
                    _item.transform.localPosition = pointPos(_items[i].stageVoData.lvlId);
                    _item.diffType = diff;
                    _item.InitData(_items[i]);
                    pointItems.Add(_item);
                }
            }
            if (moveCamera != null)
            {
                // Clamped to at least 1, so with nothing opened (e.g. openedChapter 0) the camera
                // targets chapter 1, stage 1.
                int _chapter = System.Math.Max(1, data.openedChapter);
                moveCamera.SetCameraDataByChapter(_chapter, System.Math.Max(1, data.openedID), false, diff, _chapter);
            }
            RefreshUI(false);
        }

        /// <summary>
        /// 刷新关卡界面: 扫荡券, 难度按钮, 通关奖励提示
        /// </summary>
        public void RefreshUI(bool can_get_reward)
        {
            // Before the UI prefab loads this is a no-op; the load callback calls it once the UI
            // exists.
            if (ui_stage == null)
            {
                return;
            }
            ui_stage.UpdateTicket();
            ui_stage.UpdatePetTitle();
            ui_stage.ShowOrHideRewardTip(can_get_reward);
            // Each difficulty button's state follows curDiff, so it must be set before this call.
            UIHelper.SetActive(curDiff == Enum_StageDiffcult.ordinary, ui_stage.ordinaryBtn);
            UIHelper.SetActive(curDiff == Enum_StageDiffcult.elite, ui_stage.eliteBtn);
        }

        /// <summary>
        /// 章节地图 (StageMapVO 的预制件), 沿 z 依次排开
        /// </summary>
        private GameObject getChapterMap(int chapter_id)
        {
            GameObject _map;
            // A destroyed container compares equal to null in Unity and is rebuilt.
            if (chapterMaps.TryGetValue(chapter_id, out _map) && _map != null)
            {
                return _map;
            }
            _map = UGUItools.createObjTo("chapter_" + chapter_id, gameObject, true);
            // Chapters step back 220 along z from 134: chapter 1 sits at z 134, chapter 3 at 134 −
            // 440 = −306.
            _map.transform.localPosition = new Vector3(0, 0, 134f - CHAPTER_SPACE * (chapter_id - 1));
            chapterMaps[chapter_id] = _map;
            // Without a StageMapVO row the empty container is still used for the points.
            if (DataBase.HasData<StageMapVO>(chapter_id.ToString()))
            {
                StageMapVO _vo = DataBase.GetData<StageMapVO>(chapter_id.ToString());
                CommonDataMgr.createPrefab(_map, _vo.bundle, _vo.prefab, null, false);
            }
            if (moveCamera != null)
            {
                // Called once per newly created container, not for reused ones.
                moveCamera.GetStageCameraData(chapter_id);
            }
            return _map;
        }

        /// <summary>
        /// 关卡点在章节地图上的位置: 沿地图向上左右交替
        /// </summary>
        private static Vector3 pointPos(int lvl_id)
        {
            // Odd levels go left, even levels right, 6 apart along −z: level 1 at (−2,0,0), level
            // 2 at (2,0,−6), level 5 at (−2,0,−24).
            return new Vector3(lvl_id % 2 == 0 ? 2f : -2f, 0, -(lvl_id - 1) * 6f);
        }

        /// <summary>
        /// 镜头移动时只显示当前和相邻章节的地图
        /// </summary>
        private bool Stage_ShowOrHideMap(object[] args)
        {
            // A missing argument throws; Convert accepts any numeric or numeric-string value.
            int _chapter = System.Convert.ToInt32(args[0]);
            foreach (KeyValuePair<int, GameObject> kv in chapterMaps)
            {
                // Chapter 3 leaves containers 2, 3 and 4 active and deactivates the rest.
                UIHelper.SetActive(Mathf.Abs(kv.Key - _chapter) <= 1, kv.Value);
            }
            return true;
        }
    }
}
