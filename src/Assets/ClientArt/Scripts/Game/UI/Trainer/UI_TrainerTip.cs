/*
 * Shows a trainer reminder while the player's local red-dot flag says the trainer check is
 * qualified, and hides itself otherwise. The check runs each time the object is enabled. On first
 * use it finds the Animator and sets its text by ID, then plays it by setting the id parameter to
 * 1.
 */
using UnityEngine;
using melbeVo;
using proto;
public class UI_TrainerTip : ViewBasic
{
	Animator _trainerTipCtr= null;
	public  void TrainerTip()
	{
		if(_trainerTipCtr==null)
		{
			_trainerTipCtr=transform.FindChild ("Image").GetComponent<Animator>();
			_trainerTipCtr.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text=ConvertDataMgr.GetTextByID("2182",string.Empty);
		
		}
		if(GameProxy.m_PlayerInfo.LocalRedDot.trainer_check_qualified){
			gameObject.SetActive(true);
			_trainerTipCtr.SetInteger("id",1); 

		}else{
			gameObject.SetActive(false);
		}
		DebugTool.LogGreen("trainer check : "+GameProxy.m_PlayerInfo.LocalRedDot.trainer_check_qualified);
	}
	void OnEnable()
	{
		TrainerTip();
	}
	protected override void GameAwake ()
	{
		 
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
