/*
 * Per-map entry data: the map config plus its rest and total counts.
 */
using melbeVo;

namespace melbeVo {
    public class SelectMapItemDataUI : IData {
        public ShowMapVO showMap;
        public int restCount;
        public int totalCount;
    }
}
