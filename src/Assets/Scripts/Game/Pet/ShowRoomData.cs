/*
 * Holds a show map configuration together with its show record as one data object.
 */
namespace melbeVo
{
    public class ShowRoomData : IData
    {
      
        public ShowMapVO showMapVo;
      
        public ShowVO showVo;
    }
}
