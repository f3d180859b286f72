/*
 * Plain pair recording one detected group's card type and starting index; the constructor only
 * assigns both.
 */
namespace melbeVo
{
	/// <summary>
	/// 分析出的一个牌型组: 牌型和它开始的位置
	/// </summary>
	public class GroupCardData
	{
		public Enum_CardType groupType;
		public int startIndex;

		public GroupCardData (Enum_CardType group_type, int start_index)
		{
			groupType = group_type;
			startIndex = start_index;
		}
	}
}
