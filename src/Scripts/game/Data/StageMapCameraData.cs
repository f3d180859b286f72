/*
 * Data record holding a chapter id, its stage map, and top and bottom camera limits.
 */
namespace melbeVo
{
	public class StageMapCameraData : IData
	{
		public int chapter_id;
		public StageMapVO stage_mapVO;
		public int camera_top_limit;
		public int camera_bottom_limit;
		public float camera_top_relate_limit;
		public float camera_bottom_raleate_limit;
	}
}
