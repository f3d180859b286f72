/*
 * One cell in the cloth grid, showing an equip's name, remaining time, icon, stars, effect and an
 * unviewed tip, with a pop-up Info/Use button panel. It is set up by both GameAwake and InitData,
 * in either order; whichever runs second calls DoWork to fill the cell. Tapping a cell dispatches
 * YardCloth_SelectOne, which every cell hears: the matching cell opens its panel, moves to the
 * front and scrolls into view, while the others close. Info and Use first close every panel, then
 * open the detail popup or put the equip on.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
	public class UI_YardClothItem
		:ViewBasic
	{
		public class YardClothItemInitData
			:IData
		{
			public string name;
			/// <summary>
			/// The cell's index in the grid, used to return it to its slot after it was moved to
			/// last sibling.
			/// </summary>
			public int sibling;
			public string bundle;
			public string prefab;
			public ScrollRect scrollRect;
			public Equip equip;
			public YardClothItemInitData(Equip eq, int _sibling, ScrollRect sr)
			{
				equip= eq;
				sibling = _sibling;
				scrollRect = sr;
				// Name, bundle and prefab are read once from the ClothVO keyed by the equip id.
				ClothVO clothVO = DataBase.GetData<ClothVO>(equip.id.ToString());
				name = ConvertDataMgr.GetTextByID(clothVO.name9);				
				bundle = clothVO.bundle;
				prefab = clothVO.prefab;
			}
		}
		
		private YardClothItemInitData m_Data;
		
		private Transform m_Select;
		private Transform m_ClothParent;
		private Transform m_Star;
		private Transform m_Fx;
		private Transform m_Btn;
		private Transform m_InfoBtn;		
		private Transform m_UseBtn;
		private Text _remainTime;
		private Text _clothName;
		private Transform _tip;

		private bool m_BtnOpened;
		
		/// <summary>
		/// DoWork runs only after both flags are set, because InitData may arrive before or after
		/// GameAwake.
		/// </summary>
		private bool m_Awaked, m_Inited;
		
		protected override void GameAwake()
		{	
            UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.xuanzhong.ToString(), true).onClicked += OnClickSelected;

			m_Select = transform.FindChild("Select");
			m_Select.gameObject.SetActive(false);
			m_ClothParent = transform.FindChild("ClothParent");
			// Clears whatever the prefab had under ClothParent before the icon is loaded into it.
			m_ClothParent.DestroyAllChildren();
			
			m_Star = transform.FindChild("Star");
			m_Fx = transform.FindChild("Fx");			
			m_Btn = transform.FindChild("Btn");
			m_Btn.gameObject.SetActive(false);
			m_BtnOpened = false;
			
			_tip = transform.FindChild("tip");
			_tip.gameObject.SetActive(false);
			
			m_InfoBtn = m_Btn.FindChild("Info");
			PrefabInPrefab.GetChild(m_InfoBtn, x=>
			{				
				x.FillCommonBtn(new UIHelper.FillCommonBtnData()
				{
					text = ConvertDataMgr.GetTextByID("746"), 
					clickEvent = OnClickInfoBtn
				});
			});
			m_UseBtn = m_Btn.FindChild("Use");			
			PrefabInPrefab.GetChild(m_UseBtn, x=>
			{				
				x.FillCommonBtn(new UIHelper.FillCommonBtnData()
				{
					text = ConvertDataMgr.GetTextByID("553"), 
					clickEvent = OnClickUseBtn
				});
			});			
			
			_clothName = transform.FindChild("Info/Name").GetComponent<Text>();
			_remainTime = transform.FindChild("Info/Time").GetComponent<Text>();
			
			facade.AddEvent(Event_Enum.YardCloth_SelectOne.ToString(), EventSelectOne);
			m_Awaked = true;
			DoWork();
		}

		protected override void GameStart()
		{
		}
		
		protected override void GameUpdate()
		{
		}
		
		protected override void GameOnDestroy()
		{
			facade.RemoveEvent(Event_Enum.YardCloth_SelectOne.ToString(), EventSelectOne);
		}
		
		public override void InitData(IData data)
		{
			base.InitData(data);
			m_Data = data as YardClothItemInitData;
			if(null == m_Data)
			{
				return;
			}
			m_Inited = true;
			DoWork();
		}

		private void DoWork()
		{
			// An inactive cell is skipped as well.
			if(!m_Awaked || !m_Inited || !gameObject.activeSelf)
			{
				return;
			}
			_clothName.text = m_Data.name;
			RefreshTime();
			LoadIcon();
			RefreshTip();
		}
		
		private void OnClickInfoBtn(GameObject go)
		{
			facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_SelectOne.ToString(), new object[]{true}));
			// Sending true closes every cell's panel. The detail popup then opens with true, so it
			// shows its get-on button.
			facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_ShowDetail.ToString(), new object[]{m_Data.equip, true})); // 关闭左侧，打开detail
		}
		
		private void OnClickUseBtn(GameObject go)
		{
			facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_SelectOne.ToString(), new object[]{true}));
			facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ChangeEquip.ToString(), new object[]{true, m_Data.equip}));
		}
		
		private void LoadIcon()
		{
			TYardClothProxy.LoadRes(m_ClothParent, m_Data.bundle, m_Data.prefab);
			if(null != m_Data.equip)
			{
				ClothVO clothVO = DataBase.GetData<ClothVO>(m_Data.equip.id.ToString());
				if(null != clothVO)
				{
					UIHelper.SetItemStars(m_Star, clothVO.star, UIHelper.Enum_StarUseType.Normal);	
					if(clothVO.isEffects == 1)
					{
						TYardClothProxy.LoadRes(m_Fx, Enum_Bundle.ui_bundle.ToString(), "UI_Item_ShopCloth_Light_prf", null, false);
					}
					else
					{
						UIHelper.DestroyAllChildren(m_Fx);
					}	
				}				
			}	
		}
		
		private UI_YardClothProxy m_YardClothProxy;
		private UI_YardClothProxy TYardClothProxy
		{
			get
			{
				if(null == m_YardClothProxy)
				{
					m_YardClothProxy = facade.GetProxy(UI_YardClothCommand.NAME) as UI_YardClothProxy;
				}
				return m_YardClothProxy;
			}
		}
		
		private void OnClickSelected(GameObject go)
		{
			// Tapping an open cell closes all panels. Tapping a closed cell sends its equip id so
			// that only that cell opens.
			if(m_BtnOpened)
			{
				facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_SelectOne.ToString(), new object[]{true}));
			}
			else if(null != m_Data.equip)
			{
				facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_SelectOne.ToString(), new object[]{false, m_Data.equip.id}));			
			}
		}
		
		/// <summary>
		/// When everything is closing, the cell returns to its stored sibling slot. When this cell
		/// opens alone, it moves to last sibling so it draws above its neighbours. A targeted close
		/// leaves its position unchanged.
		/// </summary>
		private void SetBtn(bool show, bool hideAll)
		{
			m_BtnOpened = show;
			m_Btn.gameObject.SetActive(m_BtnOpened);
			m_Select.gameObject.SetActive(m_BtnOpened);
			if(hideAll)
			{
				if(!show)
				{
					transform.SetSiblingIndex(m_Data.sibling);
				}
			}
			else
			{
				if(show)
				{
					transform.SetAsLastSibling();
				}
			}
		}
		
		private bool EventSelectOne(object[] args)
		{
			if(null == args || args.Length < 1)
			{
				return true;
			}
			
			bool hideAll = (bool)args[0];
			if(hideAll)
			{
				SetBtn(false, hideAll);
				return true;
			}
			
			if(args.Length < 2)
			{
				return true;
			}
			
			// Every cell whose equip id differs from the sent id closes its panel.
			uint id = (uint)args[1];
			if(null == m_Data.equip || id != m_Data.equip.id)
			{
				SetBtn(false, hideAll);
				return true;
			}			
			// The first time an unviewed equip is opened, it is marked viewed locally, the request
			// is sent with its id, and the tip is hidden. Later opens skip this.
			if(null != m_Data.equip && !m_Data.equip.viewed)
			{
				m_Data.equip.viewed = true;
				new C2S_MARK_EQUIP_VIEWED_REQ().execute(new C2S_MARK_EQUIP_VIEWED_REQ.MarkEquipViewedReqData(){equip_id = m_Data.equip.id});
				RefreshTip();
			}
			
			SetBtn(true, hideAll);
			
			RefreshTime();
			
			SetProgress();
			return true;
		}
		
		private void RefreshTip()
		{
			// The tip is visible while the equip has not been viewed.
			if(null == m_Data.equip)
			{
				_tip.gameObject.SetActive(false);
				return;
			}
			_tip.gameObject.SetActive(!m_Data.equip.viewed);
		}

		/// <summary>
		/// Works out the range of scrollbar values that keep this cell's row visible, and tweens to
		/// the end of that range only if the current value is outside it.
		/// </summary>
		private void SetProgress()
		{
			int line = 4;
			float showLinesMin = 1.65f; // 最大展示的行数
			float showLinesMax = 0.625f; // 超过此行数滑动
			int totalCount = transform.parent.childCount;
			int totalCountMax = totalCount;
			// Rounds the child count up to full rows of four; for example, 10 children become 12,
			// which is 3 rows.
			totalCount = totalCount / line;
			if(totalCountMax % line != 0)
			{
				totalCountMax = (totalCount + 1) * line;
			}
			// Rows are counted from the bottom. With 12 slots, sibling 0 gives (11 - 0) / 4 = 2,
			// the top row, and sibling 9 gives 0, the bottom row.
			int tindex = (totalCountMax - 1 - m_Data.sibling) / line;
			// For sibling 0 with 3 rows, (2 - 0.625) / (3 - 1.65) ≈ 1.02, which clamps to 1. The
			// start is (2 - 1.65 + 1) / 1.35 = 1, so the range is [1, 1].
			float progressEnd = (tindex - showLinesMax) * 1.0f / (totalCountMax / line - showLinesMin);
			progressEnd = Mathf.Clamp01(progressEnd);
			
			float progressStart = (tindex - showLinesMin + 1) * 1.0f / (totalCountMax / line - showLinesMin);
			progressStart = Mathf.Clamp01(progressStart);

			// The end is raised to the start so the range is never inverted.
			if(progressEnd < progressStart)
			{
				progressEnd = progressStart;
			}
			
			if(m_Data.scrollRect.verticalScrollbar.value >= progressStart && m_Data.scrollRect.verticalScrollbar.value <= progressEnd)
			{
				return;
			}
			// Tweens from the current value to progressEnd over 0.2 seconds, with iTween calling
			// OniTweenUpdate by name on each step.
			iTween.ValueTo(gameObject, iTween.Hash("from", m_Data.scrollRect.verticalScrollbar.value, "to", progressEnd, "time", 0.2f, "onupdate", "OniTweenUpdate"));
		}
		
		private void OniTweenUpdate(float val)
		{
			m_Data.scrollRect.verticalScrollbar.value = val;
		}
		
		/// <summary>
		/// Stores the index and applies it immediately. It is ignored before InitData has supplied
		/// data.
		/// </summary>
		public int SetSibling
		{
			set
			{
				if(null == m_Data)
				{
					return;
				}
				m_Data.sibling = value;
				transform.SetSiblingIndex(m_Data.sibling);
			}
		}

		/// <summary>
		/// Returns 0 when there is no data or no equip.
		/// </summary>
		public uint MyID
		{
			get
			{
				if(null == m_Data || null == m_Data.equip)
				{
					return 0;
				}
				return m_Data.equip.id;
			}
		}

		private void RefreshTime()
		{
			if(null != m_Data.equip)
			{
				_remainTime.text = UIHelper.GetClothTime(m_Data.equip.aging_time, true);
			}
		}
	}
}
