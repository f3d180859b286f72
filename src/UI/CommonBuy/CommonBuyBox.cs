/*
 * Shows a purchase confirmation dialog. InitData resolves the currency, goods name and purchase
 * limit from BuyData and the ResVO and ShopVO tables, and UpdateContent writes the formatted text.
 * The yes button buys one item unless the limit is used up. Closing plays the animator's close
 * trigger when it can, and a guide event can also close the dialog.
 */
using System;
using UnityEngine;
using System.Collections;
using melbeVo;
using UnityEngine.UI;

namespace melbeVo{
	public class UI_CommonBuyBox : ViewBasic{
		private Transform m_uiTrans = null;
		private Animator m_animator = null;
		private Transform m_bgTrans = null;
		private GameObject m_yesBtn = null;
		private GameObject m_noBtn = null;
		private Text m_contentTex = null;

		private BuyData m_buyData = null;
		private int price = 0;
		private string price_type_name;
		private int buy_count = 0;
		private string goods_name;
		private int total_buy_count = 0;
		private int used_buy_count = 0;

		public override void InitData(IData data){
			UIHelper.SetActive (true, this.gameObject);
			m_buyData = data as BuyData;
			ResVO typeData = DataBase.GetData<ResVO> (m_buyData.buy_type.ToString());
			price = m_buyData.price;
			price_type_name = ConvertDataMgr.GetTextByID (typeData.name.ToString ());
			// Only the first InitData takes the count from the data; later calls keep that earlier
			// value.
			buy_count = (buy_count == 0) ? m_buyData.count : buy_count;
			ShopVO shopData = DataBase.GetData<ShopVO>(m_buyData.goods_id.ToString());
			ResVO goodsData = DataBase.GetData<ResVO>(shopData.resId);
			goods_name = ConvertDataMgr.GetTextByID(goodsData.name.ToString());
			// The limit comes from the shop entry's costNumber; used_buy_count keeps its previous
			// value, 0 at first.
			total_buy_count = shopData.costNumber;
			UpdateContent (used_buy_count, total_buy_count);
		}
		public void UpdateContent(int _buy_count, int total_count){
			used_buy_count = _buy_count;
			total_buy_count = total_count;
			UIHelper.SetActive (true, this.gameObject);
			// Joined in the order price, currency name, count, goods name, used, total as the
			// comma-separated arguments of text 130.
			String vars = price.ToString () + "," + price_type_name + "," +
				buy_count.ToString () + "," + goods_name + "," +
				used_buy_count.ToString () + "," + total_buy_count.ToString ();
			m_contentTex.text = ConvertDataMgr.GetTextByID ("130", vars);
		}

		private void handleClick(GameObject go){
			if (go == m_yesBtn) { 
				// Once used purchases reach the limit, only message 1083 appears and the dialog
				// stays open; otherwise the request is set to buy exactly one item.
				if (used_buy_count >= total_buy_count) {
					MessageBox.SendSimpleMsg (ConvertDataMgr.GetTextByID ("1083"));
				} else {
					m_buyData.count = 1;
					CommonDataMgr.Buy (m_buyData);
					close ();
				}
			} else if(go == m_noBtn){
				close ();
			}
		}

		private void close(){
			// Without an initialized animator the dialog hides at once; otherwise it hides 0.2 s
			// after the close trigger.
			if (m_animator != null && m_animator.isInitialized) {
				StartCoroutine (IE_DelayHide ());
			} else {
				UIHelper.SetActive (false, this.gameObject);
			}
		}

		IEnumerator IE_DelayHide(){
			m_animator.SetTrigger ("close");
			yield return new WaitForSeconds (0.2f);
			UIHelper.SetActive (false, this.gameObject);
		}

		#region implemented abstract members of ViewBasic

		protected override void GameAwake ()
		{
			m_uiTrans = this.transform.FindChild ("UI");
			m_animator = this.GetComponent<Animator> ();
			m_bgTrans = m_uiTrans.FindChild ("Bg");
			PrefabInPrefab.GetChild (m_bgTrans.FindChild ("YesBtn"), obj => {
				m_yesBtn = obj;
				UIHelper.FillCommonBtn (m_yesBtn, new UIHelper.FillCommonBtnData () 
					{
						text = ConvertDataMgr.GetTextByID("353")
					});
			});
			PrefabInPrefab.GetChild (m_bgTrans.FindChild ("NoBtn"), obj => {
				m_noBtn = obj;
				UIHelper.FillCommonBtn (m_noBtn, new UIHelper.FillCommonBtnData () 
					{
						text = ConvertDataMgr.GetTextByID("354")
					});
			});
			// Click handlers are attached to these inner YesBtn and NoBtn objects found by path.
			m_yesBtn = m_bgTrans.FindChild ("YesBtn/YesBtn").gameObject;
			m_noBtn = m_bgTrans.FindChild ("NoBtn/NoBtn").gameObject;
			m_contentTex = m_bgTrans.FindChild ("Image/content").GetComponent<Text> ();
			UIHelper.OnClick (handleClick, m_yesBtn,m_noBtn);
			// Registered here and removed in GameOnDestroy; the guide event closes the dialog.
			facade.AddEvent (Event_Enum.GameGuider_RemoveOtherUI.ToString (), EventRemoveOtherUI);
		}

		protected override void GameStart ()
		{
		}

		protected override void GameUpdate ()
		{
		}

		protected override void GameOnDestroy ()
		{
			facade.RemoveEvent (Event_Enum.GameGuider_RemoveOtherUI.ToString (), EventRemoveOtherUI);
		}

		#endregion

		private bool EventRemoveOtherUI(params object[] args){
			close ();
			return true;
		}

	}
}
