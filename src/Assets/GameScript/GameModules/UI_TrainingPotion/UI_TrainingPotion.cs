/*
 * Popup that lists training potion items from a list of PotionItemData. InitProtoData sets the
 * title and tip text and fills a grid from a template item, reusing items already built and
 * optionally playing a scale effect on one of them. Closing by the mask or the return button hides
 * the popup after its close animation and opens the score tip.
 */
using UnityEngine;
using System.Collections.Generic;
using proto;
using UnityEngine.UI;

namespace melbeVo
{
	public class UI_TrainingPotion : UI_CommonAni
	{		
		private Text m_titleTex;
		private GameObject m_closeBtn;
		private Transform m_bgTrans;
		
		private Transform m_gridTrans;
		private GameObject m_itemGO;
		private Text m_tipTex;
		
		private List<UI_TrainingPotionItem> m_itemList = new List<UI_TrainingPotionItem>();
		
		public UI_TrainingPotion()
		{
		}
		
		protected override void GameAwake()
		{
			base.GameAwake ();
			m_bgTrans = m_uiTrans.FindChild("bg");
			m_titleTex = m_bgTrans.FindChild("Title").GetComponent<Text>();
			m_closeBtn = m_bgTrans.FindChild("Return").gameObject;
			m_gridTrans = m_bgTrans.FindChild("CenterScroll/Grid");
			m_itemGO = m_bgTrans.FindChild("type_item").gameObject;
			m_tipTex = m_bgTrans.FindChild("tip/tips").GetComponent<Text>();
			
			UIHelper.OnClick(this.handleClick,m_maskBtn,m_closeBtn);
			// Clears leftovers in the grid so only items created by createItem appear.
			UIHelper.DestroyAllChildren(m_gridTrans);
		}
		
		private void handleClick(GameObject go)
		{			
			if(go == m_maskBtn || go == m_closeBtn)
			{
				// Runs after the 0.2-second close animation: the proxy's pet update check comes
				// first, then the score tip is opened and the panel deactivated.
				closeUI(()=>{
					potionProxy().IsNeedUpdatePet();
                    //Modify for 新手引导中途进入训练时，大赛的提示位置不对
                    GameProxy.m_scoreTipData.initPos = new Vector3(0f, 330f, 0f);
					CommonDataMgr.OpenScoreTip();
					UIHelper.SetActive(false, gameObject);
				},0.2f);
			}
		}

		private UI_TrainingPotionProxy potionProxy()
		{
			return (UI_TrainingPotionProxy)(Facade.instance.GetProxy(UI_TrainingPotionCommand.NAME));
		}
		
		private bool isUpdatePotionScale;
		private int updateIndex;
		public void InitProtoData(List<PotionItemData> _datas,int update_index,bool is_update=false)
		{
			updateIndex = update_index;
			isUpdatePotionScale = is_update;
			m_titleTex.text = ConvertDataMgr.GetTextByID("268");
			m_tipTex.text = ConvertDataMgr.GetTextByID("269");
			createItem(_datas);
		}

		/// <summary>
		/// Items are created only on the first fill; later calls reinitialize existing item i with
		/// data i, in list order. updateIndex refers to that same order.
		/// </summary>
		private void createItem(List<PotionItemData> _datas)
		{
			bool is_call = true;
			if(m_itemList!=null&&m_itemList.Count>0)
			{
				is_call = false;
			}
			else
			{
				UIHelper.DestroyAllChildren(m_gridTrans);
				m_itemList.Clear();
			}
			for(int i = 0;i<_datas.Count;i++)
			{
				if(is_call)
				{
					UI_TrainingPotionItem item = UGUItools.createCompByPrefab<UI_TrainingPotionItem>(m_itemGO,m_gridTrans.gameObject);
					item.InitPotionData(_datas[i]);
					m_itemList.Add(item);
				}
				else
				{
					m_itemList[i].InitPotionData(_datas[i]);
				}
			}
			
			if(isUpdatePotionScale)
			{
				m_itemList[updateIndex].PlayScaleEffect();
			}
		}
	}
}
