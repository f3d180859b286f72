/*
 * Builds the scrollable grid of the current pet's clothes. InitData must be called first, because
 * it supplies the item prefab, the empty-slot prefab and the scroll rect. Refresh restarts
 * IE_Refresh, which clears the grid and waits a frame. It then creates one UI_YardClothItem per
 * equip, sorted by star and id, or a single placeholder when there are none. Afterwards it
 * switches the layout components on for one frame so the grid lays itself out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
	public class UI_YardClothGridMgr
		: ViewBasic
	{
		public class YardClothGridMgrData
			: IData
		{
			public GameObject prefab;
			public GameObject prefab1;
			public ScrollRect scrollRect;
		}

		public class EquipWithStar
		{
			public Equip eq;
			public int star;
			
			public EquipWithStar(Equip e)
			{
				eq = e;	
				// Star stays 0 when the equip is null, its id is 0 or no ClothVO is found, so such
				// entries sort after all starred ones.
				star = 0;			
				if(null != eq && eq.id != 0)
				{
					ClothVO clothVO = DataBase.GetData<ClothVO> (eq.id.ToString ());
					if(null != clothVO)
					{
						star = clothVO.star;
					}	
				}
			}
		}
		
		private YardClothGridMgrData m_Data;
		private GridLayoutGroup m_GridLayoutGroup;
		private ContentSizeFitter m_ContentSizeFitter;
		private List<UI_YardClothItem> m_Items;
		private bool m_Reset;

		protected override void GameAwake()
		{
			m_Items = new List<UI_YardClothItem>();
			m_GridLayoutGroup = transform.GetComponent<GridLayoutGroup>();
			m_ContentSizeFitter = transform.GetComponent<ContentSizeFitter>();
			// The layout components stay disabled except during IE_Clean, so the layout is
			// computed once per rebuild instead of continuously.
			m_GridLayoutGroup.enabled = false;
			m_ContentSizeFitter.enabled = false;	
		}

		protected override void GameStart()
		{
		} 
		
		protected override void GameUpdate()
		{
		} 
		
		protected override void GameOnDestroy()
		{
		} 
		
		public override void InitData(IData data)
		{
			base.InitData(data);
			m_Data = data as YardClothGridMgrData;
		}

		public void Refresh(bool reset)
		{
			m_Reset = reset;
			if(gameObject.activeSelf)
			{
				// Uses the string overloads so that a new refresh stops one already running;
				// nothing happens while the object is inactive.
				StopCoroutine("IE_Refresh");
				StartCoroutine("IE_Refresh");
			}
		}

		// 当前宠物的衣服，按星级排列；没有衣服时放一个空位
		private IEnumerator IE_Refresh()
		{
			Clean();
			// The new items are built one frame after the old children are cleared.
			yield return null;
			List<EquipWithStar> equips = GetCurPetEquips();
			for(int i = 0; i < equips.Count; i++)
			{
				UI_YardClothItem item = m_Data.prefab.CreateCompByPrefab(gameObject, false, true).addCompTo<UI_YardClothItem>();
				// The loop index becomes the item's stored sibling, which it uses to return to its
				// grid slot.
				item.InitData(new UI_YardClothItem.YardClothItemInitData(equips[i].eq, i, m_Data.scrollRect));
				m_Items.Add(item);
			}
			if(equips.Count == 0)
			{
				m_Data.prefab1.CreateCompByPrefab(gameObject, false, true);
			}
			if(m_Reset && null != m_Data.scrollRect.verticalScrollbar)
			{
				// When reset is requested, the scrollbar is set to 1.
				OniTweenUpdate(1f);
			}
			StartCoroutine("IE_Clean");
		}

		private void Clean()
		{
			UIHelper.DestroyAllChildren(transform);
			if(gameObject.activeInHierarchy)
			{
				StopCoroutine("IE_Clean");
				StartCoroutine("IE_Clean");
			}
			m_Items.Clear();
		}
		
		/// <summary>
		/// Higher stars come first, and ties go to the lower id. For example, stars 5 and 3 put the
		/// 5 first, while two 4-star items with ids 7 and 12 put 7 first. It never returns 0.
		/// </summary>
		private static int SortData(EquipWithStar a, EquipWithStar b)
		{
			if(a.star != b.star)
			{
				return a.star > b.star ? -1 : 1;
			}
			return a.eq.id < b.eq.id ? -1 : 1;
		}

		private List<EquipWithStar> GetCurPetEquips()
		{
			List<Equip> equips = TUIPetInfoProxy.CurPetEquips();
			List<EquipWithStar> petEquips = new List<EquipWithStar>();
			if(null != equips && equips.Count > 0)
			{
				foreach(Equip e in equips)
				{
					petEquips.Add(new EquipWithStar(e));
				}
				if(petEquips.Count > 1)
				{
					petEquips.Sort(SortData);
				}
			}
			return petEquips;
		}
		
		private void OniTweenUpdate(float val)
		{
			m_Data.scrollRect.verticalScrollbar.value = val;
		}
		
		private IEnumerator IE_Clean()
		{
			m_GridLayoutGroup.enabled = true;
			m_ContentSizeFitter.enabled = true;		
			// Waiting for end of frame lets the layout run once with both components enabled.
			yield return new WaitForEndOfFrame();					
			m_ContentSizeFitter.enabled = false;
			m_GridLayoutGroup.enabled = false;
		}
		
		private UI_PetInfoProxy uiPetInfoProxy;
		private UI_PetInfoProxy TUIPetInfoProxy
		{
			get
			{
				if(null == uiPetInfoProxy)
				{
					uiPetInfoProxy = facade.GetProxy(UI_PetInfoCommand.NAME) as UI_PetInfoProxy;
				}
				return uiPetInfoProxy;
			}
		}
	}
}
