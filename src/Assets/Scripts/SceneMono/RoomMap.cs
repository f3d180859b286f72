/*
 * Models one placement surface of the room as a 3D grid of integer owner ids. An axis of size 0
 * collapses to a single cell, so a wall or floor is a flat slab. World and grid positions convert
 * through the surface's corner, the cell length and a floor-dependent Y offset, which
 * ResetMapStartPosY has to refresh when the floor changes. Footprint, WorldToGrid and ClampPos
 * produce a candidate area, CanSet tests it, and SetFlag or ClearFlag record or release it. Static
 * helpers map scene layers to surfaces and compare vectors.
 */
using System;
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 房间的一面 (地面, 正面墙, 左右侧墙) 的摆放格子: 格子坐标与场景坐标的换算, 每格被哪件家具占用
    /// </summary>
    public class RoomMap
    {
        /// <summary>
        /// 摆放区域 (布置表 place.type): 四面摆家具的区域和左右两半的装潢 (地板, 墙纸, 地毯)
        /// </summary>
        public enum SetArenaType
        {
            None = 0,
            Floor = 1,          // 地面
            Wall = 2,           // 正面墙
            Left = 3,           // 左侧墙
            Right = 4,          // 右侧墙
            LeftFloor = 5,      // 左地板
            RightFloor = 6,     // 右地板
            LeftWall = 7,       // 左墙纸
            RightWall = 8,      // 右墙纸
            LeftCarpet = 9,     // 左地毯
            RightCarpet = 10,   // 右地毯

            /// <summary>
            /// The aliases share numeric values with the names above; for example, CarpetYES is 9,
            /// the same as LeftCarpet.
            /// </summary>
            FloorLeft = LeftFloor,
            FloorRight = RightFloor,
            WallLeft = LeftWall,
            WallRight = RightWall,
            CarpetYES = LeftCarpet,
            CarpetNO = RightCarpet,
        }

        /// <summary>
        /// 家具的摆放方式 (家具表 setType)
        /// </summary>
        public enum SetType
        {
            None = 0,
            Floor = 1,              // 摆在地面
            Wall = 2,               // 挂在墙上
            LeftOrRightFloor = 3,   // 装潢: 左右地板
            LeftOrRightWall = 4,    // 装潢: 左右墙纸
            Carpet = 5,             // 装潢: 左右地毯
        }

        /// <summary>
        /// 整数格子坐标
        /// </summary>
        [Serializable]
        public struct IVector3
        {
            public int x;
            public int y;
            public int z;

            public IVector3(int _x, int _y, int _z)
            {
                x = _x;
                y = _y;
                z = _z;
            }

            public IVector3(Vector3 v)
            {
                // Math.Round on a double rounds halves to even by default, so 2.5 becomes 2 and
                // 3.5 becomes 4.
                x = (int)Math.Round(v.x);
                y = (int)Math.Round(v.y);
                z = (int)Math.Round(v.z);
            }
        }

        /// <summary>
        /// 点中墙面或地面的位置
        /// </summary>
        public class RayClickPos
        {
            public Vector3 pos;
            public SetArenaType wallType;
        }

        public SetArenaType type = SetArenaType.None;
        private Vector3 _startPos;      // 第一格的角 (一楼)
        private float _startY;          // 当前楼层的起始高度
        private IVector3 _size;         // 各方向的格数, 0 表示这面没有这个方向
        /// <summary>
        /// Indexed as [x, y, z]. An id of 0 means the cell is free, so an owner with id 0 is
        /// indistinguishable from an empty cell.
        /// </summary>
        private int[,,] _flag;          // 占用这格的家具 (0 为空)

        public void Init(SetArenaType _type, Vector3 startPos, IVector3 size)
        {
            type = _type;
            _startPos = startPos;
            _size = size;
            // Every dimension is at least 1. For example, a surface of size (10, 0, 8) gets a
            // 10x1x8 array.
            _flag = new int[Math.Max(1, size.x), Math.Max(1, size.y), Math.Max(1, size.z)];
            ResetMapStartPosY();
        }

        /// <summary>
        /// 起始高度跟随当前楼层
        /// </summary>
        public void ResetMapStartPosY()
        {
            // Only Y follows the floor; X and Z always come straight from _startPos.
            _startY = _startPos.y + RoomProxy.GetHouseYOffset;
        }

        /// <summary>
        /// 清空占用
        /// </summary>
        public void ResetMapFlag()
        {
            if (_flag != null)
            {
                Array.Clear(_flag, 0, _flag.Length);
            }
        }

        /// <summary>
        /// 家具在这一面占的格数: 这一面没有的方向占一格, 侧墙上家具的宽摆在前后方向
        /// </summary>
        public IVector3 Footprint(IVector3 size)
        {
            IVector3 f = size;
            if (type == SetArenaType.Left || type == SetArenaType.Right)
            {
                // On side walls the item's width moves to the Z axis and X becomes 0, which the
                // next line turns into 1. For example, size (2, 3, 1) becomes (0, 3, 2), and on a
                // wall of size (0, y, z) that gives (1, 3, 2).
                f = new IVector3(0, size.y, size.x);
            }
            // An axis this surface lacks is always 1 cell; any other axis is at least 1, even for
            // an item size of 0 or less.
            return new IVector3(_size.x == 0 ? 1 : Math.Max(1, f.x), _size.y == 0 ? 1 : Math.Max(1, f.y), _size.z == 0 ? 1 : Math.Max(1, f.z));
        }

        /// <summary>
        /// 场景位置所在的格子, 家具以它为中心时左下角的格子 (不超出这一面)
        /// </summary>
        public IVector3 WorldToGrid(Vector3 world, IVector3 footprint)
        {
            // Works in cell units, subtracting half the footprint and adding 0.5 before flooring
            // so the area is centred on the point. For example, local X 5.3 with footprint 2 gives
            // floor(4.8) = 4, covering cells 4 and 5. The result is then clamped.
            Vector3 local = new Vector3(world.x - _startPos.x, world.y - _startY, world.z - _startPos.z) / RoomProxy.MapGridUnityLen;
            return ClampPos(new IVector3(
                Mathf.FloorToInt(local.x - footprint.x * 0.5f + 0.5f),
                Mathf.FloorToInt(local.y - footprint.y * 0.5f + 0.5f),
                Mathf.FloorToInt(local.z - footprint.z * 0.5f + 0.5f)), footprint);
        }

        /// <summary>
        /// 家具占的格子区域的中心 (贴着这一面)
        /// </summary>
        public Vector3 GridToWorld(IVector3 pos, IVector3 footprint)
        {
            float len = RoomProxy.MapGridUnityLen;
            // An axis the surface lacks stays on the surface's plane; any other axis uses (pos +
            // footprint/2) * len. For example, pos 4, footprint 2 and len 0.5 give start + 2.5.
            return new Vector3(
                _startPos.x + (_size.x == 0 ? 0 : (pos.x + footprint.x * 0.5f) * len),
                _startY + (_size.y == 0 ? 0 : (pos.y + footprint.y * 0.5f) * len),
                _startPos.z + (_size.z == 0 ? 0 : (pos.z + footprint.z * 0.5f) * len));
        }

        public IVector3 ClampPos(IVector3 pos, IVector3 footprint)
        {
            // The upper bound is the grid size minus the footprint, so the area fits inside. If
            // the footprint is larger than the surface, the bound is 0 and the area still
            // overhangs, which CanSet then rejects.
            return new IVector3(
                Mathf.Clamp(pos.x, 0, Math.Max(0, _flag.GetLength(0) - footprint.x)),
                Mathf.Clamp(pos.y, 0, Math.Max(0, _flag.GetLength(1) - footprint.y)),
                Mathf.Clamp(pos.z, 0, Math.Max(0, _flag.GetLength(2) - footprint.z)));
        }

        /// <summary>
        /// 区域都在这一面内, 且没有被别的家具占用
        /// </summary>
        public bool CanSet(IVector3 pos, IVector3 footprint, int owner)
        {
            // Out-of-range areas fail before the loops, so the loops never index outside the
            // array.
            if (pos.x < 0 || pos.y < 0 || pos.z < 0
                || pos.x + footprint.x > _flag.GetLength(0)
                || pos.y + footprint.y > _flag.GetLength(1)
                || pos.z + footprint.z > _flag.GetLength(2))
            {
                return false;
            }
            for (int i = pos.x; i < pos.x + footprint.x; i++)
                for (int j = pos.y; j < pos.y + footprint.y; j++)
                    for (int k = pos.z; k < pos.z + footprint.z; k++)
                        if (_flag[i, j, k] != 0 && _flag[i, j, k] != owner)
                            return false;
            return true;
        }

        /// <summary>
        /// 标记区域被这件家具占用 (超出的部分不标)
        /// </summary>
        public void SetFlag(IVector3 pos, IVector3 footprint, int owner)
        {
            // The loop bounds are clipped, so only the cells inside the grid are marked. Occupancy
            // is not checked: other owners' cells in the area are overwritten.
            for (int i = Math.Max(0, pos.x); i < Mathf.Min(_flag.GetLength(0), pos.x + footprint.x); i++)
                for (int j = Math.Max(0, pos.y); j < Mathf.Min(_flag.GetLength(1), pos.y + footprint.y); j++)
                    for (int k = Math.Max(0, pos.z); k < Mathf.Min(_flag.GetLength(2), pos.z + footprint.z); k++)
                        _flag[i, j, k] = owner;
        }

        /// <summary>
        /// 清除这件家具的占用
        /// </summary>
        public void ClearFlag(int owner)
        {
            // Scans the whole grid, so the cost grows with the surface size rather than the item
            // size.
            for (int i = 0; i < _flag.GetLength(0); i++)
                for (int j = 0; j < _flag.GetLength(1); j++)
                    for (int k = 0; k < _flag.GetLength(2); k++)
                        if (_flag[i, j, k] == owner)
                            _flag[i, j, k] = 0;
        }

        /// <summary>
        /// 第一个放得下的位置, 没有时为 -1
        /// </summary>
        public IVector3 FindFreePos(IVector3 footprint, int owner)
        {
            // Scans Y outermost, then Z, with X innermost, so the lowest row and the smallest Z
            // win first. The result is (-1, -1, -1) when nothing fits.
            for (int j = 0; j + footprint.y <= _flag.GetLength(1); j++)
                for (int k = 0; k + footprint.z <= _flag.GetLength(2); k++)
                    for (int i = 0; i + footprint.x <= _flag.GetLength(0); i++)
                        if (CanSet(new IVector3(i, j, k), footprint, owner))
                            return new IVector3(i, j, k);
            return new IVector3(-1, -1, -1);
        }

        #region 工具
        /// <summary>
        /// 是否墙面或地面的层
        /// </summary>
        public static bool IsWallLayer(int layer)
        {
            // Only these four layers count as placement surfaces.
            return layer == (int)Enum_Layer.Floor || layer == (int)Enum_Layer.Wall
                || layer == (int)Enum_Layer.LeftWall || layer == (int)Enum_Layer.RightWall;
        }

        /// <summary>
        /// 墙面或地面的层对应的摆放区域
        /// </summary>
        public static SetArenaType WallLayer2WallEnum(int layer)
        {
            switch ((Enum_Layer)layer)
            {
                case Enum_Layer.Floor: return SetArenaType.Floor;
                case Enum_Layer.Wall: return SetArenaType.Wall;
                case Enum_Layer.LeftWall: return SetArenaType.Left;
                case Enum_Layer.RightWall: return SetArenaType.Right;
                default: return SetArenaType.None;
            }
        }

        /// <summary>
        /// 各分量相差都不超过 delta
        /// </summary>
        public static bool Vector3Equal(Vector3 a, Vector3 b, float delta)
        {
            // The check is per axis and inclusive, not a distance. For example, a difference of
            // exactly delta on every axis still counts as equal.
            return Mathf.Abs(a.x - b.x) <= delta && Mathf.Abs(a.y - b.y) <= delta && Mathf.Abs(a.z - b.z) <= delta;
        }

        public static string Vector3String(Vector3 v)
        {
            // Each component is printed with three decimals.
            return string.Format("({0:F3},{1:F3},{2:F3})", v.x, v.y, v.z);
        }
        #endregion
    }
}
