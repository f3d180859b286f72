/*
 * Splits a hand of encoded card bytes into scoring groups for rule checking. Each byte's high
 * nibble is its category and its low nibble is its point, and point 0 marks an empty slot that is
 * skipped. Analysis copies six bytes and runs check3_4 to find three- or four-card straights of
 * rising points. It then runs checkSame, starting from the index check3_4 returns, to find runs of
 * equal points, and every valid group lands in groupDataList with its type and start index. The
 * scans share has3, has4, indexOfSameLine and nextIndex; GetCardType sets the flags and check3_4
 * reads them all to decide where checkSame starts and stops, so check3_4 must run first.
 */
namespace melbeVo
{
	using UnityEngine;
	using proto;
	using System;
	using System.Collections.Generic;
	using HutongGames.PlayMaker;

	/// <summary>
	/// 只用于检查玩家操作是否符合后台规则，请勿用于计算玩家分数
	/// </summary>
	public class AnalysisCard
	{
		/// <summary>
		/// Set to true by GetCardType when it classifies a three- or four-card straight; nothing
		/// here sets them back to false, so they stay set for later Analysis calls on the same
		/// instance.
		/// </summary>
		bool has4, has3;
		/// <summary>
		/// Start index of the last straight check3_4 recorded; when it is above 1, checkSame only
		/// scans the cards before it.
		/// </summary>
		int indexOfSameLine;
		/// <summary>
		/// Index just past that straight (its start plus its length), used by check3_4 to pick
		/// checkSame's starting index.
		/// </summary>
		int nextIndex;
		public List<GroupCardData> groupDataList = new List<GroupCardData> ();
		/// <summary>
		/// Working copy of the hand; Analysis overwrites all six entries, so the source array needs
		/// at least six bytes or Array.Copy throws.
		/// </summary>
		private byte[] carddata = new byte[6];

		public AnalysisCard ()
		{

		}

		/// <summary>
		/// Records a group only when card_type is valid; i is the index of the group's first card
		/// within the hand.
		/// </summary>
		public void AddInGroup (Enum_CardType card_type, int i)
		{
			if (card_type != Enum_CardType.CT_INVALID) {
				GroupCardData group_data = new GroupCardData (card_type, i);
				groupDataList.Add (group_data);
			}
		}

		/// <summary>
		/// 分析5张扑克
		/// </summary>
		/// <param name="randomArr">Random arr.</param>
		public void Analysis (byte[] randomArr)
		{
			int index = 0;
			Array.Copy (randomArr, 0, carddata, 0, carddata.Length);
			// The returned index is where checkSame begins: a single straight at indices 0 to 2
			// gives 3, while a straight starting at index 2 or later gives 0.
			index = check3_4 (carddata, index);
			checkSame (carddata, index);
		}

		/// <summary>
		/// Check3s the line same.
		/// </summary>
		/// <returns>The line same.</returns>
		/// <param name="carddata">Carddata.</param>
		/// <param name="index">Index.</param>
		private int check3_4 (byte[] carddata, int index)
		{
			DebugTool.LogCyan ("check3");
			List<byte> tempCards = new List<byte> ();
			int i = index;
			int ed = carddata.Length - 1;
			// Collects into tempCards the cards whose next card's point is exactly one higher; a
			// zero point resets the run, and the run's last card is added when the step breaks.
			// Example: points 3,4,5,9 add cards 0 and 1 on rising steps, then card 2 at the break,
			// leaving three cards and i = 2.
			while (i <= ed) {
				int one_index = getPoint (carddata [i]);
				if (one_index == 0) {
					i++;
					tempCards.Clear ();
					continue;
				}
				int next_index = -1;
				if (i < ed) {
					next_index = getPoint (carddata [i + 1]) - 1;
				}
				if (one_index != next_index) {
					//后面的不连续
					if (i > 1 && tempCards.Count > 0) {
						// A run is closed only once i is 2 or more; a run that breaks at index 1
						// falls through to the clear below and is dropped.
						tempCards.Add (carddata [i]);
						break;
					}
					i++;
					tempCards.Clear ();
				} else {
					if (one_index == next_index) {
						//连续
						tempCards.Add (carddata [i]);
					}
					i++;
				}
			}
			// For three or four rising cards GetCardType returns a straight type and sets has3 or
			// has4, which the branches below read.
			Enum_CardType groupType = GetCardType (tempCards.ToArray (), tempCards.Count);
			if (groupType != Enum_CardType.CT_INVALID) {
				// After the break, i sits on the run's last card, so i + 1 minus the run length is
				// its start: a three-card run closed at 2 starts at 0 with nextIndex 3.
				i++;
				//3张或者4张
				if (has4) {
					//四顺
					DebugTool.LogOrange ("找到四顺,开始在:" + (i - 4));
					AddInGroup (groupType, i - 4);
					indexOfSameLine = i - 4;
					nextIndex = indexOfSameLine + 4;
				}
				if (has3) {
					//三顺
					DebugTool.LogOrange ("找到三顺,开始在:" + (i - 3));
					AddInGroup (groupType, i - 3);
					indexOfSameLine = i - 3;
					nextIndex = indexOfSameLine + 3;
				}
				// Scans the rest of the hand from one past the straight; only the fields it
				// changes matter, because its return value is dropped.
				check3_4 (carddata, i);
			} else if (i < 3) {
				// With no valid group and the scan stopped before index 3, the scan restarts from
				// the card where it stopped, so that card can begin a new run.
				check3_4 (carddata, i);
			}
			//顺子后面的牌不用检查是否组成牌型组
			if (has4 && indexOfSameLine > 1) {
				i = 0;
			} else if (has3 && indexOfSameLine > 1) {
				i = 0;
			} else if (indexOfSameLine > 1) {
				nextIndex = 0;
			}
			// A recorded straight starting at index 2 or later zeroes i, so checkSame starts at 0
			// and stops before the straight. On a fresh instance with no straight, nextIndex stays
			// 0 and the minimum is 0. Example: a straight at 0 to 2 leaves i = 3 and nextIndex =
			// 3, which returns 3.
			int tmp = Mathf.Min (i, nextIndex);
			return tmp;
		}

		private void checkSame (byte[] carddata, int index)
		{
			DebugTool.LogCyan ("checkSame");
			List<byte> tempCards = new List<byte> ();
			bool isAdd = true;
			int i = index;
			int ed = carddata.Length - 1;
			// Cards from the recorded straight onward are left out when that straight starts at
			// index 2 or later.
			if (indexOfSameLine > 1) {
				ed = indexOfSameLine - 1;
			}
			while (i <= ed) {
				int one_index = getPoint (carddata [i]);
				if (one_index == 0) {
					i++;
					continue;
				}
				int next_index = -1;
				if (i < ed) {
					next_index = getPoint (carddata [i + 1]);
				}
				// Equal points are collected the same way the straights are, using an equality
				// test. Example from index 0: points 7,7,7,2 add cards 0 and 1 on the matches,
				// then card 2 at the break, leaving three cards and i = 2.
				if (one_index != next_index) {
					//后面的不连续
					if (i > 0 && tempCards.Count > 0) {
						// isAdd lets the closing card be added once per call; a run is closed only
						// when i is above 0.
						if (isAdd) {
							tempCards.Add (carddata [i]);
							isAdd = false;
						}
						break;
					}
					i++;
				} else {
					if (one_index == next_index) {
						//包含在内5连等
						tempCards.Add (carddata [i]);
					}
					i++;
				}
			}

			Enum_CardType groupType = GetCardTypeForSame (tempCards.ToArray (), tempCards.Count);
			// Recurses while a group was found or i is below ed - 1, so later runs are searched
			// too. The start is i + 1 minus the run length: a three-card run closed at 2 starts at
			// 0.
			if (groupType != Enum_CardType.CT_INVALID || i < ed - 1) {
				i++;
				if (groupType != Enum_CardType.CT_INVALID) {
					DebugTool.LogOrange ("找到" + tempCards.Count + "同牌,开始在:" + (i - tempCards.Count));
					AddInGroup (groupType, i - tempCards.Count);
				}
				checkSame (carddata, i);
			}
		}

		/// <summary>
		/// Category is the high nibble and point the low nibble: 0x23 gives category 2 and point 3.
		/// </summary>
		private int getCategry (byte bt)
		{
			return bt / 0x10;
		}

		private int getPoint (byte bt)
		{
			return bt % 0x10;
		}

		private bool isSameCategry (byte[] bCardData, int bCardCount)
		{
			// With one card or none the loop does not run, so the result is true.
			for (int k = 1; k < bCardCount; k++) {
				if (getCategry (bCardData [k]) != getCategry (bCardData [0])) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Classifies a run of equal points by its count against the SoundCard sizes. All points
		/// must match, and the _SAME_COLOR type is chosen when the categories match too; any other
		/// count, a zero in the first two bytes, or a mismatch gives CT_INVALID.
		/// </summary>
		public Enum_CardType GetCardTypeForSame (byte[] bCardData, int bCardCount)
		{
			switch (bCardCount) {
			case SoundCard.SC_DOUBLE:
				{
					//错误过滤
					if (bCardData [0] == 0 || bCardData [1] == 0) {
						return Enum_CardType.CT_INVALID;
					}

					//牌型判断
					if (getPoint (bCardData [0]) == getPoint (bCardData [1])) {
						int cat0 = getCategry (bCardData [0]);
						int cat1 = getCategry (bCardData [1]);
						if (cat0 == cat1) {
							DebugTool.LogRed ("GetCardTypeForSame 2同花");
							return Enum_CardType.CT_DOUBLE_SAME_COLOR;
						}
						DebugTool.LogRed ("GetCardTypeForSame 2同");
						return Enum_CardType.CT_DOUBLE;
					}
					return Enum_CardType.CT_INVALID;
				}
			case SoundCard.SC_3_SAME:
				{
					//错误过滤
					if (bCardData [0] == 0 || bCardData [1] == 0) {
						return Enum_CardType.CT_INVALID;
					}

					if ((getPoint (bCardData [0]) == getPoint (bCardData [1]))
					    && (getPoint (bCardData [1]) == getPoint (bCardData [2]))) {
						if (isSameCategry (bCardData, bCardCount)) {
							DebugTool.LogRed ("GetCardTypeForSame 3同花");
							return Enum_CardType.CT_3_SAME_COLOR;
						}
						DebugTool.LogRed ("GetCardTypeForSame 3同");
						return Enum_CardType.CT_3_SAME;
					}
					return Enum_CardType.CT_INVALID;
				}
			case SoundCard.SC_4_SAME:
				{
					//错误过滤
					if (bCardData [0] == 0 || bCardData [1] == 0) {
						return Enum_CardType.CT_INVALID;
					}

					if ((getPoint (bCardData [0]) == getPoint (bCardData [1]))
					    && (getPoint (bCardData [1]) == getPoint (bCardData [2]))
					    && (getPoint (bCardData [2]) == getPoint (bCardData [3]))) {
						if (isSameCategry (bCardData, bCardCount)) {
							DebugTool.LogRed ("GetCardTypeForSame 4同花");
							return Enum_CardType.CT_4_SAME_COLOR;
						}
						DebugTool.LogRed ("GetCardTypeForSame 4同");
						return Enum_CardType.CT_4_SAME;
					}
					return Enum_CardType.CT_INVALID;
				}
			case SoundCard.SC_5_SAME:
				{
					//错误过滤
					if (bCardData [0] == 0 || bCardData [1] == 0) {
						return Enum_CardType.CT_INVALID;
					}

					if ((getPoint (bCardData [0]) == getPoint (bCardData [1]))
					    && (getPoint (bCardData [1]) == getPoint (bCardData [2]))
					    && (getPoint (bCardData [2]) == getPoint (bCardData [3]))
					    && (getPoint (bCardData [3]) == getPoint (bCardData [4]))) {
						if (isSameCategry (bCardData, bCardCount)) {
							DebugTool.LogRed ("GetCardTypeForSame 5同花");
							return Enum_CardType.CT_5_SAME_COLOR;
						}
						DebugTool.LogRed ("GetCardTypeForSame 5同");
						return Enum_CardType.CT_5_SAME;
					}
					return Enum_CardType.CT_INVALID;
				}
			case SoundCard.SC_6_SAME:
				{
					//错误过滤
					if (bCardData [0] == 0 || bCardData [1] == 0) {
						return Enum_CardType.CT_INVALID;
					}

					if ((getPoint (bCardData [0]) == getPoint (bCardData [1]))
					    && (getPoint (bCardData [1]) == getPoint (bCardData [2]))
					    && (getPoint (bCardData [2]) == getPoint (bCardData [3]))
					    && (getPoint (bCardData [3]) == getPoint (bCardData [4]))
					    && (getPoint (bCardData [4]) == getPoint (bCardData [5]))) {
						if (isSameCategry (bCardData, bCardCount)) {
							DebugTool.LogRed ("GetCardTypeForSame 6同花");
							return Enum_CardType.CT_6_SAME_COLOR;
						}
						DebugTool.LogRed ("GetCardTypeForSame 6同");
						return Enum_CardType.CT_6_SAME;
					}
					return Enum_CardType.CT_INVALID;
				}
			default:
				{

				}
				break;
			}

			return Enum_CardType.CT_INVALID;
		}

		/// <summary>
		/// Unlike GetCardTypeForSame, the three- and four-card case here tests for straights and
		/// sets has3 or has4 as a side effect.
		/// </summary>
		public Enum_CardType GetCardType (byte[] bCardData, int bCardCount)
		{
			switch (bCardCount) {
			case SoundCard.SC_DOUBLE:
				{
					//错误过滤
					if (bCardData [0] == 0 || bCardData [1] == 0) {
						return Enum_CardType.CT_INVALID;
					}
					//牌型判断
					if (getPoint (bCardData [0]) == getPoint (bCardData [1])) {
						int cat0 = getCategry (bCardData [0]);
						int cat1 = getCategry (bCardData [1]);
						if (cat0 == cat1) {
							DebugTool.LogRed ("2同花");
							return Enum_CardType.CT_DOUBLE_SAME_COLOR;
						}
						DebugTool.LogRed ("2同");
						return Enum_CardType.CT_DOUBLE;
					}
					return Enum_CardType.CT_INVALID;
				}
			case SoundCard.SC_3_SAME:
			case SoundCard.SC_4_SAME: //3,4顺
				{
					int i = 1;
					// Stops at the first step whose points do not rise by exactly one; a zero byte
					// from index 1 onward rejects the hand.
					for (i = 1; i < bCardCount; i++) {
						//错误过滤
						if (bCardData [i] == 0) {
							return Enum_CardType.CT_INVALID;
						}
						int ind = getPoint (bCardData [i]) - getPoint (bCardData [i - 1]);
						if (ind != 1) {
							break;
						}
					}
					// i equals bCardCount only if every step rose by one; the next loop then
					// checks whether all categories match, which makes it a same-color straight.
					if (i == bCardCount) {
						int j = 0;
						int cat0 = getCategry (bCardData [0]);
						//同花
						for (j = 1; j < bCardCount; j++) {
							if (cat0 != getCategry (bCardData [j])) {
								break;
							}
						}

						//同花顺
						if (i == j) {
							if (bCardCount == SoundCard.SC_3_SAME) {
								has3 = true;
								DebugTool.LogRed ("3顺同花");
								return Enum_CardType.CT_3_LINE_SAME_COLOR;
							}
							has4 = true;
							DebugTool.LogRed ("4顺同花");
							return Enum_CardType.CT_4_LINE_SAME_COLOR;
						}

						//顺子
						if (bCardCount == SoundCard.SC_3_SAME) {
							has3 = true;
							DebugTool.LogRed ("3顺");
							return Enum_CardType.CT_3_LINE;
						}
						has4 = true;
						DebugTool.LogRed ("4顺");
						return Enum_CardType.CT_4_LINE;

					} else {
						//特殊情况，可能是xxx3444
						if (!has4 || !has3) {
							// The mixed-pattern check below runs only once has3 and has4 are both
							// already set.
							return Enum_CardType.CT_INVALID;
						} else {
							int sameCount = 0;
							for (i = 1; i < bCardCount; i++) {
								//错误过滤
								if (bCardData [i] == 0) {
									return Enum_CardType.CT_INVALID;
								}
								int ind = getPoint (bCardData [i]) - getPoint (bCardData [i - 1]);
								if (ind != 0) {
									sameCount++;
								}
							}
							// sameCount counts the steps whose points differ, so i becomes
							// bCardCount minus that number: points 4,4,5 have one differing step
							// and give 2. When that equals SC_DOUBLE a pair is reported,
							// same-colored if any two neighbouring cards share a category.
							i -= sameCount;
							if (i == SoundCard.SC_DOUBLE) {
								for (int j = 0; j < i; j++) {
									int cat0 = getCategry (bCardData [j]);
									int cat1 = getCategry (bCardData [j + 1]);
									if (cat0 == cat1) {
										DebugTool.LogRed ("xx同花对子");
										return Enum_CardType.CT_DOUBLE_SAME_COLOR;
									}
								}
								DebugTool.LogRed ("xx对子");
								return Enum_CardType.CT_DOUBLE;
							} else if (bCardCount == SoundCard.SC_3_SAME) {
								//444xx,3444xx是不允许的
								return Enum_CardType.CT_INVALID;
							}
						}
					}
					break;
				}
			default:
				{

				}
				break;
			}
			return Enum_CardType.CT_INVALID;
		}
	}
}
