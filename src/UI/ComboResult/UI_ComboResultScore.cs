/*
 * Fills the score breakdown panel of the combo result screen: GameAwake collects the grid rows and
 * the operate and pet rows, and InitData writes each row's number from ComboResultData.
 */
using UnityEngine;
using melbeVo;
using UnityEngine.UI;

public class UI_ComboResultScore : ViewBasic {
	private Transform[] _scoreList;
	private Transform _operateTrans;
	private Transform _petScoreTrans;

	private ComboResultData _comboData;
	protected override void GameAwake ()
	{
		_scoreList = this.transform.FindChild ("bg/Scroll/Grid").FindComsInDirectChilren<Transform> ();
		_operateTrans = transform.FindChild ("bg/operate");
		_petScoreTrans = transform.FindChild ("bg/petScore");
	}

	public override void InitData (IData data)
	{
		_comboData = data as ComboResultData;
		for (int i = 0; i < _scoreList.Length; i++) {
			// Row i takes typeDataList[i], so the list needs at least as many entries as the grid
			// has children.
			_scoreList [i].FindChild ("num").GetComponent<Text> ().text = _comboData.typeDataList [i].num.ToString();
		}

		_petScoreTrans.FindChild ("desc").GetComponent <Text>().text = ConvertDataMgr.GetTextByID ("2081"); 
		_petScoreTrans.FindChild ("num").GetComponent <Text>().text = _comboData.petScore.ToString();
		_operateTrans.FindChild ("desc").GetComponent <Text>().text = ConvertDataMgr.GetTextByID ("2080"); 
		_operateTrans.FindChild ("num").GetComponent <Text>().text = _comboData.operateScore.ToString();
	}

	protected override void GameOnDestroy ()
	{
	}

	protected override void GameStart ()
	{
	}

	protected override void GameUpdate ()
	{
	}
}
