/*
 * Renders one row of the daily-task list. TryRefreshUI looks up the task's DailyMissionVO by
 * mission id and builds the goal description, the progress text and the reward icon and text.
 * SetBtnByState then shows one of three button looks for the mission state. GameAwake caches child
 * objects by fixed paths, so the prefab hierarchy must match them, and GameStart hooks the button
 * to handleClick. A click sends a reward-fetch request or dispatches a navigation event, and
 * is_can_click blocks a second request until the next refresh.
 */
using UnityEngine;
using melbeVo;

public class UI_DailyTaskItem : melbeVo.JLayoutItem
{
	Transform m_parentTrans;
	UnityEngine.UI.Text m_rewardNumTex;
	UnityEngine.UI.Text m_taskNameTex;
	UnityEngine.UI.Text m_taskDescTex;
	UnityEngine.UI.Text m_rewardDescTex;
	
	GameObject m_getBtn;
	GameObject m_greyGO;
	GameObject m_blueGO;
	GameObject m_GreenGO;
	GameObject m_mask;
	UnityEngine.UI.Text m_btnNameTex;
	UnityEngine.UI.Text m_progressTex;
	/// <summary>
	/// Reward id whose icon prefab was last created under m_parentTrans; -1 means none yet.
	/// </summary>
	int _last_reward_id = -1;
	melbeVo.MissionItemDataUI taskData;
    DailyMissionVO taskVOData;

    protected override void GameAwake()
    {
		m_parentTrans = transform.FindChild("left/graphParent");
		m_rewardNumTex = transform.FindChild("left/Image/GotNum").GetComponent<UnityEngine.UI.Text>();
		m_taskNameTex = transform.FindChild("Image/name").GetComponent<UnityEngine.UI.Text>();
		m_taskDescTex = transform.FindChild("Image/desc").GetComponent<UnityEngine.UI.Text>();
		m_rewardDescTex = transform.FindChild("Image/rewardDesc").GetComponent<UnityEngine.UI.Text>();

		m_getBtn = transform.FindChild("taskBtn").gameObject;
		m_btnNameTex = m_getBtn.transform.FindChild("name").GetComponent<UnityEngine.UI.Text>();
		m_progressTex = m_getBtn.transform.FindChild("num").GetComponent<UnityEngine.UI.Text>();
		m_greyGO = m_getBtn.transform.FindChild("gray").gameObject;
		m_blueGO = m_getBtn.transform.FindChild("blue").gameObject;
		m_GreenGO = m_getBtn.transform.FindChild("green").gameObject;
		m_mask = transform.FindChild("mask").gameObject;
    }
	

	public override void TryRefreshUI (IJLayoutItemData data)
	{
		this.taskData = data as melbeVo.MissionItemDataUI;
        if (taskData != null)
        {
            // Re-enables clicking, which handleClick turns off after sending a fetch request.
            is_can_click = true;
            taskVOData = DataBase.GetData<DailyMissionVO>(taskData.missionData.id.ToString());
            // taskGoal is a '^'-separated int list. Element 0 selects the goal kind and the
            // remaining elements are its parameters.
            int[] param = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(taskVOData.taskGoal), '^');
            string param1 = string.Empty;
            // With three or more elements, the parameters are joined in reverse order down to
            // index 1, e.g. [5, 10, 20] gives "20,10". With two elements, param1 is just element
            // 1.
            if (param.Length > 2)
            {
                for (int i = param.Length - 1; i > 0; i--)
                {
                    param1 += param[i];
                    if (i > 1)
                    {
                        param1 += ",";
                    }
                }
            }
            else
            {
                param1 = param[1].ToString();
            }
            // Goal kinds 3 and 4 refer to a stage. For these, the stage's localized name replaces
            // the parameters and the GameObject is named after the stage id instead of the task
            // id.
            if (param[0] == 4 || param[0] == 3)
            {
                StageVO stageVo = DataBase.GetData<StageVO>(param[1].ToString());
                param1 = melbeVo.ConvertDataMgr.GetTextByID(stageVo.name.ToString());
                name = param[1].ToString();
            }
            else
            {
                name = taskVOData.id.ToString();
            }
            m_taskNameTex.text = melbeVo.ConvertDataMgr.GetTextByID(taskVOData.name1.ToString());
            // When sign is 1, only the activeness count is passed to the description template.
            // Otherwise it is appended after the goal parameters.
            if (taskVOData.sign == 1)
            {
                param1 = taskVOData.activeCount.ToString();
            }
            else
            {
                param1 = param1 + "," + taskVOData.activeCount;
            }
            m_taskDescTex.text = melbeVo.ConvertDataMgr.GetTextByID(taskVOData.name.ToString(), param1);

            float progress;
            // Stage goals count toward a target of 1. Other goals use the last goal element, so
            // "5^10" shows "3/10" when the mission reports progress 3.
            if (param[0] == 4 || param[0] == 3)
            {
                progress = 1;
            }
            else
            {
                progress = param[param.Length - 1];
            }
            m_progressTex.text = taskData.missionData.progress + "/" + (int)progress;
            //设置奖励物品
            int[] reward = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(taskVOData.taskReward), '^');
            
            // taskReward is '^'-separated as resource id, then amount.
            ResVO res = DataBase.GetData<ResVO>(reward[0].ToString());
            // The icon prefab is created only when the reward id differs from the one this row
            // last showed, so refreshing with the same reward doesn't add another copy.
            if (_last_reward_id != reward[0])
            {
                _last_reward_id = reward[0];
			    CommonDataMgr.createPrefab(m_parentTrans.gameObject, res.bundle, res.prefab1, null);
            }
			
            m_rewardNumTex.text = reward[1].ToString();
            string desc = reward[1] + "," + melbeVo.ConvertDataMgr.GetTextByID(res.name.ToString());
            string descStr = string.Empty;
            // The reward id, or the resource's enumType, picks which localized template wraps the
            // "amount,name" string. Any other reward just concatenates amount and name with no
            // template.
            if (reward[0] == 18 || reward[0] == 19)
            {
                descStr = melbeVo.ConvertDataMgr.GetTextByID("1207", desc);
            }
            else if (reward[0] == 2 || reward[0] == 4 || reward[0] == 6 || reward[0] == 7 || reward[0] == 16)
            {
                descStr = melbeVo.ConvertDataMgr.GetTextByID("1208", desc);
            }
            else if (res.enumType == 100000 || reward[0] == 12)
            {
                descStr = melbeVo.ConvertDataMgr.GetTextByID("2203", desc);
            }
            else
            {
                descStr = reward[1] + melbeVo.ConvertDataMgr.GetTextByID(res.name.ToString());
            }
            m_rewardDescTex.text = descStr;
            
            SetBtnByState(taskData.missionData.state);
        }
	}

	private void SetBtnByState(proto.MISSION_STATE _State)
    {
        // Finished shows green (claimable), fetched shows grey with the mask, and unstarted shows
        // blue with the progress text. Any other state leaves the button as it was.
        switch (_State)
        {
            case proto.MISSION_STATE.M_STATE_FINISHED:
				if (taskVOData.sign == 1)
                {
					m_btnNameTex.text = melbeVo.ConvertDataMgr.GetTextByID("1211");
				}
				else
                {
					m_btnNameTex.text = melbeVo.ConvertDataMgr.GetTextByID("1213");
				}
				m_btnNameTex.GetComponent<UnityEngine.UI.Outline>().effectColor = new Color32(111, 149, 54, 255);
				UIHelper.SetActive(true, m_GreenGO);
				UIHelper.SetActive(false, m_greyGO, m_blueGO, m_mask, m_progressTex.gameObject);
              break;
          case proto.MISSION_STATE.M_STATE_FETCHED:
				m_btnNameTex.GetComponent<UnityEngine.UI.Outline>().effectColor = new Color32(133, 133, 133, 255);
				m_btnNameTex.text = melbeVo.ConvertDataMgr.GetTextByID("1214");
				UIHelper.SetActive(true, m_greyGO, m_mask);
				UIHelper.SetActive(false, m_GreenGO, m_blueGO, m_progressTex.gameObject);
              break;
          case proto.MISSION_STATE.M_STATE_UNSTART:
				m_btnNameTex.GetComponent<UnityEngine.UI.Outline>().effectColor = new Color32(65, 100, 179, 255);
				m_btnNameTex.text = melbeVo.ConvertDataMgr.GetTextByID("1212");
				UIHelper.SetActive(true, m_blueGO, m_progressTex.gameObject);
				UIHelper.SetActive(false, m_greyGO, m_GreenGO, m_mask);
              break;
          default:
              break;
        }
    }

    private bool is_can_click = true;
    private void handleClick(GameObject go)
    {
        if (go == m_getBtn)
        {
            // Clicks are ignored while a level-up is pending.
            if (UI_LevUpMediator.IsLevUpDirty())
            {
                return;
            }
            if (taskData.missionData.state == proto.MISSION_STATE.M_STATE_FINISHED)
            {
                // Stops the same fetch from being sent twice before a response triggers a refresh.
                if (is_can_click)
                {
                    C2S_MISSION_FETCH_REWARDS_REQ req = new C2S_MISSION_FETCH_REWARDS_REQ();
					C2S_MISSION_FETCH_REWARDS_REQ.TaskReqData data = new C2S_MISSION_FETCH_REWARDS_REQ.TaskReqData()
					{
						id = taskData.missionData.id, 
						taskType = melbeVo.Enum_taskType.Daily
					};
                    req.execute(data);
                    is_can_click = false;
                }
            }
			else if(taskData.missionData.state == proto.MISSION_STATE.M_STATE_UNSTART)
            {
				// Tasks with sign 1 are claimed straight from the unstarted state. Others navigate
				// to their link target if one is set.
				if(taskVOData.sign == 1)
                {
					C2S_MISSION_FETCH_REWARDS_REQ req = new C2S_MISSION_FETCH_REWARDS_REQ();
					C2S_MISSION_FETCH_REWARDS_REQ.TaskReqData data = new C2S_MISSION_FETCH_REWARDS_REQ.TaskReqData()
					{
						id = taskData.missionData.id, 
						taskType = melbeVo.Enum_taskType.Daily
					};
					req.execute(data);
					is_can_click = false;
				}
				else
                {
					if(taskVOData.linkID != 0)
					{
						facade.DispatchEvent(new GameEvent(Event_Enum.DailyTask_GoTo.ToString(), new object[]{taskVOData.linkID}));
					}
				}
				
			}
        }
    }

    protected override void GameOnDestroy()
    {

    }

    protected override void GameStart()
    {
        if (this != null)
        {
			// Registers handleClick on the button. The handler receives the clicked GameObject and
			// checks it against m_getBtn.
			UGUIBtnListener.Get2(m_getBtn, true, handleClick);
		}
    }

    protected override void GameUpdate()
    {

    }
}
