/*
 * Shows one floor of the cross-server challenge reward track: a closed or opened box, a glow while
 * the reward can be claimed, and a progress bar towards the next floor. GameAwake caches the child
 * objects by path, and InitData relies on them, so it has to run after Awake. InitData reads the
 * flags that UI_PVPChallengeProxy.UpdateChallengeLayerData puts in ChallengeLayerItemDataUI.
 * Clicking the item either sends a fetch request for this floor or, when the floor is not
 * claimable, shows an item tip for its first resource.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using melbeVo;


/// <summary>
/// 守卫信仰--跨服道馆 层数奖励
/// </summary>
public class UI_PVPChallengeLayerItem : ViewBasic 
{
	//当前层数
	private Text m_curLayerTex; 
	//守卫信仰
	private Text m_nameTex; 
	//右边进度
	private GameObject m_rightGO; 
	//打开了
	private GameObject m_openGO; 
	//未打开
	private GameObject m_notOpenGO; 
	//进度条
	private Scrollbar m_scrollBar; 
	//动画
	private Animation m_animation; 
	//打开动画
	private GameObject m_effectGO;
	//可以打开的动画
	private GameObject m_canOpenEffectGO;

	//记录上一个的ID
	private string lastBoxID = string.Empty;
	/// <summary>
	/// First '^'-separated entry of the floor's trimmed resid, set in InitData and used by
	/// handleClick for the item tip.
	/// </summary>
	private string resID = string.Empty;

	private ChallengeLayerItemDataUI layerData = new ChallengeLayerItemDataUI();
	protected override void GameAwake ()
	{
		m_curLayerTex = transform.FindChild("ceng").GetComponent<Text>();
		m_nameTex = transform.FindChild("cengName").GetComponent<Text>();
		m_rightGO = transform.FindChild("progressbg").gameObject;

		m_openGO = transform.FindChild("boxOpen").gameObject;
		m_notOpenGO = transform.FindChild("boxNotOpen").gameObject;
		m_scrollBar = transform.FindChild("progressbg/progress").GetComponent<Scrollbar>();
		m_animation = m_notOpenGO.GetComponent<Animation>();
		m_effectGO = transform.FindChild("effectOpen").gameObject;
		m_canOpenEffectGO = transform.FindChild("effect").gameObject;
	}

	protected override void GameOnDestroy ()
	{

	}

	protected override void GameStart ()
	{
		UGUIBtnListener.Get2(this.gameObject , true , handleClick);
	}

	protected override void GameUpdate ()
	{

	}

	public override void InitData (IData data)
	{
		layerData = data as ChallengeLayerItemDataUI;
		//数据
		m_nameTex.text = string.Empty;
		m_curLayerTex.text = ConvertDataMgr.GetTextByID("1131",layerData.challengeDataVO.id);
		//宝箱显示
		ParamVO paramVO = DataBase.GetData<ParamVO>(layerData.challengeDataVO.boxID);
		// For example, a resid of "a^b" yields "a"; only index 0 is ever read.
		resID = UIHelper.StringToTArray<string>(UIHelper.GetTrimString(layerData.challengeDataVO.resid),'^')[0];
		//开始的时候不显示动画
		UIHelper.SetActive(false , m_canOpenEffectGO);
		// Box prefabs are rebuilt only when the box changes from the one loaded last, so a redraw
		// of the same box does not reload its prefabs.
		if(string.IsNullOrEmpty(lastBoxID) || !lastBoxID.Equals(paramVO.id))
		{
			lastBoxID = layerData.challengeDataVO.boxID;
			CommonDataMgr.createPrefab(m_notOpenGO , paramVO.bundle , paramVO.prefab1 , null, true);
			CommonDataMgr.createPrefab(m_openGO , paramVO.bundle , paramVO.prefab2 , null, true);
		}
		//已经领取
		if(layerData.isGot)
		{
			UIHelper.SetActive(true , m_openGO);
			UIHelper.SetActive(false , m_notOpenGO);
			m_notOpenGO.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		else
		{
			// The closed-box animation runs and the glow shows only while the reward is claimable.
			m_animation.enabled = layerData.isCanGet;
			UIHelper.SetActive(layerData.isCanGet , m_canOpenEffectGO);
			//如果不能领取的话 那么就让宝箱复原 , 只有这个时候才复原 , 否则播放时候会复原 , 不播放时候会保持样子
			if(!layerData.isCanGet)
			{
				m_notOpenGO.transform.localRotation = Quaternion.Euler(Vector3.zero);
			}
			//未领取
			UIHelper.SetActive(false , m_openGO);
			UIHelper.SetActive(true , m_notOpenGO);
		}
		//判断进度条
		if(layerData.isOpen)
		{
			//是最后一个
			if(layerData.isEnd)
			{
				UIHelper.SetActive(false , m_rightGO);
			}
			else
			{
				//不是最后一个
				UIHelper.SetActive(true , m_rightGO);
				//显示进度条
				if(layerData.isShowProgress)
				{
					//100%
					m_scrollBar.size = 1;
				}
				else
				{
					//0%
					m_scrollBar.size = 0;
				}
			}
		}
		else
		{
			//没打开
			UIHelper.SetActive(true , m_rightGO);
			m_scrollBar.size = 0;
		}
		//最后一个不显示进度条
		UIHelper.SetActive(!layerData.isEnd , m_rightGO);
	}

	private void handleClick(GameObject go)
	{
		//领取奖励
		if(go == this.gameObject)
		{
			//可以领取奖励
			if(layerData.isCanGet)
			{
				// The floor id is sent as an int, so Convert.ToInt32 throws if the id is not
				// numeric. The open effect is spawned at once, without waiting for the response.
				new C2S_CHALLENGE_FETCH_REWARD_REQ().execute(new C2S_CHALLENGE_FETCH_REWARD_REQ.ChallengeGetRewardData(){layerID = Convert.ToInt32(layerData.challengeDataVO.id)});
				CommonDataMgr.createPrefab(m_effectGO, "item_bundle" , "E_UI_Icon_Box" , null,true);
			}
			else
			{
				//不能领取显示Icon
				UI_ItemTipMediator.ShowTip(new UI_ItemTip.ItemTipInitData(){item_id=resID});
			}
		}
	}
}

/// <summary>
/// Per-floor display flags built by UI_PVPChallengeProxy.UpdateChallengeLayerData and read by
/// UI_PVPChallengeLayerItem.InitData.
/// </summary>
public class ChallengeLayerItemDataUI : IData
{
	//是否领取
	public bool isGot;
	//是否可以领取
	public bool isCanGet;
	//是否开启
	public bool isOpen;
	//是否显示进度条
	public bool isShowProgress;
	//数据
	public PVPChallengeVO challengeDataVO;
	//是不是最后一个
	public bool isEnd;
}
