/*
 * A popup that shows one equipped cloth, its stars, effect, remaining time and bonus, plus the
 * suit it belongs to with each member's name. GameAwake caches the child widgets, wires the
 * get-on, get-off and close buttons, subscribes to YardCloth_ShowDetail and YardCloth_Enter, then
 * hides the panel. ShowDetail takes an Equip and a bool, looks up the equip's ClothVO, shows the
 * panel on top and fills both sections. Enter moves the panel under the root canvas. Get-on and
 * get-off dispatch PetInfo_ChangeEquip with true or false and the equip, then close the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using proto;

namespace melbeVo
{	
	public class UI_YardClothDetail
		:ViewBasic
	{
		private Transform m_Mask;
		private Transform m_Content;
		private Text m_Name;
		private Transform m_Cloth;
		private Transform m_ClothParent;
		private Transform m_Star;
		private Transform m_Fx;
		private Text m_AttrText;
		private Text _remain;

		private Transform m_Suit;
		/// <summary>
		/// Holds three suit-member labels, so at most three member names can be shown.
		/// </summary>
		private Text[] m_Des = new Text[3];
		private Text m_SuitDes;
		private Text m_SuitAdd;

		private Transform m_CloseBtn;
		private Transform m_GetOff;
		private Transform m_GetOn;
		
		private Animator _uiAnim;
		/// <summary>
		/// True from ShowDetail until the first exit. The click handlers ignore input while it is
		/// false, so a second click during the close animation does nothing.
		/// </summary>
		private bool _isShow;

		private Equip m_Eq;
		/// <summary>
		/// Set from the equip's id in EventShowDetail. Both fill methods return early if it or m_Eq
		/// is null.
		/// </summary>
		private ClothVO _selectEquipClothVO;
		
		protected override void GameAwake()
		{
			// ui anim
			_uiAnim = transform.GetComponent<Animator>();
			
			m_Mask = transform.FindChild("Mask");
			m_Content = transform.FindChild("UI/Content");
			m_Name = m_Content.FindChild("Name").GetComponent<Text>();

			m_CloseBtn = m_Content.FindChild("CloseBtn");

			// 装饰品
			m_Cloth = m_Content.FindChild("Cloth");
			m_ClothParent = m_Cloth.FindChild("ClothParent");
			m_Star = m_Cloth.FindChild("Star");
			m_Fx = m_Cloth.FindChild("Fx");
			m_AttrText = m_Cloth.FindChild("AttrText").GetComponent<Text>();
			_remain = m_Cloth.FindChild("Remain").GetComponent<Text>();
			// 套装
			m_Suit = m_Content.FindChild("Suit");
			m_SuitDes = m_Suit.FindChild("SuitDes").GetComponent<Text>();
			m_SuitAdd = m_Suit.FindChild("SuitAdd").GetComponent<Text>();
			m_Des[0] = m_Suit.FindChild("Des0").GetComponent<Text>();
			m_Des[1] = m_Suit.FindChild("Des1").GetComponent<Text>();
			m_Des[2] = m_Suit.FindChild("Des2").GetComponent<Text>();

			m_GetOn = m_Content.FindChild("GetOn");
			m_GetOff = m_Content.FindChild("GetOff");			

			PrefabInPrefab.GetChild(m_GetOn, x=>{				
				x.FillCommonBtn(new UIHelper.FillCommonBtnData()
				{
					text = ConvertDataMgr.GetTextByID("553"), 
					clickEvent = OnClickGetOn
				});
			});
			PrefabInPrefab.GetChild(m_GetOff, x=>{				
				x.FillCommonBtn(new UIHelper.FillCommonBtnData()
				{
					text = ConvertDataMgr.GetTextByID("554"), 
					clickEvent = OnClickGetOff
				});
			});

			PrefabInPrefab.GetChild(m_CloseBtn, x=>{				
				x.FillCommonBtn(new UIHelper.FillCommonBtnData()
				{
					clickEvent = OnClickExit
				});
			});
			// A click on the mask goes to the same exit handler as the close button.
			UGUIEventListener.Get(m_Mask.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.Key_Back).onClick += OnClickExit;

			// Subscribed here and removed in GameOnDestroy rather than on hide, so the hidden
			// panel can still be opened by these events.
			facade.AddEvent(Event_Enum.YardCloth_ShowDetail.ToString(), EventShowDetail);
			facade.AddEvent(Event_Enum.YardCloth_Enter.ToString(), EventEnter);

			TranslateStaticLabel();
			
			// Starts hidden; EventShowDetail is what activates it.
			gameObject.SetActive(false);
		}

		protected override void GameStart()
		{
		}
		
		protected override void GameUpdate()
		{
		}
		
		protected override void GameOnDestroy()
		{
			facade.RemoveEvent(Event_Enum.YardCloth_ShowDetail.ToString(), EventShowDetail);
			facade.RemoveEvent(Event_Enum.YardCloth_Enter.ToString(), EventEnter);
		}
		private void OnClickExit(GameObject go)
		{
			if(!_isShow)
			{
				return;
			}
			_isShow = false;
			// Plays the close animation only when an initialized animator exists; otherwise the
			// panel is deactivated at once.
			if(null != _uiAnim && _uiAnim.isInitialized)
			{
				StartCoroutine(IE_DelayHide());
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
		
		private IEnumerator IE_DelayHide()
		{
			_uiAnim.SetTrigger("close");
			// Waiting 0.2 seconds lets the "close" trigger play before the object is deactivated,
			// which would otherwise cut the animation off.
			yield return new WaitForSeconds(0.2f);
			gameObject.SetActive(false);
		}
		
		private void OnClickGetOn(GameObject go)
		{
			if(!_isShow)
			{
				return;
			}
			// A true flag with the equip asks to put it on; OnClickGetOff sends false. The panel
			// closes right after the dispatch.
			facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ChangeEquip.ToString(), new object[]{true, m_Eq}));
			OnClickExit(null);
		}

		private void OnClickGetOff(GameObject go)
		{
			if(!_isShow)
			{
				return;
			}
			facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ChangeEquip.ToString(), new object[]{false, m_Eq}));
			OnClickExit(null);
		}
		
		private bool EventShowDetail(object[] args)
		{
			// Expects an Equip and a bool. Missing arguments are ignored and still return true.
			if(null == args || args.Length < 2)
			{
				return true;
			}	
			// Moves the panel to last among its siblings so it draws above them.
			transform.SetAsLastSibling();
			m_Eq = (Equip)args[0];
			// Exactly one of the two buttons is visible: true shows GetOn, false shows GetOff.
			bool isActuallyGetOn = (bool)args[1];
			m_GetOn.gameObject.SetActive(isActuallyGetOn);
			m_GetOff.gameObject.SetActive(!isActuallyGetOn);

			if(null != m_Eq)
			{
				_selectEquipClothVO = DataBase.GetData<ClothVO>(m_Eq.id.ToString());
			}
			_isShow = true;
			gameObject.SetActive(true);
			// Filled after activation.
			FillData();
			return true;
		}

		private bool EventEnter(object[] args)
		{
			// Requires exactly one argument, although the argument itself is not read.
			if(null == args || args.Length != 1)
			{
				return true;
			}

			GameObject canvas = UGUItools.RootCanvasGo_DOWN;
			
			// The transform is reset after reparenting so the panel sits at the canvas origin with
			// unit scale and no rotation.
			transform.SetParent(canvas.transform);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			transform.localRotation= Quaternion.Euler(Vector3.zero);
			
			return true;
		}
		
		private void FillData()
		{
			FillCloth();
			FillSuitClothes();
		}

		private void FillSuitClothes()
		{
			if(null == m_Eq || null == _selectEquipClothVO)
			{
				return;
			}
			int equippedCnt = 0,
			totalCnt = 1;
			bool isSuitItem = false;
			SuitVO suitVO = null;
			if(_selectEquipClothVO.suitId != 0)
			{
				suitVO = DataBase.GetData<SuitVO>(_selectEquipClothVO.suitId.ToString());
				isSuitItem = true;
			}
			// All three labels are cleared first so a suit with fewer members leaves no stale
			// names.
			for(int i = 0; i < 3; i++)
			{
				if(null != m_Des[i])
				{
					m_Des[i].text = string.Empty;
				}
			}
			if(isSuitItem)
			{
				// The suit's clothId field is a comma-separated id list; for example,
				// "101,102,103" yields three members and totalCnt 3.
				uint[] array = UIHelper.StringToTArray<uint>(suitVO.clothId, ',');
				totalCnt = array.Length;
				for(int i = 0; i < totalCnt; i++)
				{
					bool isWear = TUIPetInfoProxy.CurPetInfo.IsWearCloth(array[i]);
					if(isWear)
					{
						equippedCnt++;
					}
					ClothVO clothVO = DataBase.GetData<ClothVO>(array[i].ToString());
					// Members beyond the third are still counted in equippedCnt and totalCnt but
					// get no label.
					if(i < m_Des.Length && null != m_Des[i])
					{
						// Worn members are wrapped in a rich-text color tag; unworn ones are shown
						// plain.
						m_Des[i].text = string.Format("{0}{1}{2}", isWear? "<color=#ffaf03>" : string.Empty,
						                              ConvertDataMgr.GetTextByID(clothVO.name9), isWear? "</color>" : string.Empty);
					}
				}
			}
			else
			{
				bool isWear = TUIPetInfoProxy.CurPetInfo.IsWearCloth(m_Eq.id);
				m_Des[0].text = string.Format("{0}{1}{2}", isWear? "<color=#ffaf03>" : string.Empty,
				                              ConvertDataMgr.GetTextByID(_selectEquipClothVO.name9), isWear? "</color>" : string.Empty);
			}

			if(isSuitItem)
			{
				// For example, if two of three members are worn, this shows the suit name followed
				// by "(2/3)".
				m_SuitDes.text = string.Format("{0}({1}/{2})", ConvertDataMgr.GetTextByID(suitVO.name), equippedCnt, totalCnt);
			}
			else
			{
				m_SuitDes.text = ConvertDataMgr.GetTextByID("986");
			}
		}

		private void FillCloth()
		{
			if(null == m_Eq || null == _selectEquipClothVO)
			{
				return;
			}
					
			_remain.text = UIHelper.GetClothTime(m_Eq.aging_time, true);
			m_Name.text = ConvertDataMgr.GetTextByID(_selectEquipClothVO.name9);
			TYardClothProxy.LoadRes(m_ClothParent, _selectEquipClothVO.bundle, _selectEquipClothVO.prefab);
			UIHelper.SetItemStars(m_Star, _selectEquipClothVO.star, UIHelper.Enum_StarUseType.Normal);
			// When isEffects is 1, the light effect prefab is loaded under m_Fx. Otherwise its
			// children are destroyed so an effect from an earlier item does not remain.
			if(_selectEquipClothVO.isEffects == 1)
			{
				TYardClothProxy.LoadRes(m_Fx, Enum_Bundle.ui_bundle.ToString(), "UI_Item_ShopCloth_Light_prf", null, false);
			}
			else
			{
				UIHelper.DestroyAllChildren(m_Fx);
			}
			// attributePool is shown as a percentage, so 5 becomes "+5%".
			m_AttrText.text = string.Format("+{0}%", _selectEquipClothVO.attributePool);
			if(_selectEquipClothVO.suitId == 0)
			{
				// A cloth outside any suit shows "+0%".
				m_SuitAdd.text= string.Format("+{0}%", 0);
			}
			else
			{
				SuitVO suitVO = DataBase.GetData<SuitVO>(_selectEquipClothVO.suitId.ToString());
				m_SuitAdd.text = string.Format("+{0}%", suitVO.attributePool);
			}
		}


		private UI_YardClothProxy m_YardClothProxy;
		/// <summary>
		/// Fetched from the facade on first use and then cached. The `as` cast yields null if the
		/// registered proxy is of another type.
		/// </summary>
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
		
	    private void TranslateStaticLabel()
	    {
	        // Sets two fixed labels from text ids at the given child paths.
	        UIHelper.TranslateStaticLable(transform, "757", string.Empty, "UI/Content/Cloth/Desc");
	        UIHelper.TranslateStaticLable(transform, "24", string.Empty, "UI/Content/Suit/SuitDes2");
		}
		
	}
}
