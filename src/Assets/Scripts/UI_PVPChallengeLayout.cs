using UnityEngine;
using melbeVo;

namespace melbeVo
{
    /// <summary>
    /// 守卫信仰--跨服道馆 排行榜
    /// </summary>
	public class UI_PVPChallengeLayout : JLayoutGroup<UI_PVPChallengeRankItem, RankItemDataUI>
	{

	}
}
