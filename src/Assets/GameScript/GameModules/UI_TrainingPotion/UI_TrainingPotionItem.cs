/*
 * View for one potion row. GameAwake looks up the child parts by name and hooks the use button.
 * InitPotionData fills the row from a PotionItemData and keeps it. Clicking the button dispatches
 * Potion_ClickPotion with that data, which the mediator passes on to the proxy's UsePotion.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
	/// <summary>
	/// 一种训练药水: 图标, 名字, 效果, 数量, 使用按钮
	/// </summary>
	public class UI_TrainingPotionItem : ViewBasic
	{
		private Transform m_iconTrans;
		private Text m_nameTex;
		private Text m_descTex;
		private Text m_numTex;
		private GameObject m_useBtn;

		private PotionItemData m_data;
		private string m_iconName;

		protected override void GameAwake()
		{
			m_iconTrans = transform.FindChild("icon");
			m_nameTex = transform.FindChild("name").GetComponent<Text>();
			m_descTex = transform.FindChild("desc").GetComponent<Text>();
			m_numTex = transform.FindChild("num").GetComponent<Text>();
			m_useBtn = transform.FindChild("useBtn").gameObject;
			UIHelper.OnClick(handleClick, m_useBtn);
		}

		public void InitPotionData(PotionItemData data)
		{
			m_data = data;
			UIHelper.SetActive(true, gameObject);
			ResVO vo = data.resVO;
			// Without a ResVO the name and icon are left as they were, but the output and amount
			// are still set.
			if (vo != null)
			{
				m_nameTex.text = ConvertDataMgr.GetTextByID(vo.name.ToString());
				// The icon prefab is created only when the prefab name changes, so refreshing the
				// same potion does not build the icon again.
				if (m_iconName != vo.prefab1)
				{
					m_iconName = vo.prefab1;
					CommonDataMgr.createPrefab(m_iconTrans.gameObject, vo.bundle, vo.prefab1);
				}
			}
			m_descTex.text = string.Format("+{0}", data.vo.output);
			m_numTex.text = data.amount.ToString();
		}

		/// <summary>
		/// 数量变化时的缩放提示
		/// </summary>
		public void PlayScaleEffect()
		{
			// Stopping any running tween first lets rapid repeated calls restart cleanly from 1.5
			// times size.
			iTween.Stop(m_numTex.gameObject);
			m_numTex.transform.localScale = Vector3.one * 1.5f;
			UIHelper.ScaleTo(m_numTex.gameObject, Vector3.one, 0.3f);
		}

		private void handleClick(GameObject go)
		{
			// A click before InitPotionData has run dispatches nothing.
			if (m_data != null)
			{
				facade.DispatchEvent(new GameEvent(Event_Enum.Potion_ClickPotion.ToString(), m_data));
			}
		}
	}
}
