/*
 * Shows one clothing slot of the current pet, bound to an EQUIP_POS. The slot refreshes only after
 * three calls have each set their flag: Awake, InitData and DoWork. A refresh reads the slot's
 * level and fetches the ReformVO rows for that level and the next one. It then fills the texts and
 * shows either the upgrade button or the max-level button. An upgrade click checks max level, the
 * player's level, piece count and gold in that order before sending the request. Reply events
 * redraw the slot.
 */
using System;
using proto;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;
using Object = UnityEngine.Object;

namespace melbeVo
{
    public class UI_UpgradeClothItem : ViewBasic
    {
        private Text _name;
        private Text _curLev;
        private Text _nextLev;
        private Transform _star;
        private Text _starNum;
        private Transform _btn;
        private Transform _fullBtn;

        private UpgradeClothItemData _data;
        private ReformVO _curVO;
        /// <summary>
        /// Carries only the slot position the item is bound to.
        /// </summary>
        public class UpgradeClothItemData : IData
        {
            public EQUIP_POS pos;
        }

        private bool _awaked;
        private bool _inited;
        private bool _doWork;
        /// <summary>
        /// True when no ReformVO row exists for the next level; the upgrade click then shows a
        /// message instead of sending anything.
        /// </summary>
        private bool _fullLev;

        protected override void GameAwake()
        {
            _name = transform.FindChild("Name").GetComponent<Text>();
            _curLev = transform.FindChild("CurLev").GetComponent<Text>();
            _nextLev = transform.FindChild("NextLev").GetComponent<Text>();
            _star = transform.FindChild("Star");
            _starNum = _star.FindChild("Num").GetComponent<Text>();
            _btn = transform.FindChild("Btn");
            _btn.GetChild(x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                    {
                        text = ConvertDataMgr.GetTextByID("744", string.Empty),
                        iconID = "1",
                        clickEvent = OnClickUpgrade,
                        type = UIHelper.BtnAnimType.Y
                    });
            }
                );
            // Both buttons start hidden; RefreshData shows exactly one of them once data is known.
            _btn.gameObject.SetActive(false); //默认不显示
            _fullBtn = transform.FindChild("FullBtn");
            _fullBtn.GetChild(x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { text = ConvertDataMgr.GetTextByID("974", string.Empty), iconID = "1", num = "0" });
            });
            _fullBtn.gameObject.SetActive(false);
            // Subscribed in Awake and removed in GameOnDestroy, so the item receives replies only
            // while it exists.
            facade.AddEvent(Event_Enum.UpgradeCloth_UpgradeClothRsp.ToString(), EventUpgradeClothRsp);
            facade.AddEvent(Event_Enum.UpgradeCloth_RefreshEquipPiece.ToString(), EventRefreshEquipPiece);
            _awaked = true;
            TryWork();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);

            // _data is null if a different IData type is passed, and TryWork then fails on
            // _data.pos.
            _data = data as UpgradeClothItemData;

            _inited = true;
            TryWork();
        }

        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {

            facade.RemoveEvent(Event_Enum.UpgradeCloth_UpgradeClothRsp.ToString(), EventUpgradeClothRsp);
            facade.RemoveEvent(Event_Enum.UpgradeCloth_RefreshEquipPiece.ToString(), EventRefreshEquipPiece);
        }


        public void DoWork()
        {
            _doWork = true;
            TryWork();
        }

        private void TryWork()
        {
            // Awake, InitData and DoWork can come in any order; only the last of the three
            // proceeds to the refresh.
            if (!_inited || !_awaked || !_doWork)
                return;

            RefreshData(_data.pos);

        }

        private void OnClickUpgrade(GameObject go)
        {
            if (_fullLev)
            {

                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("997", string.Empty));
                return;
            }
            // _curVO stays null until RefreshData has run once, so clicks before that do nothing.
            if (_curVO == null)
            {
                //还没初始化好;

                return;
            }

            //目前不满级


            var equipPieceNum = TUpgradeClothProxy.equipPiece;
            //判断等级是否满足条件
            var lev = UIHelper.StringToTArray<int>(_curVO.id, ',')[0];
            // The upgrade is refused when that level is at or above the player's level; a player
            // at level 20 cannot raise a row whose id starts with 20.
            if (lev >= GameProxy.m_PlayerInfo.playervo.lev)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1337", string.Empty));
                return;
            }
            //判断套装碎片是否足够
            if (equipPieceNum < _curVO.upPuy1)
            {
                //提示信息,套装碎片不足，去副本中获得套装碎片
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("998", string.Empty));
                return;
            }


            //判断金币是否足够
            if (GameProxy.m_PlayerInfo.playervo.gold < _curVO.upPuy2)
            {
                MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("576", string.Empty), BuyGold);
                return;
            }
        

            // The request is sent only after every check passes, for the pet currently selected in
            // the pet info proxy.
            new C2S_UPGRADE_EQUIP_SLOT_REQ().execute(new C2S_UPGRADE_EQUIP_SLOT_REQ.UpgradeEquipSlotReqData
            {
                pet_id = TUIPetInfoProxy.CurPetInfo.ID,	//宠物的id
                pos = _data.pos
            });
        }

        private void BuyGold()
        {
            UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Gold);
        }

        private bool EventRefreshEquipPiece(object[] args)
        {
            //刷新套装碎片数量
            if (_curVO != null)
                _starNum.text = string.Format("{0}/{1}", TUpgradeClothProxy.equipPiece, _curVO.upPuy1);
            return true;
        }

        bool EventUpgradeClothRsp(object[] args)
        {
            //升级
            RefreshData(_data.pos);
            return true;

        }

        void RefreshData(EQUIP_POS pos)
        {
            if (!_inited || !_awaked || !_doWork)
                return;


            // The level comes from the current pet's equipment in this slot, so switching pets
            // changes what the next refresh shows.
            var equipData = TUIPetInfoProxy.CurPetInfo.GetEquipPos(_data.pos);
            var lev = equipData.lev;

            //当前等级的对象
            _curVO = DataBase.GetData<ReformVO>(lev.ToString());
            //下一等级的对象

            ReformVO nextVO = null;
            // A missing next row means the slot is at max level and nextVO stays null.
            if (DataBase.HasData<ReformVO>((lev + 1).ToString()))
            {
                nextVO = DataBase.GetData<ReformVO>((lev + 1).ToString());
            }

            if (_data.pos == pos)
            {
                switch (_data.pos)
                {
                    case  EQUIP_POS.EQUIP_POS_RING1:
                        // Each slot inserts its own label text and the level into text 999.
                        _name.text = ConvertDataMgr.GetTextByID("999", UIHelper.BuildReplaceContent(ConvertDataMgr.GetTextByID("7", string.Empty), lev));
                        break;
                    case EQUIP_POS.EQUIP_POS_RING3:
                        _name.text = ConvertDataMgr.GetTextByID("999", UIHelper.BuildReplaceContent(ConvertDataMgr.GetTextByID("9", string.Empty), lev));
                        break;
                    case EQUIP_POS.EQUIP_POS_RING2:
                        _name.text = ConvertDataMgr.GetTextByID("999", UIHelper.BuildReplaceContent(ConvertDataMgr.GetTextByID("8", string.Empty), lev));
                        break;
                }



                //当前级别属性加成
                _curLev.text = ConvertDataMgr.GetTextByID("1000", _curVO.reformPlus.ToString());
                // Recomputed on every refresh, so an upgrade that reaches the last row switches
                // the click to the max-level message.
                _fullLev = nextVO == null ? true : false;
                //没有下一等级的话
                if (nextVO == null)
                {

                    //下一级别属性加成
                    _nextLev.text = ConvertDataMgr.GetTextByID("1015", ConvertDataMgr.GetTextByID("974", string.Empty));
                    _fullBtn.gameObject.SetActive(true);
                    _btn.gameObject.SetActive(false);
                }
                else
                {
                    _nextLev.text = ConvertDataMgr.GetTextByID("1016", nextVO.reformPlus.ToString());
                    _fullBtn.gameObject.SetActive(false);
                    //需求量
                    _btn.gameObject.SetActive(true);
                    // The upgrade button's number shows the gold cost of the current row.
                    _btn.GetChild(x => UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                    {
                        num = _curVO.upPuy2.ToString()
                    }));


                }
            }
            // This runs for every refresh, showing owned pieces over the pieces needed, for
            // example "4/10".
            _starNum.text = string.Format("{0}/{1}", TUpgradeClothProxy.equipPiece, _curVO.upPuy1);
        }


        private UI_PetInfoProxy uiPetInfoProxy;

        UI_PetInfoProxy TUIPetInfoProxy
        {
            // The proxy is looked up once and cached for the item's lifetime.
            get { return uiPetInfoProxy ?? (uiPetInfoProxy = (UI_PetInfoProxy)(facade.GetProxy(UI_PetInfoCommand.NAME))); }
        }


        private UI_UpgradeClothProxy uiUpgradeClothProxy;

        UI_UpgradeClothProxy TUpgradeClothProxy
        {
            // The piece count is read from this proxy at the moment of each check or redraw.
            get { return uiUpgradeClothProxy ?? (uiUpgradeClothProxy = (UI_UpgradeClothProxy)(facade.GetProxy(UI_UpgradeClothCommand.NAME))); }
        }
    }
}
