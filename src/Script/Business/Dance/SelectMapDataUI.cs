/*
 * Holds the stages offered on the map-selection screen with remaining and total challenge counts.
 */
using System.Collections.Generic;
using melbeVo;

namespace melbeVo {
    /// <summary>
    /// 选地图界面的数据: 可选的舞台和剩余/总挑战次数
    /// </summary>
    public class SelectMapDataUI : IData {
        public List<SelectMapItemDataUI> items = new List<SelectMapItemDataUI>();
        public int restCount;
        public int totalCount;
    }
}
