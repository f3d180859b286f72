/*
 * Renders one normal-mission row in a JLayoutGroup and sends the reward fetch request when the row
 * is clicked. TryRefreshUI is the entry point for each data item. It looks up the MissionVO by
 * mission id and parses the caret-separated taskGoal and taskReward strings. From them it fills
 * the text, the progress bar, the fetch button and the reward icon. UI_TaskLayout binds this item
 * type to MissionItemDataUI.
 */
namespace melbeVo
{
	using UnityEngine;
	using UnityEngine.UI;
	using proto;

	public class UI_TaskItem : JLayoutItem
	{
		private Text contentTex;
		private Scrollbar ProgressImage;
		private Text progressTex;
		private Transform rightTrans;
		private Transform rightItemParent;
		private Text m_gotNumTex;
		private GameObject taskBtn;

		MissionVO taskVOData;
		Mission taskData;
		MissionItemDataUI missionItemData = new MissionItemDataUI();

		private bool is_can_click = true;
		private int last_res_id;

		protected override void GameAwake()
		{
		}

		protected override void GameStart()
		{
		}

		/// <summary>
		/// Child lookups run once: contentTex being non-null means they are done, so recycled rows
		/// skip them.
		/// </summary>
		private void initUI()
		{
			if (contentTex == null) {
				contentTex = transform.FindChild("taskContent").GetComponent<Text>();
				ProgressImage = transform.FindChild("progressbg/progress").GetComponent<Scrollbar>();
				progressTex = transform.FindChild("progressbg/Text").GetComponent<Text>();
				rightTrans = transform.FindChild("right");
				taskBtn = rightTrans.FindChild("taskBtn").gameObject;
				rightItemParent = rightTrans.FindChild("graphParent");
				m_gotNumTex = rightTrans.FindChild("GotNum").GetComponent<Text>();

				if (this != null) {
					UGUIBtnListener.Get2(gameObject, true, handleClick);
				}
			}
		}

		public override void TryRefreshUI(IJLayoutItemData data)
		{
			// Re-enabled on each refresh so that a reused row can fetch again after the one-shot
			// lock in handleClick.
			is_can_click = true;
			initUI();

			missionItemData = data as MissionItemDataUI;
			if (missionItemData != null) {
				taskData = missionItemData.missionData;

				if (!DataBase.HasData<MissionVO>(taskData.id.ToString()))
					return;

				taskVOData = DataBase.GetData<MissionVO>(taskData.id.ToString());

				// For example, "7^3^10" becomes [7,3,10]: index 0 is the goal type and the last
				// value is the target count.
				int[] taskGoal = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(taskVOData.taskGoal), '^');

				string challengeExtra = string.Empty;

				// With [7,3,10] the loop walks from the end down to index 1 and builds "10,3";
				// with two values only taskGoal[1] is used.
				if (taskGoal.Length > 2) {
					for (int i = taskGoal.Length - 1; i > 0; i--) {
						challengeExtra += taskGoal[i];
						if (i > 1) {
							challengeExtra += ",";
						}
					}
				} else
					challengeExtra = taskGoal[1].ToString();

				// For copy-clear goals, taskGoal[1] is a stage id, so the text argument becomes
				// that stage's name.
				if (taskGoal[0] == (int)Enum_taskType.NormalCopyClear || taskGoal[0] == (int)Enum_taskType.InfiniteCopyClear) {
					challengeExtra = ConvertDataMgr.GetTextByID(DataBase.GetData<StageVO>(taskGoal[1].ToString()).name.ToString());

					this.name = taskGoal[1].ToString();
				} else {
					this.name = taskVOData.id.ToString();
				}

				contentTex.text = ConvertDataMgr.GetTextByID(taskVOData.name.ToString(), challengeExtra);

				float target;

				// Copy-clear goals count as a single completion, so the target is 1; otherwise
				// progress 3 against target 10 gives a bar size of 0.3.
				if (taskGoal[0] == (int)Enum_taskType.NormalCopyClear || taskGoal[0] == (int)Enum_taskType.InfiniteCopyClear)
					target = 1;
				else
					target = taskGoal[taskGoal.Length - 1];

				progressTex.text = string.Format("{0}/{1}", taskData.progress, (int)target);

				float progress = taskData.progress / target;
				ProgressImage.size = progress;

				// The bar object is hidden at zero progress rather than showing an empty bar.
				if (progress <= 0) {
					UIHelper.SetActive(false, ProgressImage.gameObject);
				} else {
					UIHelper.SetActive(true, ProgressImage.gameObject);
				}

				// Reward format is "resId^count"; index 0 selects the ResVO and index 1 is the
				// displayed amount.
				int[] taskReward = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(taskVOData.taskReward), '^');

				if (taskData.state == MISSION_STATE.IMS_PROCESSING) {
					UIHelper.SetActive(false, taskBtn.gameObject);
				} else if (taskData.state == MISSION_STATE.IMS_READY_TO_FETCH) {
					UIHelper.SetActive(true, taskBtn.gameObject);
				}

				ResVO resData = DataBase.GetData<ResVO>(taskReward[0].ToString());

				m_gotNumTex.text = string.Format("x{0}", taskReward[1].ToString());

				dropData myDropData = new dropData();
				myDropData.InitValue(resData.id, taskReward[1], 1,0, 0, false);

				// The icon prefab is created only when the reward resource differs from the last
				// one drawn by this row, so recycled rows with the same reward reuse their icon.
				if (last_res_id != taskReward[0]) {
					last_res_id = taskReward[0];
					CommonDataMgr.createPrefab(rightItemParent.gameObject, resData.bundle, resData.prefab1);
				}
			}
		}

		HomeProxy homeProxy()
		{
			return (HomeProxy)facade.GetProxy(HomeCommand.NAME);
		}

		void createPrefab(GameObject go, GameObject parent_go)
		{
			GameObject clone = UGUItools.CreateCompByPrefab(go, parent_go, false);
			if (clone == null) {
				DebugTool.LogError("icon is null");
				return;
			}
			UIHelper.SetActive(true, clone.gameObject);
		}

		private void handleClick(GameObject go)
		{
			// The listener is on the row itself, so both the button and the whole row can trigger
			// the fetch.
			if (go == taskBtn || go == gameObject) {
				if (taskData.state == MISSION_STATE.IMS_READY_TO_FETCH) {
					if (is_can_click) {
						C2S_MISSION_FETCH_REWARDS_REQ req = new C2S_MISSION_FETCH_REWARDS_REQ();
						C2S_MISSION_FETCH_REWARDS_REQ.TaskReqData reqData = new C2S_MISSION_FETCH_REWARDS_REQ.TaskReqData()
						{
							id = taskData.id,
							taskType = Enum_taskType.Normal,
						};
						req.execute(reqData);
						// Blocks repeat requests until the next TryRefreshUI.
						is_can_click = false;
					}
				}
			}
		}

		protected override void GameUpdate()
		{
		}

		protected override void GameOnDestroy()
		{
		}
	}

	public class MissionItemDataUI : IJLayoutItemData
	{
		public Mission missionData;
	}

	public class UI_TaskLayout : JLayoutGroup<UI_TaskItem, MissionItemDataUI>
	{
	}
}
