/*
 * This view plays a stage's dialog chain. InitData loads a render texture asynchronously, then
 * creates a hidden pet render for each pet the proxy prepared and shows the first line. Every line
 * comes from the mediator's ShowDialog, which calls back into ShowDialog here. That call sets the
 * text, plays the speaker's audio, shows only the speaker's render and mirrors the bubble for
 * opponent lines. A mask click advances the dialog at most once per two seconds. Once that
 * cooldown ends, GameUpdate counts another two seconds and advances on its own. The over button
 * ends the dialog at any time.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class UI_StageDialog : ViewBasic
{
	private GameObject m_maskGO;
	private Text m_dialogTex;
	private Transform m_dialogBGTrans;
	private Transform m_dialogTrans;
	private Transform m_renderTexParent;
	private GameObject m_dialogPetGO;
	private GameObject m_overBtn;

	/// <summary>
	/// This is set by the cooldown timer in toDialog and turns on the two-second countdown in
	/// GameUpdate.
	/// </summary>
	bool is_auto=false;

	RenderTexture _curRenderTex;

	DialogPetRender _self_render;
	DialogPetRender _oppo_render;

	/// <summary>
	/// This blocks clicking again until the two-second timer registered in toDialog fires.
	/// </summary>
	bool is_can_click= true;

	protected override void GameAwake()
	{
		m_maskGO = transform.FindChild ("Mask").gameObject;
		m_dialogTrans = transform.FindChild ("UI/StageDialog");
		m_dialogPetGO = transform.FindChild ("UI/DialogPet").gameObject;
		m_dialogBGTrans = m_dialogTrans.FindChild ("Dialog").GetComponent<RectTransform> ();
		m_renderTexParent = m_dialogTrans.FindChild ("parent/self");
		m_dialogTex = m_dialogTrans.FindChild ("Dialog/Text").GetComponent<Text> ();
		m_overBtn = transform.FindChild ("UI/over").gameObject;
		m_overBtn.transform.FindChild ("Text").GetComponent<Text> ().text = ConvertDataMgr.GetTextByID ("2066", string.Empty);

		// The pet picture area stays hidden until the first line calls ShowDialog.
		UIHelper.SetActive (false, m_renderTexParent.gameObject);
	}

	protected override void GameStart ()
	{
		UIHelper.OnClick (handleClick, m_maskGO,m_overBtn);
	}

	UI_StageDialogProxy stageDialogProxy()
	{
		return (UI_StageDialogProxy)Facade.instance.GetProxy (UI_StageDialogCommand.NAME);
	}

	void handleClick(GameObject _go)
	{
		if (_go == m_maskGO) {
			toDialog ();
		}else if(_go==m_overBtn){
			DebugTool.LogGreen ("出对话完毕！");
			// This is the same ending the mediator uses when the chain runs out: the command is
			// removed and StageDialog_Over is dispatched.
			Facade.instance.RemoveCmd (UI_StageDialogCommand.NAME);
			Facade.instance.DispatchEvent (new GameEvent (Event_Enum.StageDialog_Over.ToString()));
		}
	}

	void toDialog()
	{
		if (is_can_click) {
			is_can_click = false;
			UI_StageDialogMediator.ShowDialog ();

			// Unregistering first restarts the two-second wait from this step, instead of stacking
			// a second timer under the same key.
			TimerMgr.UnRegister ("waitForClick");

			TimerMgr.Register ("waitForClick",2, () => {
				is_can_click= true;
				is_auto=true;
			});

		}
	}

	public override void InitData (IData data)
	{
		// If the texture does not load (the callback gets null), no renders are created and the
		// first line is never shown.
		UGUItools.LoadAssetByAssetBundle<RenderTexture> ("general_bundle", "ForStageDialog_0", (RenderTexture back) => {

			if (back != null) {

				_curRenderTex = back;

				initBasic ();
			}
		});
	}

	/// <summary>
	/// 初始化基本数据
	/// </summary>
	void initBasic()
	{
		//初始化我方宠物数据
		if (stageDialogProxy ().selfPetData != null) {
			_self_render = UGUItools.createCompByPrefab<DialogPetRender> (m_dialogPetGO, null, true);

			GameObject petParent = _self_render.gameObject;

			// The render is placed away from the UI at (600,600,600). The opponent's render is
			// placed at x 590.
			petParent.transform.localPosition=new Vector3(600,600,600);
			UIHelper.SetActive (true, petParent);
			stageDialogProxy ().selfPetData.parent = petParent.transform.FindChild ("parent").gameObject;
			// Both renders draw into the same texture. ShowDialog keeps only the speaker's render
			// active.
			_self_render.setCameraRenderTexture (_curRenderTex);
			CommonDataMgr.CreateDog (stageDialogProxy ().selfPetData);
			// The render stays hidden after its pet is created, until a line for that side
			// activates it.
			UIHelper.SetActive (false, _self_render.gameObject);
		}
		//初始化敌方宠物数据
		if(stageDialogProxy().oppoPetData!=null){
			_oppo_render = UGUItools.createCompByPrefab<DialogPetRender> (m_dialogPetGO, null, true);

			GameObject petParent = _oppo_render.gameObject;
			UIHelper.SetActive (true, petParent);

			petParent.transform.localPosition=new Vector3(590,600,600);
			stageDialogProxy ().oppoPetData.parent = petParent.transform.FindChild ("parent").gameObject;

			_oppo_render.setCameraRenderTexture (_curRenderTex);
			CommonDataMgr.CreateDog (stageDialogProxy ().oppoPetData);
			UIHelper.SetActive (false, _oppo_render.gameObject);
		}
			
		// Shows the first line and starts the click cooldown, so the auto-advance timer also
		// begins from here.
		toDialog ();
	}

	public void ShowDialog(StageDialogData _dialog)
	{
		UIHelper.SetActive (true,m_dialogBGTrans.gameObject);

		m_dialogTex.text = ConvertDataMgr.GetTextByID (_dialog.stagePlotVO.tipText, string.Empty);

		UIHelper.SetActive (true, m_renderTexParent.gameObject);

		//播放宠物音效
		if (_dialog.stagePlotVO.isSelf == 1) {

			if (stageDialogProxy ().selfAudioVO != null) {
				CommonDataMgr.PlayPetBattleAudio (gameObject, stageDialogProxy ().selfAudioVO, _dialog.stagePlotVO.petAction);
			}

			// Resets the mirroring that an opponent line may have applied to the bubble, text and
			// picture area.
			m_dialogTrans.transform.localScale=new Vector3(1,1,1);
			m_dialogTex.transform.localScale=new Vector3(1,1,1);
			m_renderTexParent.transform.localScale = new Vector3(1, 1, 1);
			// The bubble's height comes from the speaking pet's dialogPos. For example, a value of
			// "120" puts it at y 120, keeping its x and z.
			m_dialogBGTrans.localPosition=new Vector3(m_dialogBGTrans.transform.localPosition.x,System.Convert.ToInt32(stageDialogProxy().selfPetVO.dialogPos),m_dialogBGTrans.transform.localPosition.z);

			_self_render.setParentPos (stageDialogProxy ().selfPetVO, true);

			try {
				UIHelper.SetActive (true, _self_render.gameObject);
				if (_oppo_render != null) {
					UIHelper.SetActive (false, _oppo_render.gameObject);
				}	
			} catch (System.Exception ex) {
				DebugTool.LogGreen (ex.Message);
			}

			// The event carries the mine command name and petAction for the player's pet.
			facade.DispatchEvent (new GameEvent (Event_Enum.PetForResultIdle.ToString(), new DogBattleData(_dialog.stagePlotVO.petAction,CMD_Enum.StageDialogPet_mine.ToString()), false, true));
		} else {

			if (stageDialogProxy ().oppoAudioVO != null) {
				CommonDataMgr.PlayPetBattleAudio (gameObject, stageDialogProxy ().oppoAudioVO, _dialog.stagePlotVO.petAction);
			}
			// This reads oppoPetVO, which the proxy fills only on boss stages.
			m_dialogBGTrans.localPosition=new Vector3(m_dialogBGTrans.transform.localPosition.x,System.Convert.ToInt32(stageDialogProxy().oppoPetVO.dialogPos),m_dialogBGTrans.transform.localPosition.z);

			try {
				if (_oppo_render != null) {
					_oppo_render.setParentPos (stageDialogProxy ().oppoPetVO, false);
					UIHelper.SetActive (true, _oppo_render.gameObject);
				}

				UIHelper.SetActive (false, _self_render.gameObject);
			} catch (System.Exception ex) {
				DebugTool.LogGreen (ex.Message);
			}

			// The text sits inside the mirrored dialog, so its own -1 cancels the parent's -1 (-1
			// × -1 = 1) and it still reads left to right.
			m_dialogTrans.transform.localScale=new Vector3(-1,1,1);
			m_dialogTex.transform.localScale=new Vector3(-1,1,1);
			m_renderTexParent.transform.localScale = new Vector3(-1, 1, 1);

			// The event carries the enemy command name and petAction for the opponent pet.
			facade.DispatchEvent (new GameEvent (Event_Enum.PetForResultIdle.ToString(), new DogBattleData(_dialog.stagePlotVO.petAction,CMD_Enum.StageDialogPet_enemy.ToString()), false, true));
		}

	}
		
	protected override void GameUpdate ()
	{
		if (is_auto) {

			_delta_time += Time.deltaTime;

			// After two seconds the countdown resets and stops. It only advances if the click
			// cooldown has ended in the meantime, so a line opened by a click within that window
			// is not skipped.
			if (_delta_time >= 2) {
				_delta_time = 0;

				is_auto = false;

				if (is_can_click) {
					toDialog ();
				}
			}
		}
	}

	float _delta_time;

	protected override void GameOnDestroy()
	{
	}
}
