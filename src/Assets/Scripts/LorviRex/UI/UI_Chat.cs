/*
 * Drives the chat panel: GameStart finds its child objects, wires the input, send, voice, lock and
 * tab controls, and registers facade event handlers that GameOnDestroy removes again. Incoming
 * messages reach ReadOutMsg, either as a list or one at a time through chatQA_dance, and are
 * passed to ChattingLogic by type. World and group messages are shown only when they match
 * currentChatType, which the tabs and ToTeamChat set. Outgoing text goes through
 * UI_ChatProxy.toSend_Chat after passing the scroll lock, a five-second cooldown and an empty-text
 * check. The channel list is rebuilt from the proxy's room lists, reusing items per room id.
 */
using System;
using System.Collections.Generic;
using proto;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

/// <summary>
/// Chat panel view; GameAwake, GameStart, GameUpdate and GameOnDestroy are overrides of ViewBasic
/// hooks, and GameAwake's text tables must be filled before the channel list is first built.
/// </summary>
public class UI_Chat : ViewBasic {
    /// <summary>
    /// Room list items keyed by room id: an item is created the first time its id appears and only
    /// updated afterwards. Its emptiness also tells enterChannelList whether the list contents
    /// still need clearing.
    /// </summary>
    public Dictionary<uint, UI_ChannelItem> dicRoom = new Dictionary<uint, UI_ChannelItem>();
    /// <summary>
    /// Two fixed slots for the record list, filled lazily and reused; index i of roomIDList_Record
    /// maps straight to slot i.
    /// </summary>
    private UI_ChannelItem[] room_Records = new UI_ChannelItem[2];
    private ChattingLogic _chat;
    private GameObject _lockSwitch;
    private GameObject _voiceBtn;
    Transform _select;
    /// <summary>
    /// Copied into top_bottom.y in GameStart before UGUI_Layout.KeepFit runs, so changing it after
    /// start has no effect on layout.
    /// </summary>
    public float bottom = -640;
    /// <summary>
    /// Public layout inputs passed unchanged to UGUI_Layout.KeepFit in GameStart.
    /// </summary>
    public Vector2 posxy;
    public Vector2 top_bottom;
    public Vector2 left_right;
    public Vector3 pos3;
    /// <summary>
    /// Four load colors, in the same order as stateName, so a room's label and color always come
    /// from the same index.
    /// </summary>
    private Color[] colors = { new Color(0.35f, 0.78f, 0.3f, 1), new Color(0.95f, 0.77f, 0.15f, 1), new Color(1, 0, 0, 1), new Color(0.62f, 0.12f, 0.14f, 1) };
    /// <summary>
    /// Picks a color from room.size with strict thresholds: 95 gives colors[3], 61 to 90 gives
    /// colors[2], 21 to 60 gives colors[1], and 20 or less (including 0) gives colors[0]. For
    /// example 60 stays at colors[1] while 61 moves to colors[2].
    /// </summary>
    private Color getStateColor(RoomData room) {
        int playerNum = room.size;
        Color c = colors[0];
        if (playerNum > 90) {
            c = colors[3];
        }
        else if (playerNum > 60) {
            c = colors[2];
        } else if (playerNum > 20) {
            c = colors[1];
        } else {
            c = colors[0];
        }
        return c;
    }
    /// <summary>
    /// Indexed by the room type of the proxy's current data; GameAwake fills indexes 0 to 2 from
    /// the text table.
    /// </summary>
    private string[] ParkName = new string[4];
    private string[] stateName = new string[4];
    /// <summary>
    /// Same thresholds as getStateColor, so for example size 25 yields stateName[1] together with
    /// colors[1].
    /// </summary>
    private string getStateName(RoomData room) {
        int playerNum = room.size;
        string s = stateName[0];
        if (playerNum > 90) {
            s = stateName[3];
        } else if (playerNum > 60) {
            s = stateName[2];
        } else if (playerNum > 20) {
            s = stateName[1];
        } else {
            s = stateName[0];
        }
        return s;
    }
    /// <summary>
    /// Requires UI_ChatProxy.proxy.data to be a UI_ChatRoomData, since the as-cast gives null
    /// otherwise and reading type then throws. Type 1 with room id 7 gives ParkName[1] followed by
    /// "7".
    /// </summary>
    private string getRoomName(RoomData room) {
        return ParkName[(uint)(UI_ChatProxy.proxy.data as UI_ChatProxy.UI_ChatRoomData).type] + room.id;
    }
    /// <summary>
    /// Handler for Btn_Channel_Click. While WalkPetProxy.WalkPetRuning is set it returns at once
    /// without showing the list; otherwise it shows the list, then fills the record section and the
    /// room section from the proxy.
    /// </summary>
    private bool enterChannelList(object[] args) {
        if (WalkPetProxy.WalkPetRuning) {
            return true;
        }
        _chat.showChannelList();
        // dicRoom is empty only before the first build, so existing children of the record content
        // are cleared just once; on later calls the items held in room_Records are kept and
        // refreshed.
        if (dicRoom.Count == 0) {
            UGUItools.CleanChildren(list_record);
        }
        for (int i = 0; i < UI_ChatProxy.proxy.roomIDList_Record.Count; i++) {
            RoomData r = UI_ChatProxy.proxy.roomIDList_Record[i];
            // Depends on UI_ChannelItemPrf, which GameStart loads asynchronously; the slot is
            // created once and then only its text, id and color change.
            if (room_Records[i] == null) {
                GameObject go = UGUItools.CreateCompByPrefab(UI_ChannelItemPrf, list_record.gameObject, false, false);
                room_Records[i] = go.GetComponent<UI_ChannelItem>();
            }
            UI_ChannelItem cItem = room_Records[i];
            cItem.stateTxt.text = getStateName(r);
            cItem.nameTxt.text = getRoomName(r);
            cItem.roomID = r.id;
            cItem.stateTxt.color = getStateColor(r);
        }
        if (dicRoom.Count == 0) {
            UGUItools.CleanChildren(list_room);
        }
        // New room ids get a new item added to dicRoom, and known ids have their text and color
        // refreshed in place. Rooms no longer in roomList keep their items as they were.
        for (int i = 0; i < UI_ChatProxy.proxy.roomList.Count; i++) {
            RoomData r = UI_ChatProxy.proxy.roomList[i];
            DebugTool.LogWhite("roomid: " + r.id);
            if (!dicRoom.ContainsKey(r.id)) {
                GameObject go = UGUItools.CreateCompByPrefab(UI_ChannelItemPrf, list_room.gameObject, false, false);
                UI_ChannelItem cItem = go.GetComponent<UI_ChannelItem>();
                cItem.stateTxt.text = getStateName(r);
                cItem.nameTxt.text = getRoomName(r);
                cItem.roomID = r.id;
                cItem.stateTxt.color = getStateColor(r);
                dicRoom.Add(r.id, cItem);
            }
            else {
                UI_ChannelItem cItem = dicRoom[r.id];
                cItem.stateTxt.text = getStateName(r);
                cItem.nameTxt.text = getRoomName(r);
                cItem.roomID = r.id;
                cItem.stateTxt.color = getStateColor(r);
            }
        }
        return true;
    }
    /// <summary>
    /// args[0] must be a boxed uint, because the unboxing cast needs the exact type; the id is
    /// handed to UI_ChatMediator.
    /// </summary>
    bool enterRoomItem(object[] args) {
        uint roomNo = (uint)args[0];
        
        DebugTool.LogRed("进入房间: " + roomNo);
        UI_ChatMediator.mdr.enterChannelItem(roomNo);
        return true;
    }
    #region 世界聊天室
    /// <summary>
    /// Called for every value change, so only the tab turning on acts. tabMid shows the rank
    /// without touching currentChatType, so incoming messages stay filtered by the previously
    /// chosen type.
    /// </summary>
    private void OnToggleClick(Toggle tab, bool value) {
        DebugTool.LogYellow(string.Format("------ tab : {0}, isOn: {1}", tab, value));
        if (tab.name.Equals("tabLeft") && value) {
            currentChatType = CHAT_TYPE.CT_WORLD;
            facade.DispatchEvent(new GameEvent(Event_Enum.Question_ShowRank.ToString(), new object[] { false }));
        } else if (tab.name.Equals("tabMid") && value) {
            facade.DispatchEvent(new GameEvent(Event_Enum.Question_ShowRank.ToString(), new object[] { true }));
        }else if(tab.name.Equals("tabRight") && value){
            currentChatType = CHAT_TYPE.CT_GROUP;
            facade.DispatchEvent(new GameEvent(Event_Enum.Question_ShowRank.ToString(), new object[] { false }));
        }
    }
    Transform viewport;
    UGUIBtnListener viewportBtn;
    Toggle _tabLeft;
    Toggle _tabMid;
    Toggle _tabRight;
    Transform changeChannel;
    private string _labelUnlocked;
    private string _labelLocked;
    private string _labelSend;
    private string _tipsLocked;
    private Text _sendText;
    private string _tipsTooFast;
    private string _tipsMsgEmpty;
    /// <summary>
    /// Room layout: left and mid visible and usable, right hidden. Setting isOn raises
    /// onValueChanged when the value changes, so turning tabLeft on runs OnToggleClick and sets
    /// currentChatType to CT_WORLD.
    /// </summary>
    private void roomChatType() {
        _tabLeft.isOn = true;
        _tabLeft.gameObject.SetActive(true);
        _tabLeft.interactable = true;
        _tabMid.isOn = false;
        _tabMid.gameObject.SetActive(true);
        _tabMid.interactable = true;
        _tabRight.isOn = false;
        _tabRight.gameObject.SetActive(false);
        _tabRight.interactable = false;
        toggle.FindChild("tabRight").gameObject.SetActive(false);
        toggle.FindChild("tabLeft").GetComponent<Toggle>().isOn = true;
        toggle.FindChild("tabMid").GetComponent<Toggle>().isOn = false;
        toggle.FindChild("tabRight").GetComponent<Toggle>().isOn = false;
    }
    /// <summary>
    /// Filters world and group messages in ReadOutMsg and is the channel clickSendMsg sends on.
    /// </summary>
    private CHAT_TYPE currentChatType = CHAT_TYPE.CT_WORLD;
    /// <summary>
    /// Team layout: all three tabs visible, and turning tabRight on runs OnToggleClick, which sets
    /// CT_GROUP.
    /// </summary>
    private void teamChatType() {
        _tabLeft.isOn = false;
        _tabLeft.gameObject.SetActive(true);
        _tabLeft.interactable = true;
        _tabMid.isOn = false;
        _tabMid.gameObject.SetActive(true);
        _tabMid.interactable = true;
        _tabRight.isOn = true;
        _tabRight.gameObject.SetActive(true);
        _tabRight.interactable = true;
        toggle.FindChild("tabLeft").GetComponent<Toggle>().isOn = false;
        toggle.FindChild("tabMid").GetComponent<Toggle>().isOn = false;
        toggle.FindChild("tabRight").GetComponent<Toggle>().isOn = true;
    }
    /// <summary>
    /// args[0] is a bool; the type is set directly first, and the toggle callbacks raised by the
    /// layout methods set the same value again.
    /// </summary>
    private bool ToTeamChat(object[] args) {
        bool isToTeamChat = (bool)args[0];
        currentChatType = isToTeamChat ? CHAT_TYPE.CT_GROUP : CHAT_TYPE.CT_WORLD;
        if (isToTeamChat) {
            teamChatType();
        }else{
            roomChatType();
        }
        DebugTool.LogRed("当前聊天模式::" + currentChatType.ToString());
        return true;
    }
    /// <summary>
    /// Expects args as [0] text, [1] team id as uint, [2] second message, [3] map id as string. It
    /// sends two messages in order: the text on CT_GROUP, then args[2] on CT_TEAM_MATCHING_RESQUE.
    /// The ChatData object only carries the type and text into toSend_Chat; it is not sent itself.
    /// </summary>
    private bool RecruitPerson(object[] args) {
        string str = (string)args[0];
        uint teamId = (uint)args[1];
        string mapId = (string)args[3];
        proto.ChatData chatdata = new proto.ChatData();
        chatdata.player_name = GameProxy.m_PlayerInfo.playervo.nickname;
        chatdata.type = CHAT_TYPE.CT_GROUP;
        chatdata.text = str;
        UI_ChatProxy.proxy.toSend_Chat(chatdata.type, chatdata.text, teamId, mapId);
        string resqueMsg = (string)args[2];
        UI_ChatProxy.proxy.toSend_Chat(CHAT_TYPE.CT_TEAM_MATCHING_RESQUE, resqueMsg, teamId, mapId);
        return true;
    }
    private Transform list_record;
    private Transform list_room;
    private Transform toggle;
    /// <summary>
    /// The null check covers a view with no changeChannelBtn child; args[0] is the bool for
    /// SetActive.
    /// </summary>
    private bool hiddenChannelBtn(object[] args) {
        if (changeChannel != null) {
            bool ret = (bool)args[0];
            changeChannel.gameObject.SetActive(ret);
        }
        return true;
    }
    /// <summary>
    /// Fills the park and state name tables before GameStart, so getRoomName and getStateName have
    /// text when the channel list is first built.
    /// </summary>
    protected override void GameAwake() {
        ParkName[0] = ConvertDataMgr.GetTextByID("168");
        ParkName[1] = ConvertDataMgr.GetTextByID("169");
        ParkName[2] = ConvertDataMgr.GetTextByID("170");
        stateName[0] = ConvertDataMgr.GetTextByID("164");
        stateName[1] = ConvertDataMgr.GetTextByID("165");
        stateName[2] = ConvertDataMgr.GetTextByID("166");
        stateName[3] = ConvertDataMgr.GetTextByID("167");
    }
    private GameObject _tipGO;
    /// <summary>
    /// Removes each of the eight handlers GameStart adds, using the same method delegates; both QA
    /// events share chatQA_dance.
    /// </summary>
    protected override void GameOnDestroy() {
        facade.RemoveEvent(Enum_ChatChannelItem_Event.UI_ChannelItem_Click.ToString(), enterRoomItem);
        facade.RemoveEvent(Enum_ChatChannelItem_Event.Btn_Channel_Click.ToString(), enterChannelList);
        facade.RemoveEvent(Event_Enum.Chat_QA_Dance.ToString(), chatQA_dance);
        facade.RemoveEvent(Event_Enum.Chat_QA_Result_Dance.ToString(), chatQA_dance);
        facade.RemoveEvent(Event_Enum.UI_Chat_HiddenChannelBtn.ToString(), hiddenChannelBtn);
        facade.RemoveEvent(Event_Enum.TeamDance_ChangeInTeamState.ToString(), ToTeamChat);
        facade.RemoveEvent(Event_Enum.TeamDance_RecruitPerson.ToString(), RecruitPerson);
        facade.RemoveEvent(Enum_ChatEvent.OnClickChaterNameEvent.ToString(), OnClickChaterNameHandler);
    }
    /// <summary>
    /// Order matters: _chat is fetched before any use, the tab listeners are added and _tabLeft,
    /// _tabMid and _tabRight are cached before roomChatType runs, and the lock label strings are
    /// read before the switch text is set.
    /// </summary>
    protected override void GameStart() {
        top_bottom = new Vector2(0, bottom);
        UGUI_Layout.KeepFit(gameObject, left_right, top_bottom, posxy, pos3);
        _chat = GetComponent<ChattingLogic>();
        
        _chat.emojiPanel.SetActive(false);
        Transform cTrans = transform.FindChild("Chat");
        Image cImg = cTrans.GetComponent<Image>();
        // The chat background and scroll view let clicks through, while the viewport stays a
        // raycast target so its UGUIBtnListener can receive taps.
        cImg.raycastTarget = false;
        
        (_chat.transform.FindChild("Scroll View").GetComponent<Image>()).raycastTarget = false;
        (_chat.transform.FindChild("Scroll View/Viewport").GetComponent<Image>()).raycastTarget = true;
        
        _lockSwitch = _chat.transform.FindChild("Down/LockButton").gameObject;
        _select = _lockSwitch.transform.FindChild("switchBtn/select");
        _voiceBtn = _chat.transform.FindChild("Down/VoiceButton").gameObject;
        viewport = _chat.transform.FindChild("Scroll View/Viewport");

        // The tips object is delivered through a callback, so _tipGO is null until that callback
        // has run.
        PrefabInPrefab.GetChild(_chat.transform.FindChild("tips"), (GameObject x) => {
            _tipGO = x;
            UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() { clickEvent = handleClickTip });
        });

        _chat.emojiPanel.transform.SetParent(transform);
        // Once the input is emptied, the SDK output text is cleared as well.
        _chat.inputText.onValueChanged.AddListener((string a) => {
            if (_chat.inputText.text.Length < 1) {
                SDK_PluginMgr.CleanOutputText();
            }
        });
        transform.SetAsFirstSibling();
        #region add adv events
        // The input field and the emoji button both lead to clickInputStart.
        UGUIEventListener.Get(_chat.inputText.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick = clickInputStart;
        UGUIEventListener.Get(_chat.emojiButton.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick = clickInputStart;
        UGUIEventListener.Get(_chat.sendBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick = clickSendMsg;
        
        // Pressing the voice button shows the voice icon and releasing it hides it.
        UGUIEventListener.Get(_voiceBtn, Enum_SoundEffect_UI.anniu.ToString()).onDown = voiceTypeWriteStart;
        UGUIEventListener.Get(_voiceBtn, Enum_SoundEffect_UI.anniu.ToString()).onUp = voiceTypeWriteEnd;

        // Starts disabled: clickInputStart enables it, while clickOutSideOF_Input and ReadOutMsg
        // disable it, so tapping the message area only closes input after typing has begun.
        viewportBtn = UGUIBtnListener.Get(viewport.gameObject, Enum_SoundEffect_UI.anniu.ToString());
        viewportBtn.onClicked = clickOutSideOF_Input;
        viewportBtn.enabled = false;
        UGUIBtnListener.Get(_lockSwitch, Enum_SoundEffect_UI.anniu.ToString()).onClicked = clickLockMsgScroll;
        #endregion
        
        //注册
        toggle = transform.FindChild("Tab");
        // channleTab is declared inside the loop, so each lambda captures its own Toggle and
        // reports the right tab to OnToggleClick.
        for (int i = 0; i < toggle.childCount; i++) {
            Toggle channleTab = toggle.GetChild(i).GetComponent<Toggle>();
            channleTab.GetComponent<Image>().raycastTarget = true;
            channleTab.onValueChanged.AddListener((value) => {
                OnToggleClick(channleTab, value);
            });
        }
        _tabLeft = toggle.FindChild("tabLeft").GetComponent<Toggle>();
        _tabMid = toggle.FindChild("tabMid").GetComponent<Toggle>();
        _tabRight = toggle.FindChild("tabRight").GetComponent<Toggle>();
        
        list_record = transform.FindChild("UI_Chat_ChannelList/normalView/Viewport/Content");
        list_room = transform.FindChild("UI_Chat_ChannelList/channelView/Viewport/Content");
        // Loaded asynchronously; UI_ChannelItemPrf stays null until the callback runs, and
        // enterChannelList needs it to create items.
        UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_ChannelItemPrf", (GameObject back) => {
            this.UI_ChannelItemPrf = back;
        });

        facade.AddEvent(Enum_ChatChannelItem_Event.UI_ChannelItem_Click.ToString(), enterRoomItem);
        facade.AddEvent(Enum_ChatChannelItem_Event.Btn_Channel_Click.ToString(), enterChannelList);
        
        facade.AddEvent(Event_Enum.Chat_QA_Dance.ToString(), chatQA_dance);
        facade.AddEvent(Event_Enum.Chat_QA_Result_Dance.ToString(), chatQA_dance);
        facade.AddEvent(Event_Enum.TeamDance_ChangeInTeamState.ToString(), ToTeamChat);
        facade.AddEvent(Event_Enum.TeamDance_RecruitPerson.ToString(), RecruitPerson);
        facade.AddEvent(Enum_ChatEvent.OnClickChaterNameEvent.ToString(), OnClickChaterNameHandler);
        
        // Sets the starting room layout; OnToggleClick runs only for the toggles whose isOn
        // actually changes.
        roomChatType();
        transform.FindChild("UI_Chat_ChannelList").gameObject.SetActive(false);
        RectTransform r = transform.FindChild("UI_Chat_ChannelList/channelView").GetComponent<RectTransform>();
        r.anchoredPosition = new Vector2(0, -45);

        _labelSend = ConvertDataMgr.GetTextByID("23");
        _sendText = _chat.sendBtn.GetComponentInChildren<Text>();
        _sendText.text = _labelSend;
        _tipsTooFast = ConvertDataMgr.GetTextByID("171");
        _tipsMsgEmpty = ConvertDataMgr.GetTextByID("172");
        _tipsLocked = ConvertDataMgr.GetTextByID("173");
        _labelUnlocked = ConvertDataMgr.GetTextByID("174");
        _labelLocked = ConvertDataMgr.GetTextByID("175");
        // Starts with the unlocked label, matching canNotscroll being false.
        _lockSwitch.transform.FindChild("switchBtn").GetComponentInChildren<Text>().text = _labelUnlocked;
        Text descText = _chat.inputText.transform.FindChild("Placeholder").GetComponent<Text>();
        // Links the SDK plugin to the input field and its placeholder;
        // SDK_PluginMgr.CleanOutputText is called later after sends and when the input empties.
        SDK_PluginMgr.setOutputText(_chat.inputText, descText);
        changeChannel = transform.FindChild("changeChannelBtn");
        facade.AddEvent(Event_Enum.UI_Chat_HiddenChannelBtn.ToString(), hiddenChannelBtn);
        string chat_label = ConvertDataMgr.GetTextByID("22");
        string tabLeft_label = ConvertDataMgr.GetTextByID("926");
        string tabRight_label = ConvertDataMgr.GetTextByID("927");
        string tabMid_label = ConvertDataMgr.GetTextByID("2098");
        string send_label = ConvertDataMgr.GetTextByID("1732");
        string lock_label = ConvertDataMgr.GetTextByID("1733");
        string unlock_label = ConvertDataMgr.GetTextByID("1734");
        string input_placeholder = ConvertDataMgr.GetTextByID("1735");
        string changechannel_label = ConvertDataMgr.GetTextByID("1736");
        string channeltip_label = ConvertDataMgr.GetTextByID("1737");
        string noty_label = ConvertDataMgr.GetTextByID("1052");
        string channelnoty_label = ConvertDataMgr.GetTextByID("1738");
        // Every remaining label comes from the text table through the ids read above.
        transform.FindChild("SystemNotice/SystemChatFeature/SystemHead").GetComponent<Text>().text = chat_label;
        transform.FindChild("Tab/tabLeft/Text").GetComponent<Text>().text = tabLeft_label;
        transform.FindChild("Tab/tabMid/Text").GetComponent<Text>().text = tabMid_label;
        transform.FindChild("Tab/tabRight/Text").GetComponent<Text>().text = tabRight_label;
        transform.FindChild("Down/SendButton/Text").GetComponent<Text>().text = send_label;
        transform.FindChild("Down/LockButton/switchBtn/select/Text").GetComponent<Text>().text = lock_label;
        transform.FindChild("Down/LockButton/switchBtn/Text").GetComponent<Text>().text = unlock_label;
        transform.FindChild("Down/InputField/Placeholder").GetComponent<Text>().text = input_placeholder;
        transform.FindChild("changeChannelBtn/Text").GetComponent<Text>().text = changechannel_label;
        transform.FindChild("UI_Chat_ChannelList/normalView/tips").GetComponent<Text>().text = channeltip_label;
        transform.FindChild("UI_Chat_ChannelList/normalView/tips/Text").GetComponent<Text>().text = noty_label;
        transform.FindChild("UI_Chat_ChannelList/channelView/tips").GetComponent<Text>().text = channelnoty_label;

        // Both checkmarks and both tabs are switched on regardless of which toggle is selected.
        transform.FindChild("Tab/tabLeft/checkmark").gameObject.SetActive(true);
        transform.FindChild("Tab/tabMid/checkmark").gameObject.SetActive(true);
        _tabLeft.gameObject.SetActive(true);
        _tabMid.gameObject.SetActive(true);
    }
    /// <summary>
    /// Chosen by MoveTouch.judueFinger during a single touch. Left or right registers a named timer
    /// that lerps the emoji "sub" panel toward x -639.5 or x 0, first unregistering the opposite
    /// timer so only one pulls the panel. With a factor of Time.deltaTime * 10, a 0.016 s frame
    /// moves it 16% of the remaining distance. Other directions are ignored.
    /// </summary>
    void dragBody(Vector3 direction) { 
        Transform panel = _chat.emojiPanel.transform.FindChild("sub");
        DebugTool.LogPurple("panel.localpos: " + panel.localPosition);
        if (direction == Vector3.left) {
            TimerMgr.UnRegister("tweenRight");
            TimerMgr.Register("tweenLeft", 1f, null, () => { 
                panel.localPosition = Vector3.Lerp(panel.localPosition, new Vector3(-639.5f, 0, 0), Time.deltaTime * 10);
                DebugTool.LogPurple("toleft :: panel.localpos: " + panel.localPosition);
            },null ,-1);
        } else if (direction == Vector3.right) {
            TimerMgr.UnRegister("tweenLeft");
            TimerMgr.Register("tweenRight", 1f, null, () => {
                panel.localPosition = Vector3.Lerp(panel.localPosition, new Vector3(0,0,0), Time.deltaTime * 10);
                DebugTool.LogPurple("toright :: panel.localpos: " + panel.localPosition);
            }, null, -1);
        } 
    }
    /// <summary>
    /// args[0] is a uint player id; the player's own id is ignored. An optional int in args[1]
    /// above 1 also suppresses the popup, so {42u, 2} does nothing while {42u, 1} opens friend info
    /// for 42.
    /// </summary>
    private bool OnClickChaterNameHandler(object[] args) {
        uint playerid = (uint)args[0];
        if (playerid == GameProxy.m_PlayerInfo.playervo.id) {
            return true;
        }
        if (args.Length > 1) {
            int ret = (int)args[1];
            if (ret > 1) {
                return true;
            }
        }
        UI_FriendInfoMediator.OpenFriendInfo(new UI_FriendInfoProxy.FriendInfoData() { player_id = playerid });
        return true;
    }
    /// <summary>
    /// Processes the batch in order, disabling the viewport listener on each message. While
    /// canNotscroll is set it returns at the first message, so for example a locked panel given
    /// three messages shows none of them. System messages map to SELF and GM messages to OTHERER;
    /// world and group messages need to match currentChatType; other types are skipped.
    /// </summary>
    public void ReadOutMsg(List<ChatData> chatdataFromServerList) {
        for (int i = 0; i < chatdataFromServerList.Count; ++i) {
            ChatData chatdata = chatdataFromServerList[i];
            if (viewport != null && viewport.GetComponent<UGUIBtnListener>() != null) {
                viewport.GetComponent<UGUIBtnListener>().enabled = false;
            }
            if (canNotscroll) {
                return;
            }
            if (_chat != null) {
                switch (chatdata.type) {
                    case CHAT_TYPE.CT_SYSTEM:
                        { _chat.AnalySysMsg(Enum_ChatType.SELF,chatdata.player_name, chatdata.player_id, chatdata.text); break; }
                    case CHAT_TYPE.CT_GM:
                        { _chat.AnalySysMsg(Enum_ChatType.OTHERER,chatdata.player_name, chatdata.player_id, chatdata.text); break; }
                    case CHAT_TYPE.CT_WORLD:
                        {
                            // A message with a specified, nonzero team_id in show_data has its
                            // text turned into a link by ChattingLogic before display.
                            if (currentChatType == chatdata.type) {
                                if (chatdata.show_data != null)
                                    if (chatdata.show_data.team_idSpecified && chatdata.show_data.team_id != 0) {
                                        DebugTool.LogYellow("获得到对方发出的信息中含有组队信息,create link");
                                        chatdata.text = _chat.CreateLink(chatdata.text);
                                    }
                                // Defaults to boy; only SEX_FEMALE gives girl.
                                Enum_ChatSex sex = Enum_ChatSex.boy;
                                if (chatdata.player_sex == proto.SEX.SEX_FEMALE) {
                                    sex = Enum_ChatSex.girl;
                                    DebugTool.LogCyan("女的");
                                } else {
                                    DebugTool.LogCyan("男的");
                                }
                                // Without show_data the message carries team 0 and map "0".
                                uint team_id = 0;
                                string map_id = "0";
                                if (chatdata.show_data != null) {
                                    team_id = chatdata.show_data.team_id;
                                    map_id = chatdata.show_data.map_id.ToString();
                                }
                                bool isMyMsg = true;
                                // The player's own messages are shown as OWNER and also dispatched
                                // as MyChatMsg; everyone else's are shown as RECEIVE. setSex is
                                // always called before AnalySysMsg.
                                if (chatdata.player_id == GameProxy.m_PlayerInfo.playervo.id) {
                                    isMyMsg = true;
                                    _chat.setSex(sex, isMyMsg);
                                    _chat.AnalySysMsg(Enum_ChatType.OWNER, chatdata.player_name, chatdata.player_id, chatdata.text, new ChatVO() {
                                        teamID = team_id,
                                        mapID = map_id
                                    });
                                    facade.DispatchEvent(new GameEvent(Event_Enum.MyChatMsg.ToString(), new object[] { chatdata.text }));
                                }else{
                                    isMyMsg = false;
                                    _chat.setSex(sex, isMyMsg);
                                    _chat.AnalySysMsg(Enum_ChatType.RECEIVE, chatdata.player_name, chatdata.player_id, chatdata.text, new ChatVO() {
                                        teamID = team_id,
                                        mapID = map_id
                                    });
                                }
                            }
                        }
                        break;
                    // Same path as world messages, except the text is never turned into a link.
                    case CHAT_TYPE.CT_GROUP:
                        {
                            if (currentChatType == chatdata.type) {
                                if (chatdata.show_data != null)
                                    if (chatdata.show_data.team_idSpecified && chatdata.show_data.team_id != 0) {
                                        DebugTool.LogYellow("获得到对方发出的信息中含有组队信息,create link");
                                        chatdata.text = chatdata.text;
                                    }
                                Enum_ChatSex sex = Enum_ChatSex.boy;
                                if (chatdata.player_sex == proto.SEX.SEX_FEMALE) {
                                    sex = Enum_ChatSex.girl;
                                    DebugTool.LogCyan("女的");
                                } else {
                                    DebugTool.LogCyan("男的");
                                }
                                uint team_id = 0;
                                string map_id = "0";
                                if (chatdata.show_data != null) {
                                    team_id = chatdata.show_data.team_id;
                                    map_id = chatdata.show_data.map_id.ToString();
                                }
                                bool isMyMsg = true;
                                if (chatdata.player_id == GameProxy.m_PlayerInfo.playervo.id) {
                                    isMyMsg = true;
                                    _chat.setSex(sex, isMyMsg);
                                    _chat.AnalySysMsg(Enum_ChatType.OWNER, chatdata.player_name, chatdata.player_id, chatdata.text, new ChatVO() {
                                        teamID = team_id,
                                        mapID = map_id
                                    });
                                    facade.DispatchEvent(new GameEvent(Event_Enum.MyChatMsg.ToString(), new object[] { chatdata.text }));
                                }else{
                                    isMyMsg = false;
                                    _chat.setSex(sex, isMyMsg);
                                    _chat.AnalySysMsg(Enum_ChatType.RECEIVE, chatdata.player_name, chatdata.player_id, chatdata.text, new ChatVO() {
                                        teamID = team_id,
                                        mapID = map_id
                                    });
                                }
                            }
                        }break;
                }
            }
        }
    }
    /// <summary>
    /// Explicit cast, so data of any other type throws InvalidCastException here.
    /// </summary>
    public override void InitData(IData data) {
        _roomData = (UI_ChatProxy.UI_ChatRoomData)data;
    }
    UI_ChatProxy.UI_ChatRoomData _roomData;
    #endregion

    /// <summary>
    /// Cancels the send cooldown timer and clears sendLock, so sending is allowed again when the
    /// panel is next shown.
    /// </summary>
    public override void Hide() {
        TimerMgr.UnRegister("delayFiveSeconds");
        sendLock = false;
    }

    /// <summary>
    /// Closes the emoji panel and tells listeners that typing ended, by dispatching
    /// EnterChat_TypeWrite with false.
    /// </summary>
    private void clickOutSideOF_Input(GameObject go) {
        if (viewportBtn != null) {
            viewportBtn.enabled = false;
        }
        _chat.emojiPanel.SetActive(false);
        facade.DispatchEvent(new GameEvent(Event_Enum.EnterChat_TypeWrite.ToString(), new object[] { false }));
    }
    private void voiceTypeWriteEnd(GameObject go){
        UI_VoiceIconCommand.Hidden();
    }
    private void voiceTypeWriteStart(GameObject go){
        UI_VoiceIconCommand.Show();
    }
    private bool canNotscroll;
    private bool sendLock;
    /// <summary>
    /// Flips canNotscroll. Locked shows the select mark, moves the knob to x 12 and sets the locked
    /// label; unlocked hides the mark, moves it to x -16 and sets the unlocked label.
    /// </summary>
    private void clickLockMsgScroll(GameObject go) { 
        canNotscroll = !canNotscroll;
        if (canNotscroll) {
            _select.gameObject.SetActive(true);
            _lockSwitch.transform.FindChild("switchBtn").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(12, -0.5f, 0);
            _lockSwitch.transform.FindChild("switchBtn").GetComponentInChildren<Text>().text = _labelLocked;
        } else { 
            _select.gameObject.SetActive(false);
            _lockSwitch.transform.FindChild("switchBtn").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-16, -0.5f, 0);
            _lockSwitch.transform.FindChild("switchBtn").GetComponentInChildren<Text>().text = _labelUnlocked;
        }
    }
    /// <summary>
    /// Checks run in order: scroll lock, cooldown, then empty text, where whitespace-only counts as
    /// empty. A send uses currentChatType and then starts the cooldown.
    /// </summary>
    private void clickSendMsg(GameObject go) {
        try {
            if (canNotscroll) {
                MessageBox.SendSimpleMsg(_tipsLocked);
                return;
            }
            if (sendLock) {
                MessageBox.SendSimpleMsg(_tipsTooFast);
                return;
            }
            if (string.IsNullOrEmpty(_chat.inputText.text.Trim())) {
                MessageBox.SendSimpleMsg(_tipsMsgEmpty);//未输入任何内容!
                return;
            }

            UI_ChatProxy.proxy.toSend_Chat(currentChatType, _chat.inputText.text);
            DebugTool.LogYellow("发送内容");
            _chat.emojiPanel.SetActive(false);
            facade.DispatchEvent(new GameEvent(Event_Enum.EnterChat_TypeWrite.ToString(), new object[] { false }));
            sendLock = true;
            int timeNumber = 5;
            // The label starts as the send text plus "(5)". In the timer below, the second lambda
            // counts down to (4), (3) and so on, and the first clears sendLock and restores the
            // plain label.
            _sendText.text = _labelSend + "(" + timeNumber + ")";
            TimerMgr.Register("delayFiveSeconds", 5, () => {
                sendLock = false;
                _sendText.text = _labelSend;
            }, () => {
                    timeNumber--;
                _sendText.text = _labelSend + "(" + timeNumber + ")";
            }, null, 1
            );
        } catch (Exception ex) {
            DebugTool.LogError("点击发送消息:: " + ex.Message);
        }
        // Reached only after a send or a caught exception; the early returns above leave the typed
        // text in place.
        SDK_PluginMgr.CleanOutputText();
        _chat.inputText.interactable = true;
    }
    /// <summary>
    /// Enables the viewport listener so a tap on the messages can end typing, and dispatches
    /// EnterChat_TypeWrite with true.
    /// </summary>
    private void clickInputStart(GameObject go) {
        if (viewport != null) {
            viewport.GetComponent<UGUIBtnListener>().enabled = true;
        }
        DebugTool.LogYellow ("开始输入内容");
        facade.DispatchEvent(new GameEvent(Event_Enum.EnterChat_TypeWrite.ToString(), new object[] { true }));
    }
    private GameObject UI_ChannelItemPrf;
    /// <summary>
    /// Wraps one ChatData from args[0] in a list, so it passes through the same lock and type
    /// filters as a batch.
    /// </summary>
    bool chatQA_dance(object[] args) {
        List<ChatData> chatDataList = new List<ChatData>();
        chatDataList.Add((ChatData)args[0]);
        ReadOutMsg(chatDataList);
        return true;
    }
    /// <summary>
    /// F5 sends the current input on the world channel with an extra argument of 11. A single touch
    /// is passed to MoveTouch, which calls dragBody with the swipe direction.
    /// </summary>
    protected override void GameUpdate() {
        if (Input.GetKeyDown(KeyCode.F5)) {
            UI_ChatProxy.proxy.toSend_Chat(CHAT_TYPE.CT_WORLD, _chat.inputText.text, 11);
        }
        if (MoveTouch.singleTouch()) {
            MoveTouch.judueFinger(dragBody);
        }
    }

    private void handleClickTip(GameObject go) {
        facade.DispatchEvent(new GameEvent(Event_Enum.Social_ShowDescTip.ToString()));
    }
}
