/*
 * Holds the combo chosen for the trainer panel in a static field and turns a trainer check
 * response into the panel's assessment data.
 */
using UnityEngine;
using melbeVo;
using proto;
using System.Collections.Generic;

public class UI_TrainerProxy : ProxyBasic
{
	public TrainerAssessDataUI _trainerData = new TrainerAssessDataUI ();
	public static ComboVO comboVO = null;
	public UI_TrainerProxy (string name)
		: base (name)
	{
	}
	public override void OnCreate ()
	{
	}
	public override void OnDispose ()
	{
	}
	/// <summary>
	/// Conditions in comboVO.condition take the form type^limit and are separated by '|'. For each
	/// reported type above zero, the limit is looked up and compared. With "1^10|4^2", type 1 at
	/// value 7 is unmet and type 4 at value 3 is met, giving isTrainerOK true, isOtherOK false and
	/// isOK false. A type missing from the string gets limit 0, so any value of zero or more counts
	/// as met.
	/// </summary>
	public void InitTrainerData (TRAINER_CHECK_RSP _rsp)
	{
		
		_trainerData.comboVO = comboVO;
		string[] _strs = UIHelper.StringToTArray<string> (comboVO.condition, '|');//Condition
		// Cooldown left is the server end time minus the current server time: 1000 minus 940
		// leaves 60, which starts the countdown, while zero or less means there is none.
		TrainerProxy._total_time = _rsp.cd_time - GameProxy.ServerTimestamp;
		TrainerProxy.isStartCD = TrainerProxy._total_time <= 0 ? false : true;
		bool is_ok = true;
		_trainerData.itemList = new List<TrainerAssessItemDataUI> ();
		_trainerData.isOtherOK = true;
		for (int i = 0; i < _rsp.having.Count; i++) {
			int type = (int)_rsp.having [i].type;
			if (type > 0) {
				int limit_value = 0;
				if (_strs.Length > 0) {
					for (int m = 0; m < _strs.Length; m++) {
						int[] _tempStrs = UIHelper.StringToTArray<int> (UIHelper.GetTrimString (_strs [m]), '^');
						if (type == _tempStrs [0]) {
							limit_value = _tempStrs.Length > 1 ? _tempStrs [1] : 0;
						}
					}
				}
				TrainerConditionVO _vo = DataBase.GetData<TrainerConditionVO> (type.ToString ());
				TrainerAssessItemDataUI _data = new TrainerAssessItemDataUI ();
				_data.isComplete = _rsp.having [i].val >= limit_value ? true : false;
				if (type == 4) {
					_trainerData.isTrainerOK = _data.isComplete;
				} else {
					_trainerData.isOtherOK &= _data.isComplete;
				}
				if (!_data.isComplete)
					is_ok = false;
				_data.tex = ConvertDataMgr.GetTextByID (_vo.name, string.Format ("{0},{1}", _rsp.having [i].val, limit_value));
				
				_trainerData.itemList.Add (_data);
			}
		}
		_trainerData.isOK = is_ok;
	}
}
