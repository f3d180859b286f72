/*
 * Displays details for one shop item (cookie, feed, cloth or furniture), with buy-one and buy-more
 * buttons. GameAwake caches the child transforms and texts. InitData runs on every show and fills
 * the name, description, price buttons, a UI_PropItem preview, and either the suit section for
 * cloth or the description section for other kinds. handleClick routes clicks from the close
 * button, the buy buttons and the panel itself. Buying sends the purchase after the closing
 * animation, buy-more opens a combine screen, and Close hides the panel and removes its command.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using melbeVo;
using proto;

public class UI_PropDetial1Panel : UI_CommonAni {
	Transform m_contentTrans;
	Text m_nameTex;

	GameObject m_closeBtn;
	GameObject m_buyOneBtn;
	GameObject m_buyMoreBtn;

	Transform m_parentTrans;

	Transform m_clothDetialTrans;
	Text m_clothSuitTex;
	Text m_clothRateTex;
	Text m_clothHeadTex;
	Text m_clothFaceTex;
	Text m_clothBodyTex;

	Transform m_propDetialTrans;
	Text m_propDesc1Tex;
	Text m_propDesc2Tex;

	Text m_descTex;

	PropItemDataUI m_propData;
	/// <summary>
	/// Set in InitData from the item kind (Cloth, Clean for feed, Cookie, Furniture) and sent with
	/// the ShopClickBuyBtn event.
	/// </summary>
	Enum_BuyType _buy_type = Enum_BuyType.Null;
	/// <summary>
	/// saleCost split on '^': element 0 serves both as the price icon ID and as BuyData.buy_type,
	/// and element 1 is the single-unit price.
	/// </summary>
	int[] price_data;
	/// <summary>
	/// Blocks repeated buy-one clicks until the 0.5 s timer set in handleClick clears it.
	/// </summary>
	bool isCanClick = true;

	protected override void GameAwake() {
		base.GameAwake ();
		m_contentTrans = m_uiTrans.FindChild ("bg/Content");
		m_nameTex = m_contentTrans.FindChild ("Name").GetComponent<Text> ();

		m_closeBtn = m_contentTrans.FindChild ("CloseBtn/CloseBtn").gameObject;

		m_parentTrans = m_contentTrans.FindChild ("Parent");


		m_clothDetialTrans = m_contentTrans.FindChild ("Suit");
		m_clothSuitTex = m_clothDetialTrans.FindChild ("SuitDes").GetComponent<Text> ();
		m_clothRateTex = m_clothDetialTrans.FindChild ("SuitDes2").GetComponent<Text> ();
		m_clothHeadTex = m_clothDetialTrans.FindChild ("Head").GetComponent<Text> ();
		m_clothFaceTex = m_clothDetialTrans.FindChild ("Face").GetComponent<Text> ();
		m_clothBodyTex = m_clothDetialTrans.FindChild ("Body").GetComponent<Text> ();


		m_propDetialTrans = m_contentTrans.FindChild ("propDetial");
		m_propDesc1Tex = m_propDetialTrans.FindChild ("desc1").GetComponent<Text> ();
		m_propDesc2Tex = m_propDetialTrans.FindChild ("desc2").GetComponent<Text> ();

		m_descTex = m_contentTrans.FindChild ("desc").GetComponent<Text> ();

		// handleClick identifies the sender by comparing it with the cached button objects.
		UIHelper.OnClick (handleClick, m_closeBtn, m_maskBtn);
	}
		
	protected override void GameStart() {}

	/// <summary>
	/// The item kind picks the source: cookie uses fixed text 270; feed names the related resource
	/// and appends value1 as a green percentage; cloth appends attributePool the same way.
	/// Furniture and any other kind give an empty string. Example: a feed with value1 10 yields the
	/// resource name followed by "+10%".
	/// </summary>
	string InitDesc(){
		string _str = string.Empty;
		if (m_propData.propType == Enum_propType.cookie) {
			_str = string.Format ("<color=#5cc786>{0}</color>", ConvertDataMgr.GetTextByID ("270"));
		} else if (m_propData.propType == Enum_propType.Feed) {
			FeedVO _feedVO = DataBase.GetData<FeedVO> (m_propData.resVO.id);
			ResVO _relationResVO = DataBase.GetData<ResVO> (_feedVO.relationId.ToString ());
			_str = string.Format ("{0}<color=#5cc786>+{1}%</color>", ConvertDataMgr.GetTextByID (_relationResVO.name.ToString ()), _feedVO.value1);
		} else if (m_propData.propType == Enum_propType.Cloth) {
			ClothVO _clothVO = DataBase.GetData<ClothVO> (m_propData.resVO.id);
			_str = string.Format ("{0}<color=#5cc786>+{1}%</color>", ConvertDataMgr.GetTextByID ("757"), _clothVO.attributePool);
		}

		return _str;
	}

	/// <summary>
	/// The open sound plays and the panel is activated even when data is not a PropItemDataUI; in
	/// that case the previous contents stay on screen.
	/// </summary>
	public override void InitData (IData data) {
		GameConfig.PlayAudioEffect_UI (Enum_SoundEffect_UI.jiemian);
		UIHelper.SetActive (true, gameObject);


		m_propData = data as PropItemDataUI;

		if (m_propData != null) {
			m_nameTex.text = ConvertDataMgr.GetTextByID (m_propData.resVO.name.ToString ());

			m_descTex.text = InitDesc ();

			// Example: saleCost "2^30" gives {2, 30}. Both buttons show icon 2, buy-one shows 30,
			// and buy-more shows 150, which is five times the unit price.
			price_data = UIHelper.StringToTArray<int> (UIHelper.GetTrimString (m_propData.shopVO.saleCost), '^');

			// These callbacks store the button objects that handleClick compares against, and
			// clickEvent routes both buttons to handleClick.
			PrefabInPrefab.GetChild (m_contentTrans.FindChild ("btnGrid/BuyOne"), obj => {
				m_buyOneBtn = obj;
				UIHelper.FillCommonBtn (obj, new UIHelper.FillCommonBtnData (){
					num = price_data [1].ToString (),
					text = ConvertDataMgr.GetTextByID ("1224", "1"),
					iconID = price_data [0].ToString (),
					clickEvent = handleClick
				});
			});

			PrefabInPrefab.GetChild (m_contentTrans.FindChild ("btnGrid/BuyMore"), obj => {
				m_buyMoreBtn = obj;
				UIHelper.FillCommonBtn (obj, new UIHelper.FillCommonBtnData (){
					num = (price_data [1] * 5).ToString (),
					text = ConvertDataMgr.GetTextByID ("2134"),
					iconID = price_data [0].ToString (),
					clickEvent = handleClick
				});
			});

			// The preview is rebuilt on each fill: the Parent children are removed before a fresh
			// UI_PropItem is created and given the same data.
			CommonDataMgr.GetBundlePrefab (Enum_Bundle.ui_bundle.ToString (), "UI_PropItem", obj => {
				UIHelper.DestroyAllChildren (m_parentTrans);
				UI_PropItem _pri = UGUItools.createCompByPrefab<UI_PropItem> (obj, m_parentTrans.gameObject, true);

				_pri.InitData (m_propData);
			});

			if (m_propData.propType == Enum_propType.Cloth) {
				_buy_type = Enum_BuyType.Cloth;
				UIHelper.SetActive (true, m_clothDetialTrans.gameObject);
				UIHelper.SetActive (false, m_propDetialTrans.gameObject);

				ClothVO _clothVO = DataBase.GetData<ClothVO> (m_propData.resVO.id);

				// suitId 0 means the cloth belongs to no suit. The suit name shows fixed text 986,
				// the bonus reads +0%, and only the head label carries the item's own name, in the
				// highlight color.
				if (_clothVO.suitId == 0) {
					m_clothSuitTex.text = ConvertDataMgr.GetTextByID ("986");
					m_clothRateTex.text = ConvertDataMgr.GetTextByID ("341", "<color=#5cc786>+0%</color>");

					m_clothHeadTex.text = ConvertDataMgr.GetTextByID (m_propData.resVO.name.ToString ());
					m_clothHeadTex.color = new Color32 ((byte)255, (byte)175, (byte)3, (byte)255);
					m_clothBodyTex.text = string.Empty;
					m_clothFaceTex.text = string.Empty;
				} else {
					SuitVO _suitVO = DataBase.GetData<SuitVO> (_clothVO.suitId.ToString ());
					// clothId lists the suit's pieces separated by commas. Pieces one to three
					// fill the head, face and body labels in order. The piece whose ID equals this
					// item's resVO.id gets the highlight color (255,175,3), and the others keep
					// (202,189,175). Example: clothId "11,12,13" with resVO.id "12" highlights the
					// face label.
					int[] _suitClothesID = UIHelper.StringToTArray<int> (_suitVO.clothId, ',');

					m_clothHeadTex.color = new Color32 ((byte)202, (byte)189, (byte)175, (byte)255);
					m_clothFaceTex.color = new Color32 ((byte)202, (byte)189, (byte)175, (byte)255);
					m_clothBodyTex.color = new Color32 ((byte)202, (byte)189, (byte)175, (byte)255);
					// A one-piece suit shows the viewed item's own name instead of looking up the
					// listed ID.
					if (_suitClothesID.Length == 1) {
						m_clothHeadTex.text = ConvertDataMgr.GetTextByID (m_propData.resVO.name.ToString ());
						m_clothHeadTex.color = new Color32 ((byte)255, (byte)175, (byte)3, (byte)255);
						m_clothFaceTex.text = string.Empty;
						m_clothBodyTex.text = string.Empty;
					} else if (_suitClothesID.Length == 2) {
						m_clothHeadTex.text = ConvertDataMgr.GetTextByID (DataBase.GetData<ResVO> (_suitClothesID [0].ToString ()).name.ToString ());
						m_clothFaceTex.text = ConvertDataMgr.GetTextByID (DataBase.GetData<ResVO> (_suitClothesID [1].ToString ()).name.ToString ());
						m_clothBodyTex.text = string.Empty;
						if (_suitClothesID [0] == Convert.ToInt32 (m_propData.resVO.id)) {
							m_clothHeadTex.color = new Color32 ((byte)255, (byte)175, (byte)3, (byte)255);
						} else if (_suitClothesID [1] == Convert.ToInt32 (m_propData.resVO.id)) {
							m_clothFaceTex.color = new Color32 ((byte)255, (byte)175, (byte)3, (byte)255);
						}
					} else if (_suitClothesID.Length == 3) {
						m_clothHeadTex.text = ConvertDataMgr.GetTextByID (DataBase.GetData<ResVO> (_suitClothesID [0].ToString ()).name.ToString ());
						m_clothFaceTex.text = ConvertDataMgr.GetTextByID (DataBase.GetData<ResVO> (_suitClothesID [1].ToString ()).name.ToString ());
						m_clothBodyTex.text = ConvertDataMgr.GetTextByID (DataBase.GetData<ResVO> (_suitClothesID [2].ToString ()).name.ToString ());

						if (_suitClothesID [0] == Convert.ToInt32 (m_propData.resVO.id)) {
							m_clothHeadTex.color = new Color32 ((byte)255, (byte)175, (byte)3, (byte)255);
						} else if (_suitClothesID [1] == Convert.ToInt32 (m_propData.resVO.id)) {
							m_clothFaceTex.color = new Color32 ((byte)255, (byte)175, (byte)3, (byte)255);
						} else if (_suitClothesID [2] == Convert.ToInt32 (m_propData.resVO.id)) {
							m_clothBodyTex.color = new Color32 ((byte)255, (byte)175, (byte)3, (byte)255);
						}
					}

					// The suit name and the suit-wide attributePool bonus replace the per-item
					// values used for suitless cloth.
					m_clothSuitTex.text = ConvertDataMgr.GetTextByID (_suitVO.name.ToString ());
					m_clothRateTex.text = ConvertDataMgr.GetTextByID ("341", string.Format ("<color=#5cc786>+{0}%</color>", _suitVO.attributePool));
				}
			} else {
				UIHelper.SetActive (true, m_propDetialTrans.gameObject);
				UIHelper.SetActive (false, m_clothDetialTrans.gameObject);

				if (m_propData.propType == Enum_propType.Feed) {
					_buy_type = Enum_BuyType.Clean;
					FeedVO _feedVO = DataBase.GetData<FeedVO> (m_propData.resVO.id);
					ResVO _relationResVO = DataBase.GetData<ResVO> (_feedVO.relationId.ToString ());

					// Joins the related resource name and petExp with a comma; text 87 then
					// formats that string into the second description line.
					string _str = string.Format ("{0},{1}", ConvertDataMgr.GetTextByID (_relationResVO.name.ToString ()), _feedVO.petExp);

					m_propDesc1Tex.text = ConvertDataMgr.GetTextByID (m_propData.resVO.name1.ToString ());
					m_propDesc2Tex.text = ConvertDataMgr.GetTextByID ("87", _str);
				} else if (m_propData.propType == Enum_propType.cookie) {
					_buy_type = Enum_BuyType.Cookie;
					m_propDesc1Tex.text = ConvertDataMgr.GetTextByID ("35");
					m_propDesc2Tex.text = ConvertDataMgr.GetTextByID ("38");
				} else if (m_propData.propType == Enum_propType.Furniture) {
					FurnitureVO _furnitureVO = DataBase.GetData<FurnitureVO> (m_propData.resVO.id);
					FurnitureAtlasVO _atlasVO = DataBase.GetData<FurnitureAtlasVO> (_furnitureVO.type.ToString ());
					// The size string is split on '|' and each part is truncated to an int.
					// Example: "2|1|3" shows as 2x1x3.
					Vector3 _sizeVector = UIHelper.String2Vector3 (_furnitureVO.size, '|');

					_buy_type = Enum_BuyType.Furniture;
					m_propDesc1Tex.text = string.Format ("{0}{1}", ConvertDataMgr.GetTextByID ("2177"), ConvertDataMgr.GetTextByID (_atlasVO.name));
					m_propDesc2Tex.text = string.Format ("{0}{1}x{2}x{3}", ConvertDataMgr.GetTextByID ("2178"), (int)_sizeVector.x, (int)_sizeVector.y, (int)_sizeVector.z);
				}
			}

			// Buy-more is hidden only for show type None. Raise and every other type show it. This
			// relies on m_buyMoreBtn having been set by its GetChild callback.
			if (m_propData.showFromType == Enum_ShowFromType.None) {
				UIHelper.SetActive (false, m_buyMoreBtn.transform.parent.gameObject);
			} else if (m_propData.showFromType == Enum_ShowFromType.Raise) {
				UIHelper.SetActive (true, m_buyMoreBtn.transform.parent.gameObject);
			} else {
				UIHelper.SetActive (true, m_buyMoreBtn.transform.parent.gameObject);
			}

			// Registering the panel's own GameObject lets a click on it reach handleClick's final
			// branch, which closes the panel.
			UIHelper.OnClick (handleClick, m_closeBtn.gameObject, m_buyOneBtn.gameObject, gameObject);
		}
	}

	void handleClick (GameObject go) {
		if (go == m_closeBtn) {
			Close ();
		} else if (go == m_buyOneBtn) {
			if (isCanClick) {
				isCanClick = false;
				DebugTool.LogGreen ("点击购买");

				// The purchase is sent in the callback of the 0.2 s closing animation. BuyData
				// carries the shop ID, price_data[0] as buy_type, and price_data[1] for one unit.
				// ShopClickBuyBtn repeats these values and adds _buy_type and false.
				closeUI (() => {
					BuyData _buydata = new BuyData {
						goods_id = Convert.ToInt32 (m_propData.shopVO.id),
						buy_type = price_data [0],
						price = price_data [1],
						price_index = 0,
						count = 1
					};

					CommonDataMgr.Buy (_buydata);

					facade.DispatchEvent (new GameEvent (Event_Enum.ShopClickBuyBtn.ToString (), new object[] {
						Convert.ToInt32 (m_propData.shopVO.id),
						price_data [0],
						price_data [1],
						_buy_type,
						false
					}));

					// This path only hides the panel and leaves the command registered, so the
					// next execute refills this same panel through InitData.
					UIHelper.SetActive (false, gameObject);
				}, 0.2f);

				// Clicks arriving before this timer fires skip the purchase branch entirely.
				TimerMgr.Register ("isCanClick", 0.5f, () => {
					isCanClick = true;
				});
			}
		} else if (go == m_buyMoreBtn) {
			// From a room, buy-more first checks toLimit and then haveAtlas, showing a message for
			// either. Otherwise furniture opens link 32 and cloth opens link 33, each with the
			// item preselected.
			if (m_propData.showFromType == Enum_ShowFromType.Room) {
				if (m_propData.toLimit) {
					MessageBox.SendSimpleMsg ("数量已达上限");
				} else if (!m_propData.haveAtlas) {
					MessageBox.SendSimpleMsg ("图纸数量不足");
				} else {
					if (m_propData.propType == Enum_propType.Furniture) {
						FurnitureVO _furnitureVO = DataBase.GetData<FurnitureVO> (m_propData.resVO.id);

						CommonDataMgr.EnterModelByType (new EnterModelData () { 
							linkID = 32,
							withData = new UI_Combine.CombineInitData (){type = UI_CombineProxy.CombineType.Furniture, resID = (uint)Convert.ToInt32(m_propData.resVO.id), isAutoSelect = true}
						});
					} else if (m_propData.propType == Enum_propType.Cloth) {
						ClothVO _clothVO = DataBase.GetData<ClothVO> (m_propData.resVO.id);

						CommonDataMgr.EnterModelByType (new EnterModelData () { 
							linkID = 33,
							withData = new UI_Combine.CombineInitData (){type = UI_CombineProxy.CombineType.Cloth, resID = (uint)Convert.ToInt32(m_propData.resVO.id), isAutoSelect = true}
						});
					}
					// closeUI gets no callback here, so the command stays registered after this
					// branch.
					closeUI (null, 0.2f);
				}
			} else if (m_propData.showFromType == Enum_ShowFromType.Raise) {
				FeedVO _feedVO = DataBase.GetData<FeedVO> (m_propData.resVO.id);

				// From Raise, link 29 opens with the item's own combineType and no preselection,
				// and then the panel closes fully.
				CommonDataMgr.EnterModelByType (new EnterModelData () { 
					linkID = 29,
					withData = new UI_Combine.CombineInitData (){type = m_propData.combineType, resID = (uint)Convert.ToInt32(m_propData.resVO.id), isAutoSelect = false}
				});
				Close ();
			}
		}
		else if (go == gameObject) {
			Close ();
		}
	}

	/// <summary>
	/// After the 0.2 s closing animation, hides the panel and removes the command registered under
	/// UI_PropDetial1Command.NAME.
	/// </summary>
	void Close () {
		closeUI (() => {
			UIHelper.SetActive (false, gameObject);
			Facade.instance.RemoveCmd (UI_PropDetial1Command.NAME);
		}, 0.2f);
	}
}
