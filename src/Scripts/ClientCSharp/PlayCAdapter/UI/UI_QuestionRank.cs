/*
 * Shows the quiz ranking list plus a separate row for the local player. InitData pulls fresh data
 * from the proxy registered under the command's name and then syncs the rows. Existing
 * UI_TrainerRankItem rows are reused, extra rows are cloned from the bg1/type2_item template, and
 * surplus rows are hidden. The self row is created once under bg1/self and refreshed on every
 * call.
 */
using UnityEngine;
using System.Collections.Generic;
using melbeVo;

public class UI_QuestionRank:ViewBasic
{
	UI_TrainerRankItem	m_selfRank;

	GameObject	m_rankItemGO;

	Transform	m_selfItemTrans;
	Transform	m_gridTrans;

	QuestionRankingDataUI _data=new QuestionRankingDataUI();

	List<UI_TrainerRankItem> _rankItemList = new List<UI_TrainerRankItem>();

	protected override void GameAwake()
	{
		m_rankItemGO = transform.FindChild ("bg1/type2_item").gameObject;
		m_selfItemTrans = transform.FindChild ("bg1/self");
		m_gridTrans = transform.FindChild ("bg1/Grid");
	}
	protected override void GameOnDestroy(){}
	protected override void GameStart(){}
	protected override void GameUpdate(){}


	public override void InitData(IData data){
		_data=_proxy().InitChallengeData();
		InitRankDataByType ();
	}

	/// <summary>
	/// Returns the proxy only while the command is registered; otherwise it returns null.
	/// </summary>
	UI_QuestionRankProxy _proxy()
	{
		if (Facade.instance.HasCmd (UI_QuestionRankCommand.NAME)) {
			return (UI_QuestionRankProxy)Facade.instance.GetProxy (UI_QuestionRankCommand.NAME);
		} else {
			return null;
		}
	}

	void InitRankDataByType()
	{
		if (_data == null) {
			return;
		}
		List<RankItemDataUI> rank_list=_data.rankingData;

		RankItemDataUI _self = _data.selfData;

		// Only when no rows exist are the Grid children cleared and one row built per entry.
		if (_rankItemList == null || _rankItemList.Count == 0) {
			UIHelper.DestroyAllChildren (m_gridTrans);
			DebugTool.LogGreen ("    rank_list.Count："+rank_list.Count);
			for (int i = 0; i < rank_list.Count; i++) {

				UI_TrainerRankItem _rankItem = UGUItools.createCompByPrefab<UI_TrainerRankItem> (m_rankItemGO, m_gridTrans.gameObject, true);
				_rankItem.TryRefreshUI (rank_list [i]);
				_rankItemList.Add (_rankItem);
			}	
		}else if (_rankItemList.Count < rank_list.Count) {
			// Example: 3 rows and 5 entries refresh rows 0–2 and add two rows.
			for (int i = 0; i < _rankItemList.Count; i++) {
				_rankItemList [i].TryRefreshUI(rank_list [i]);
			}

			for (int i = _rankItemList.Count; i < rank_list.Count; i++) {
				UI_TrainerRankItem _rankItem = UGUItools.createCompByPrefab<UI_TrainerRankItem> (m_rankItemGO, m_gridTrans.gameObject, true);
				_rankItem.TryRefreshUI (rank_list [i]);

				_rankItemList.Add (_rankItem);
			}	
		} else {
			// Example: 5 rows and 3 entries refresh rows 0–2 and deactivate rows 3–4; the rows are
			// kept for reuse.
			for (int i = 0; i < _rankItemList.Count; i++) {
				if (i < rank_list.Count) {
					_rankItemList [i].TryRefreshUI (rank_list [i]);
				} else {
					UIHelper.SetActive (false, _rankItemList[i].gameObject);
				}
			}
		}

		// The self row is cloned from the same template as the list rows, after bg1/self is
		// emptied once.
		if (m_selfRank == null) {
			UIHelper.DestroyAllChildren (m_selfItemTrans);

			m_selfRank = UGUItools.createCompByPrefab<UI_TrainerRankItem> (m_rankItemGO, m_selfItemTrans.gameObject, true);
		} 
		m_selfRank.TryRefreshUI (_self);
	}
}
