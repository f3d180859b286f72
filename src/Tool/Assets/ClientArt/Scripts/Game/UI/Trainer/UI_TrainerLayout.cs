/*
 * Layout group that arranges UI_TrainerRankItem rows from RankItemDataUI data.
 */
using UnityEngine;
namespace melbeVo
{
	public class UI_TrainerLayout : JLayoutGroup<UI_TrainerRankItem, RankItemDataUI>
	{
	}
}
