/*
 * This is one battle-target entry shown before a battle. InitData takes a StageTargetData and
 * fills the name and score, adds an icon chosen by target type under itemParent, and adds the
 * E_UI_icon effect when is_contains is true. Child lookups happen lazily on the first InitData,
 * not in GameAwake. Tapping the entry dispatches ShowBattleReadyTargetTips.
 */
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
	/// <summary>
	/// 战斗开始前会出现的战斗目标UI
	/// 内容与此定义的Enum_TargetType有关
	/// 进入前会出现的战斗目标UI与战斗内部是如何计算的是有区别的
	/// Enum_TargetType中列举的玩法内部计算的也是不同的，不可一概而论
	/// </summary>
	public class UI_BattleTargetItem : ViewBasic
	{
		Text targetNameTex;
		Text scoreTex;
		Transform parentTrans;
		Transform effectTrans;

		protected override void GameAwake()
		{
			
		}

		void initUI()
		{
			// A null scoreTex marks the first call, so lookups and the click handler are
			// registered once per instance.
			if (scoreTex == null) {
				scoreTex = transform.FindChild ("bg/score").GetComponent<Text> ();
				parentTrans=transform.FindChild ("itemParent");
				targetNameTex=transform.FindChild ("targetName").GetComponent<Text> ();
				effectTrans = transform.FindChild ("effectParent");

				UIHelper.OnClick (handleClick, gameObject);
			}
		}

		void handleClick(GameObject go)
		{
			if (go == gameObject) {
				facade.DispatchEvent (new GameEvent (Event_Enum.ShowBattleReadyTargetTips.ToString()));
			}
		}

		public void InitData(StageTargetData target_data,bool is_contains)
		{
			UIHelper.SetActive (true, gameObject);

			initUI ();

			// Resets the half scale that a Tag target may have set when this item was used before.
			parentTrans.localScale = Vector3.one;

			targetNameTex.text = target_data.targetName;
			scoreTex.text = target_data.score.ToString ();

			if (target_data.targetType == Enum_TargetType.TotalScore) {
				// Each of these four types loads a different param prefab ("300" to "303"). The
				// icon appears under itemParent when the callback runs.
				CommonDataMgr.GetParamPrf ("300", (obj) => {
					GameObject message_go = UGUItools.CreateCompByPrefab (obj, parentTrans.gameObject);
					UIHelper.SetActive (true, message_go.gameObject);
				});
			}
			else if (target_data.targetType == Enum_TargetType.ApproachToWin) {
				CommonDataMgr.GetParamPrf ("301", (obj) => {
					GameObject message_go = UGUItools.CreateCompByPrefab (obj, parentTrans.gameObject);
					UIHelper.SetActive (true, message_go.gameObject);
				});
			}
			else if (target_data.targetType == Enum_TargetType.GoldCup) {
				CommonDataMgr.GetParamPrf ("302", (obj) => {
					GameObject message_go = UGUItools.CreateCompByPrefab (obj, parentTrans.gameObject);
					UIHelper.SetActive (true, message_go.gameObject);
				});
			}
			else if (target_data.targetType == Enum_TargetType.Lock) {
				CommonDataMgr.GetParamPrf ("303", (obj) => {
					GameObject message_go = UGUItools.CreateCompByPrefab (obj, parentTrans.gameObject);
					UIHelper.SetActive (true, message_go.gameObject);
				});
			}else if(target_data.targetType==Enum_TargetType.Tag){
				// Tag targets show descTex (the name plus text 146) instead of targetName. Old
				// icons are cleared, and the ResVO icon keyed by tagID is drawn at half size.
				targetNameTex.text = target_data.descTex;
				UIHelper.DestroyAllChildren (parentTrans);
				parentTrans.localScale = Vector3.one*0.5f;
				ResVO resVO = DataBase.GetData<ResVO> (target_data.tagID.ToString ());
				CommonDataMgr.createPrefab(parentTrans.gameObject, resVO.bundle, resVO.prefab4, null);
			}else if(target_data.targetType==Enum_TargetType.Graphical){
				parentTrans.localScale = Vector3.one;
				ParamVO paramVO = DataBase.GetData<ParamVO> (target_data.tagID.ToString ());
				// The icon name comes from functionValue1 of the ParamVO keyed by tagID. The score
				// text becomes descTex1, for example "X3" for a score of "3".
				CommonDataMgr.createPrefab(parentTrans.gameObject, paramVO.bundle, UIHelper.GetPrefByName(paramVO.functionValue1,UIHelper.Enum_ActionIconType.GraphicalForBattle), null);
				scoreTex.text = target_data.descTex1;
			}
			// The effect is cleared on every call, so an item reused for a target that is not met
			// loses the earlier effect.
			UIHelper.DestroyAllChildren (effectTrans);
			//粒子动画容器拥有的元素为0就表示该战斗目标没有实现
			if (is_contains) {
				CommonDataMgr.createPrefab (effectTrans.gameObject, Enum_Bundle.ui_bundle.ToString (), "E_UI_icon", null);
			}

		}
			

		protected override void GameStart ()
		{
		}

		protected override void GameUpdate ()
		{
			
		}

		protected override void GameOnDestroy()
		{
		}
	}
}
