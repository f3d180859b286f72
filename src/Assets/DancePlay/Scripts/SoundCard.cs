/*
 * Named integer counts of cards for each same-card group size.
 */
namespace melbeVo
{
	/// <summary>
	/// 牌型的张数
	/// </summary>
	public static class SoundCard
	{
		public const int SC_DOUBLE = 2;
		public const int SC_3_SAME = 3;
		public const int SC_4_SAME = 4;
		public const int SC_5_SAME = 5;
		public const int SC_6_SAME = 6;
	}
}
