/*
 * Shows one VIP card row whose buttons and remaining time depend on whether the player holds that
 * card type. RefreshBtn runs once both GameAwake and InitData have happened, in either order. It
 * runs again whenever a player-info change lists a VIP card change. Both buttons call DoBuy, which
 * logs the click and then acts per platform.
 */
namespace melbeVo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    public class UI_VipItem : ViewBasic
    {
        private Text _timeLabel;
        private Transform _btnGreen;
        private Transform _btnPurple;
        private VipItemInitData _data;
        private bool _awaked = false;
        private bool _inited = false;
        private UI_VipProxy _VipProxy;

        /// <summary>
        /// Maps a row index to a card type: 0 month, 1 half year, 2 year. Any other index keeps the
        /// month default.
        /// </summary>
        public class VipItemInitData : IData
        {
            public proto.VIP_CARD_TYPE type = proto.VIP_CARD_TYPE.VIP_CARD_TYPE_MONTH;

            public VipItemInitData(int idx)
            {
                switch (idx)
                {
                    case 0:
                        type = proto.VIP_CARD_TYPE.VIP_CARD_TYPE_MONTH;
                        break;
                    case 1:
                        type = proto.VIP_CARD_TYPE.VIP_CARD_TYPE_HALF_YEAR;
                        break;
                    case 2:
                        type = proto.VIP_CARD_TYPE.VIP_CARD_TYPE_YEAR;
                        break;
                }
            }
        }

        protected override void GameAwake()
        {
            this._timeLabel = base.transform.FindChild("time").GetComponent<Text>();
            this._btnGreen = base.transform.FindChild("BtnGreen");
            this._btnPurple = base.transform.FindChild("BtnPurple");
            
            this.facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), this.EventRefreshPlayerInfo);

            this.FillBtn();
            this._awaked = true;
            this.TryWork();
        }

        /// <summary>
        /// data must be a VipItemInitData; anything else leaves _data null, and RefreshBtn then
        /// fails on _data.type.
        /// </summary>
        public override void InitData(IData data)
        {
            this._data = data as VipItemInitData;
            this._inited = true;
            this.TryWork();
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            this.facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), this.EventRefreshPlayerInfo);
        }

        /// <summary>
        /// GameAwake or InitData can come first; the call that sets the second flag triggers the
        /// refresh.
        /// </summary>
        private void TryWork()
        {
            if (!this._awaked || !this._inited) return;
            this.RefreshBtn();
        }

        /// <summary>
        /// For a held card, the green button and time label show and the purple button hides;
        /// otherwise it is the reverse.
        /// </summary>
        private void RefreshBtn()
        {
            if (GameProxy.m_PlayerInfo.IsVip(this._data.type))
            {
                this._btnGreen.gameObject.SetActive(true);
                this._timeLabel.gameObject.SetActive(true);
                this._btnPurple.gameObject.SetActive(false);

                // Remaining time is rounded up. 90000 seconds is 1 day with 3600 left, shown as 2
                // with text 2055; under a day, 5400 seconds is 1 hour with 1800 left, shown as 2
                // with text 2056. Exactly 86400 gives 1 day, and 0 seconds gives 0.
                long _secondTime = GameProxy.m_PlayerInfo.VipTime(this._data.type);
                long _dayTime = 0;
                if (_secondTime >= 86400)
                {
                    _dayTime = _secondTime / (24 * 60 * 60);
                    _secondTime -= 24 * 60 * 60 * _dayTime;
                    if (_secondTime > 0) _dayTime += 1;
                    _timeLabel.text = ConvertDataMgr.GetTextByID("2055", UIHelper.BuildReplaceContent(_dayTime));
                }
                else
                {
                    _dayTime = _secondTime / 3600;
                    _secondTime -= 3600 * _dayTime;
                    if (_secondTime > 0) _dayTime += 1;
                    _timeLabel.text = ConvertDataMgr.GetTextByID("2056", UIHelper.BuildReplaceContent(_dayTime));
                }
            }
            else
            {
                this._btnGreen.gameObject.SetActive(false);
                this._timeLabel.gameObject.SetActive(false);
                this._btnPurple.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Expects one List of Enum_PlayerInfoChange. Each VipCardChange entry triggers a refresh,
        /// and other entries are ignored.
        /// </summary>
        private bool EventRefreshPlayerInfo(object[] args)
        {
            if (null == args || args.Length != 1) return true;
            List<Enum_PlayerInfoChange> _change = (List<Enum_PlayerInfoChange>)args[0];
            if (null == _change || _change.Count <= 0) return true;

            foreach (Enum_PlayerInfoChange _diff in _change)
            {
                switch (_diff)
                {
                    case Enum_PlayerInfoChange.VipCardChange:
                        {
                            RefreshBtn();
                        }
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Fetched by UI_VipCommand.NAME on first use and cached.
        /// </summary>
        protected UI_VipProxy TVipProxy
        {
            get
            {
                if (null == this._VipProxy)
                {
                    this._VipProxy = this.facade.GetProxy(UI_VipCommand.NAME) as UI_VipProxy;
                }
                return this._VipProxy;
            }
        }

        /// <summary>
        /// Both buttons take their label from a text ID and run DoBuy on click, so green and purple
        /// act on the same card type.
        /// </summary>
        private void FillBtn()
        {
            PrefabInPrefab.GetChild(this._btnGreen, (x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    text = ConvertDataMgr.GetTextByID("2053"),
                    clickEvent = (GameObject go) =>
                    {
                        DoBuy();
                    }
                });
            });
            PrefabInPrefab.GetChild(this._btnPurple, (x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    text = ConvertDataMgr.GetTextByID("2054"),
                    clickEvent = (GameObject go) =>
                    {
                        DoBuy();
                    }
                });
            });
        }

        private void DoBuy()
        {
            // Before anything else, sends a client log with id 2 and the card type's GetHashCode
            // value times ten.
            new C2S_CLIENT_LOG_REQ().execute(new C2S_CLIENT_LOG_REQ.ClientLogReqData()
            {
                id = 2u,
                args = new List<long>(){
            _data.type.GetHashCode() * 10, 
            }
            });

            // The two listed platforms only show a message box; every other platform takes the
            // default branch.
            switch (GameConfig.s_cur_platform)
            {
                case PLAT_FORM.baidu:
                case PLAT_FORM.p4399:
                    MessageBox.SendSimpleMsg("测试期间，本充值功能暂不开放……");
                    break;
                default:
                    {
                        string _cmd = "renewvipcard ";
                        switch (this._data.type)
                        {
                            case proto.VIP_CARD_TYPE.VIP_CARD_TYPE_MONTH:
                                _cmd += "1";
                                break;
                            case proto.VIP_CARD_TYPE.VIP_CARD_TYPE_HALF_YEAR:
                                _cmd += "2";
                                break;
                            case proto.VIP_CARD_TYPE.VIP_CARD_TYPE_YEAR:
                                _cmd += "3";
                                break;
                        }
                        new C2S_GM_COMMAND_REQ().execute(new C2S_GM_COMMAND_REQ.GmCommandReqData()
                        {
                            cmd = _cmd,
                        });
                    }
                    break;
            }
        }
    }
}
