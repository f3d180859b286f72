/*
 * Drags a top-down camera along the world z axis over a vertically stacked stage map, where each
 * chapter spans 220 units of z. SetCameraDataByChapter fixes the scroll range and start position
 * from the chapter and level. While the mouse is held, vertical pointer movement becomes a clamped
 * target in m_newPos, and the camera eases toward it each frame. Chapters recorded through
 * GetStageCameraData let CheckShowOrHide raise Stage_ShowOrHideMap when the target enters another
 * chapter or the drag direction flips.
 */
using proto;
using System.Collections.Generic;
using UnityEngine;

namespace melbeVo
{
    public class MoveCamera : ViewBasic
    {
        /// <summary>
        /// Scroll limits in z: the top limit is the smaller number and the bottom limit the larger,
        /// since later chapters lie at lower z.
        /// </summary>
        float bottom_z, top_init_limit, bottom_init_limit;
        float top_last_limit, bottom_last_limit;
        private Vector3 _prevPosition;
        private float _delta_time = 0f;
        private float _rate;
        public int chapterID = 1;
        private float move_rate = 1;//移动速率
        private Vector3 inertia = new Vector3();
        private Vector3 currentSpeed = new Vector3();
        private bool isStartCheck = false;
        private List<StageMapCameraData> stageMapCameraList = new List<StageMapCameraData>();

        /// <summary>
        /// Direction of the last drag; kept unchanged by frames with no vertical movement.
        /// </summary>
        private Enum_MoveDirect isToUP = Enum_MoveDirect.NONE;

        private Enum_MoveDirect lastDirectIsUp = Enum_MoveDirect.NONE;
        private Vector3 m_newPos;
        private int lastChapterID = 0;

        protected override void GameAwake()
        {
            
        }
        protected override void GameStart()
        {
            move_rate = 2.5f;
        }
        protected override void GameUpdate()
        {
            // While the pointer is over any of these canvases there is no input and no easing, so
            // dragging a panel does not scroll the map.
            if (UIHelper.RayOverUI(Enum_Canvas.Canvas.ToString(), Enum_Canvas.RootCanvas.ToString(), Enum_Canvas.CanvasFront.ToString(), Enum_Canvas.MessageBoxCanvas_2d.ToString(),Enum_Canvas.UI_GameGuiderCanvas.ToString()))
            {
                return;
            }

            HandleMouseInput();
        }

        protected override void GameOnDestroy()
        {

        }

        /// <summary>
        /// 设置相机数据
        /// </summary>
        /// <param name="is_need_guide_elite">true表示在初始化的时候要初始化任意关卡且引导到精英关卡</param>
        public void SetCameraDataByChapter(int chapter_id, int lvl_id, bool is_need_guide_elite = false, Enum_StageDiffcult _type = Enum_StageDiffcult.ordinary, int open_chapter = 1)
        {
            // The range always runs from 134, the bottom of chapter 1, to the top of chapter_id,
            // e.g. chapter 3 gives bottom_z −306 and a top limit of −421.
            this.bottom_init_limit = 134f;
            this.GetChapterMapZ(chapter_id, out this.bottom_z, out this.top_init_limit);

            // With the elite guide the chapter steps back one, but never below 1, and the level
            // becomes 1 for elite or 18 for ordinary. An ordinary guide also replaces open_chapter
            // with that chapter, e.g. chapter 4 becomes chapter 3, level 18.
            chapter_id = chapter_id > 1 ? (is_need_guide_elite ? chapter_id - 1 : chapter_id) : chapter_id;
            if (is_need_guide_elite && _type == Enum_StageDiffcult.ordinary)
            {
                open_chapter = chapter_id;
            }
            lvl_id = is_need_guide_elite ? (_type == Enum_StageDiffcult.elite ? 1 : 18) : lvl_id;

            this.InitCameraPos(chapter_id, lvl_id, open_chapter);
        }

        public void InitCameraPos(int chapter_id, int _lvl, int open_chapter_id = 1)
        {
            float _b_z = this.bottom_z;
            float _t_z = this.top_init_limit;
            this.GetChapterMapZ(open_chapter_id, out _b_z, out _t_z);

            this.setCameraInitData(open_chapter_id, _lvl, _b_z, _t_z);
        }

        /// <summary>
        /// 根据章节计算相机限位
        /// </summary>
        private void GetChapterMapZ(int chapter_id, out float _b_z, out float _t_z)
        {
            this.bottom_init_limit = 134f;
            if (chapter_id == 1)
            {
                _b_z = 134f;
            }
            else
            {
                // Chapter n's bottom is 134 − 220·(n−1) and its top lies 115 below that, e.g.
                // chapter 2 spans −86 to −201; chapter 1 also fits this formula.
                _b_z = 134 - 220 * (chapter_id - 1);
            }
            _t_z = _b_z - 115f;
        }

        //计算最上方和最下方
        private void GetCameraLimit(int chapter_id, out int b_z, out int t_z)
        {
            b_z = 0;
            t_z = 0;
            if (chapter_id == 1)
            {
                b_z = 134;
            }
            else
            {
                b_z = 134 - 220 * (chapter_id - 1);
            }
            t_z = b_z - 115;
        }

        //计算相邻地图上下限
        private void GetCameraRelateLimit(int chapter_id, out float b_z, out float t_z)
        {
            // Band used to detect the current chapter. It is 220 wide and starts 4 above the
            // camera bottom, e.g. chapter 2 covers −82 to −302, so neighbouring bands meet at one
            // edge.
            b_z = 138 - (chapter_id - 1) * 220;
            t_z = 138 - chapter_id * 220;
        }

        private void setCameraInitData(int chapter_id, int lvl_id, float _b_z, float _t_z)
        {
            float _pos_z = _b_z;
            // Start by level: chapter 1 up to level 7 and other chapters up to level 6 start at
            // the chapter bottom. Levels 7–12 start 40 lower in z, level 13 starts 80 lower, and
            // level 14 and later start at the chapter top.
            if (chapter_id == 1 && lvl_id <= 7)
            {
                _pos_z = _b_z;
            }
            else
            {
                if (lvl_id <= 6)
                {
                    _pos_z = _b_z;
                }
                else if (lvl_id <= 12)
                {
                    _pos_z = _b_z - 40f;
                }
                else if (lvl_id < 14)//-12-13关
                {
                    _pos_z = _b_z - 80f;
                }
                else
                {
                    _pos_z = _t_z;
                }
            }
            // Target and actual position are set together so the per-frame lerp does not pull the
            // camera back to an older target.
            this.ChangeNewPos(new Vector3(3.9f, 100f, _pos_z));
            this.CheckShowOrHide();
            transform.position = new Vector3(3.9f, 100f, _pos_z);
        }

        void HandleMouseInput()
        {
            if (Input.GetMouseButtonDown(0))
            {
                this._prevPosition = UIHelper.GetClickPos();
            }

            if (Input.GetMouseButton(0))
            {
                this.isStartCheck = true;
                // Each held frame turns pointer movement since the previous frame into a new
                // target relative to the camera's current position.
                Vector3 currentPosition = UIHelper.GetClickPos();
                this.checkIsFlash(this.transform.position);
                this.moveCamera(this._prevPosition, currentPosition);
                this.CheckShowOrHide();
                this._prevPosition = currentPosition;
            }

            // Once a drag has happened, easing runs every frame, also after release, so the camera
            // glides to the last target and is clamped again.
            if (this.isStartCheck)
            {
                this.transform.position = Vector3.Lerp(this.transform.position, m_newPos, Time.deltaTime * move_rate);
                this.checkLimitPos();
            }
        }

        //移动相机
        void moveCamera(Vector3 prevPosition, Vector3 curPosition)
        {
            // Only y counts and its sign is reversed: pointer y falling by 5 gives off.y 5,
            // direction UP and a z target 5 lower.
            Vector3 _off_pos = prevPosition - curPosition;
            if (_off_pos.y > 0) { this.isToUP = Enum_MoveDirect.UP; }
            else if (_off_pos.y < 0) { this.isToUP = Enum_MoveDirect.DOWN; }

            Vector3 _extern_pos = new Vector3(0, 0, -_off_pos.y);//相机移动效果，地图比较远y为100以上
            Vector3 new_pos = this.transform.position + _extern_pos;
            this.getNewPos(new_pos); //计算新位置

        }

        //设置新位置限位
        private void getNewPos(Vector3 new_pos)
        {
            // Targets outside [top_init_limit, bottom_init_limit] snap to the limit, with x reset
            // to 3.9 and y to 100.
            if (new_pos.z <= this.top_init_limit)
            {
                this.ChangeNewPos(new Vector3(3.9f, 100f, this.top_init_limit));
            }
            else if (new_pos.z >= this.bottom_init_limit)
            {
                this.ChangeNewPos(new Vector3(3.9f, 100f, this.bottom_init_limit));
            }
            else
            {
                this.ChangeNewPos(new_pos);
            }
        }

        private void checkLimitPos()
        {
            if (this.transform.position.z <= this.top_init_limit)
            {
                this.transform.position = new Vector3(3.9f, 100f, this.top_init_limit);
            }
            else if (this.transform.position.z >= this.bottom_init_limit)
            {
                this.transform.position = new Vector3(3.9f, 100f, this.bottom_init_limit);
            }
        }

        private bool checkIsFlash(Vector3 new_pos)
        {
            if (new_pos.z <= this.top_init_limit)
            {
                this.ChangeNewPos(new Vector3(3.9f, 100f, this.top_init_limit));
                return true;
            }
            else if (new_pos.z >= this.bottom_init_limit)
            {
                this.ChangeNewPos(new Vector3(3.9f, 100f, this.bottom_init_limit));
                return true;
            }
            else
            {
                this.ChangeNewPos(new_pos);
                return false;
            }
        }

        private void ChangeNewPos(Vector3 new_pos)
        {
            this.m_newPos = new_pos;
        }

        /// <summary>
        /// Records a chapter's limits for map detection; every call appends, and CheckShowOrHide
        /// reports only when more than three records exist.
        /// </summary>
        public StageMapCameraData GetStageCameraData(int chapter)
        {
            StageMapCameraData _data = new StageMapCameraData();
            _data.chapter_id = chapter;
            int b_z = 0;
            int t_z = 0;
            this.GetCameraLimit(chapter, out b_z, out t_z);
            _data.camera_bottom_limit = b_z;
            _data.camera_top_limit = t_z;

            float top_relate_limit = 0;
            float bottom_relate_limit = 0;
            this.GetCameraRelateLimit(chapter, out bottom_relate_limit, out top_relate_limit);
            _data.camera_bottom_raleate_limit = bottom_relate_limit;
            _data.camera_top_relate_limit = top_relate_limit;
            this.stageMapCameraList.Add(_data);
            return _data;
        }

        public void CheckShowOrHide()
        {
            if (this.stageMapCameraList.Count <= 3)
            {
                return;
            }
            StageMapCameraData _data = this.GetCurMapData();
            if (_data != null)
            {
                int _now_chapter = _data.chapter_id;
                // Fires only on a change of chapter or direction, e.g. dragging down inside
                // chapter 2 after dragging up sends it again.
                if (_now_chapter == this.lastChapterID && this.isToUP == this.lastDirectIsUp)
                {
                    return;
                }
                this.lastChapterID = _data.chapter_id;
                this.lastDirectIsUp = this.isToUP;
                facade.DispatchEvent(new GameEvent(Event_Enum.Stage_ShowOrHideMap.ToString(), this.lastChapterID, this.lastDirectIsUp));
            }
            else
            {
                DebugTool.LogGreen("_data == null");
            }
        }

        private StageMapCameraData GetCurMapData()
        {
            foreach (StageMapCameraData data in this.stageMapCameraList)
            {
                // Bounds are inclusive and the first match wins, so a target exactly on a shared
                // edge belongs to the chapter recorded first.
                if (this.m_newPos.z >= data.camera_top_relate_limit && this.m_newPos.z <= data.camera_bottom_raleate_limit)
                {
                    return data;
                }
            }
            return null;
        }

        private bool checkIsNeedStop(Vector3 new_pos)
        {
            if (new_pos.z > this.top_init_limit && new_pos.z < this.bottom_init_limit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
