/*
 * Keeps one scene object laid over the grid cells covered by the furniture being edited, and
 * reports whether that furniture fits where it is. The object is only repositioned inside Follow,
 * so Follow has to be called again after each move.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 家具影子: 跟着正在编辑的家具, 铺在它占的格子上, 显示能否放下
    /// </summary>
    public class FurnitureShadow : ViewBasic
    {
        public static FurnitureShadow Inst = null;

        private Furn _target = null;

        /// <summary>
        /// 正在编辑的家具在当前位置放得下
        /// </summary>
        public bool CanSet
        {
            // Returns false while nothing is being followed; otherwise it uses the furniture's own
            // CanSetHere check.
            get { return _target != null && _target.CanSetHere(); }
        }

        protected override void GameAwake()
        {
            Inst = this;
            gameObject.SetActive(false);
        }

        protected override void GameOnDestroy()
        {
            if (Inst == this)
            {
                Inst = null;
            }
        }

        /// <summary>
        /// 跟随家具 (为空时隐藏)
        /// </summary>
        public void Follow(Furn furn)
        {
            _target = furn;
            if (furn == null)
            {
                gameObject.SetActive(false);
                return;
            }

            RoomMap map;
            RoomMap.IVector3 pos, footprint;
            furn.GetArea(out map, out pos, out footprint);
            float len = RoomProxy.MapGridUnityLen;
            transform.position = map.GridToWorld(pos, footprint);
            // Each axis is scaled to cells times cell length. For example, a 2x1x1 footprint with
            // a cell length of 0.5 gives a scale of 1 x 0.5 x 0.5, centred on the area by
            // GridToWorld.
            transform.localScale = new Vector3(footprint.x * len, footprint.y * len, footprint.z * len);
            gameObject.SetActive(true);
        }
    }
}
