/*
 * Shows a trainer reward box that is either closed, with an animation and a glow, or opened. Both
 * looks are built from prefabs named in a ParamVO keyed by the box id. Clicking a closed box sends
 * the fetch-award request and plays an effect that is cleared after a timed delay. Clicking an
 * opened box shows the item tip for its resource id. The click handler is attached in GameStart,
 * and InitData can be called again to switch state.
 */
using UnityEngine;
using melbeVo;
public class UI_TrainerBoxItem : ViewBasic
{
	GameObject m_openedGO;
	GameObject m_notOpenGO;
	Animation m_animation;
	GameObject m_effectGO;
	GameObject m_canOpenEffectGO;
	string resID = string.Empty;
	public TrainerBoxItemData m_boxData = new TrainerBoxItemData ();

	protected override void GameAwake ()
	{
		m_openedGO = transform.FindChild ("CanvasGO/boxOpen").gameObject;
		m_notOpenGO = transform.FindChild ("CanvasGO/boxNotOpen").gameObject;
		m_animation = m_notOpenGO.GetComponent<Animation> ();
		m_effectGO = transform.FindChild ("CanvasGO/effect").gameObject;
		// The glow stays hidden until InitData finds the box not yet collected.
		m_canOpenEffectGO = transform.FindChild("canOpeneffect").gameObject;
		UIHelper.SetActive (false, m_canOpenEffectGO);
	}
	public override void InitData (IData data)
	{
		m_boxData = data as TrainerBoxItemData;
		if (m_boxData != null) {
			resID = m_boxData.resID.ToString ();
			ParamVO box_data = DataBase.GetData<ParamVO> (m_boxData.id.ToString ());
			CommonDataMgr.createPrefab (m_notOpenGO, box_data.bundle, box_data.prefab1);
			CommonDataMgr.createPrefab (m_openedGO, box_data.bundle, box_data.prefab2);
			// isGot decides the look: a collected box shows the open prefab with the animation and
			// glow off and the closed object's rotation reset to zero; otherwise the closed prefab
			// animates with its glow on.
			if (m_boxData.isGot) {
				UIHelper.SetActive (true, m_openedGO);
				UIHelper.SetActive (false, m_notOpenGO);
				m_notOpenGO.transform.localRotation = Quaternion.Euler (Vector3.zero);
				UIHelper.SetActive(false, m_canOpenEffectGO);
				m_animation.enabled = false;
			} else {
				UIHelper.SetActive (false, m_openedGO);
				UIHelper.SetActive (true, m_notOpenGO);
				m_animation.enabled = true;
				UIHelper.SetActive(true, m_canOpenEffectGO);
			}
		}
	}
	void handleClick (GameObject go)
	{
		// The listener sits on this object, so only clicks on the box root itself are handled.
		if (go == this.gameObject) {
			if (m_boxData == null)
				return;
			if (!m_boxData.isGot) {
				new C2S_TRAINER_FETCH_AWARD_REQ ().execute ();
				UIHelper.SetActive (true, m_effectGO);
				// The timer is registered under the fixed name "removeEffect". After the delay of
				// 3 it destroys the effect's children, first checking that the effect object still
				// exists.
				TimerMgr.Register ("removeEffect", 3, delegate() {
					if (m_effectGO != null)
						m_effectGO.transform.DestroyAllChildren ();
				});
			} else {
				UI_ItemTipMediator.ShowTip (new UI_ItemTip.ItemTipInitData () { item_id = resID });
			}
		}
	}

	protected override void GameOnDestroy ()
	{
	}
	protected override void GameStart ()
	{
		UGUIBtnListener.Get2 (gameObject, true, handleClick);
	}
	protected override void GameUpdate ()
	{
	}
}
public class TrainerBoxItemData : IData
{
	public int resID;
	public int id;
	public bool isCanGet = false;
	public bool isGot = false;
}
