/*
 * Shows the prop-detail panel for the PropItemDataUI passed as element 0 of the event's object[]
 * value. The first execute loads the panel prefab from the UI bundle under the lower root canvas
 * and fills it in the load callback. Later executes refill the existing panel, and disposal
 * destroys its GameObject.
 */
using UnityEngine;
using melbeVo;

public class UI_PropDetial1Command : CommandBasic
{
	GameObject m_canvas;

	UI_PropDetial1Panel m_propDetial;

	protected override void OnDispose ()
	{
		GameObject.Destroy (m_propDetial.gameObject);
	}

	protected override void OnExecute (IEvent evt)
	{
		PropItemDataUI _data = (PropItemDataUI)((object[])evt.GetValue ())[0];

		if (m_propDetial == null) {
			LoadUI (_data);
		} else {
			m_propDetial.InitData (_data);
		}
	}

	void LoadUI (PropItemDataUI _data)
	{
		m_canvas = UGUItools.RootCanvasGo_DOWN;

		string bundleName = Enum_Bundle.ui_bundle.ToString ();

		CommonDataMgr.GetBundlePrefab (bundleName, "UI_PropDetial1Panel", (GameObject obj) => {
			m_propDetial = UGUItools.createCompByPrefab<UI_PropDetial1Panel> (obj, m_canvas, true, true);
			m_propDetial.InitData (_data);
		});
	}

	public static string NAME {
		get {
			return CMD_Enum.UI_PropDetialPanel.ToString ();
		}
	}

	public UI_PropDetial1Command ()
	{

	}

	public override void OnCreate ()
	{

	}
}
