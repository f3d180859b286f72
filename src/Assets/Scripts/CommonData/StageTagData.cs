/*
 * Holds one tag's scoring state. The constructor loads the ResVO for a nonzero tag id and casts
 * the id to Enum_TagType. InitAddData overwrites the figures of the last addition and adds
 * canAddScore into totalScore, while InitActionForClothData scales a basic score.
 */
namespace melbeVo
{
	public class StageTagData
	{
		public int TagID;
		public ResVO TagTypeVo;
		public Enum_TagType tagType;
		public int totalScore;
		public int canAddScore;
		public int basicScore;
		public float addRate;
		public float groupRate;
		public bool isTargetTag;
		public int TotalActionScoreForCloth;

		public StageTagData (int tag_id, bool is_target_tag)
		{
			TagID = tag_id;
			if (TagID != 0) {
				TagTypeVo = DataBase.GetData<ResVO> (TagID.ToString ());
				tagType = (Enum_TagType)TagID;
			}
			isTargetTag = is_target_tag;
		}

		public void InitAddData (int can_add_score, int basic_score, float add_rate, float group_rate)
		{
			canAddScore = can_add_score;
			basicScore = basic_score;
			addRate = add_rate;
			groupRate = group_rate;
			totalScore += canAddScore;
		}

		public int InitActionForClothData (int can_add_score, int basic_score, float add_rate, float group_rate, float same_color_rate, bool is_add_in = true)
		{
			// The rates are added, not multiplied: basic 100 with rates 0.5, 0.2 and 0.1 gives
			// 180, truncated to an int; is_add_in also adds it into TotalActionScoreForCloth.
			float action_score = basic_score * (1f + add_rate + group_rate + same_color_rate);
			if (is_add_in) {
				TotalActionScoreForCloth += (int)action_score;
			}
			return (int)action_score;
		}
	}
}
