/*
 * Renders a private conversation as chat bubbles and runs the input bar below it. Batches of
 * messages arrive through ReadOutMsg, which starts a coroutine. The coroutine waits for GameStart
 * to finish, skips messages already shown, adds one time header before the first message, and
 * hands each new message to the base class's AnalySysMsg. The ReadTalk override builds and lays
 * out one bubble and grows the scroll content. Link text in challenge and team messages raises
 * ComingBackToShowMsg, which this view handles itself in PrivateMsgChatVOLink. Sending is
 * throttled by sendLock and a short countdown on the send button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EmojiChat;
using melbeVo;
using melbeVo.Utils;
using proto;
using UnityEngine;
using UnityEngine.UI;

public class UI_PrivateMsgChat : ChattingLogic
{
    /// <summary>
    /// Hidden template for the time header; AddTimeInfo makes the visible clones from it.
    /// </summary>
    Transform _timeInfoPrefab;
    /// <summary>
    /// Set at the end of GameStart; yieldRun waits on it so bubbles are not built before the
    /// buttons, labels and shader setup exist.
    /// </summary>
    bool _started = false;
    /// <summary>
    /// Rect of the cloned time header; ReadTalk repositions it on every message, so it must be set
    /// before the first bubble is laid out.
    /// </summary>
    RectTransform _timeInfoRect;
    /// <summary>
    /// True during the cooldown after a send; clickSendMsg refuses to send while it is set.
    /// </summary>
    bool sendLock = false;
    GameObject _voiceBtn;
    ScrollRect _scrollRect;
    Text _sendText;
    string _labelSend;
    string _tipsTooFast;
    string _tipsMsgEmpty;
    UI_PrivateChatDetailProxy _uiPrivateChatDetailProxy;
    /// <summary>
    /// Looks up the detail proxy on first access and caches it; the friend being chatted with comes
    /// from its initData.
    /// </summary>
    protected UI_PrivateChatDetailProxy TUIPrivateChatDetailProxy
    {
        get
        {
            if (_uiPrivateChatDetailProxy == null)
                _uiPrivateChatDetailProxy =
                    (UI_PrivateChatDetailProxy)
                        facade.GetProxy(UI_PrivateChatDetailCommand.NAME);
            return _uiPrivateChatDetailProxy;
        }
    }
    /// <summary>
    /// Hides the time header template so only clones show, and subscribes to the link event that
    /// bubble links raise; GameOnDestroy removes the same handler.
    /// </summary>
    protected override void GameAwake()
    {
        EmojiChatText.emojitxt_text = emojitxt;
        _timeInfoPrefab = transform.FindChild("UI/message/TimeInfo");
        if (_timeInfoPrefab != null)
        {
            _timeInfoPrefab.gameObject.SetActive(false);
        }
        _scrollRect = transform.FindChild("UI/message/ScrollView").GetComponent<ScrollRect>();
        facade.AddEvent(Enum_ChatEvent.ComingBackToShowMsg.ToString(), PrivateMsgChatVOLink);
    }

    /// <summary>
    /// Same empty-input check as the listener added in GameStart.
    /// </summary>
    void arv(string a)
    {
        if (inputText.text.Length < 1)
        {
            SDK_PluginMgr.CleanOutputText();
        }
    }
    /// <summary>
    /// Wires every input-bar button through UGUIEventListener with the same click sound and loads
    /// localized labels by text ID. It ends by setting _started, which releases any yieldRun
    /// coroutine already waiting.
    /// </summary>
    protected override void GameStart()
    {
        emojiPanel.SetActive(false);
        Button[] buttonList = emojiPanel.GetComponentsInChildren<Button>(true);//进入每个按钮，给按钮添加点击事件
        // The search includes inactive children, because the panel was hidden just above and its
        // buttons would otherwise not be found.
        for (int i = 0; i < buttonList.Length; i++)
        {
            if (buttonList[i] == null)
                continue;
            GameObject btnObj = buttonList[i].gameObject;
            UGUIEventListener.Get(
                btnObj,
                Enum_SoundEffect_UI.anniu.ToString(),
                isLoudspeaker: true,
                soundType: Enum_Key.OPERATE
                ).onClick = ClickEmojiBtns;
        }
        // Keeps the SDK output text empty whenever the field is emptied.
        inputText.onValueChanged.AddListener((string a) =>
        {
            if (inputText.text.Length < 1)
            {
                SDK_PluginMgr.CleanOutputText();
            }
        });
        _voiceBtn = transform.FindChild("UI/message/Down/VoiceButton").gameObject;

        _labelSend = ConvertDataMgr.GetTextByID("23");
        _sendText = sendBtn.GetComponentInChildren<Text>();
        _sendText.text = _labelSend;
        UGUIEventListener.Get(
            inputText.gameObject,
            Enum_SoundEffect_UI.anniu.ToString(),
            isLoudspeaker: true,
            soundType: Enum_Key.OPERATE
            ).onClick = clickInputStart;
        UGUIEventListener.Get(
            emojiButton.gameObject,
            Enum_SoundEffect_UI.anniu.ToString(),
            isLoudspeaker: true,
            soundType: Enum_Key.OPERATE
            ).onClick = clickEmojiBtn_ShowEmojiPannel;
        UGUIEventListener.Get(
            sendBtn.gameObject,
            Enum_SoundEffect_UI.anniu.ToString(),
            isLoudspeaker: true,
            soundType: Enum_Key.OPERATE
            ).onClick = clickSendMsg;
        // The voice button gets separate press and release handlers on the same listener: pressing
        // shows the voice icon, releasing hides it.
        UGUIEventListener.Get(
           _voiceBtn,
           Enum_SoundEffect_UI.anniu.ToString(),
           isLoudspeaker: true,
           soundType: Enum_Key.OPERATE
           ).onDown = voiceTypeWriteStart;
        UGUIEventListener.Get(
           _voiceBtn,
           Enum_SoundEffect_UI.anniu.ToString(),
           isLoudspeaker: true,
           soundType: Enum_Key.OPERATE
           ).onUp = voiceTypeWriteEnd;
        _tipsTooFast = ConvertDataMgr.GetTextByID("171");
        _tipsMsgEmpty = ConvertDataMgr.GetTextByID("172");
        Text placeHolde = inputText.transform.FindChild("Placeholder").GetComponent<Text>();
        SDK_PluginMgr.setOutputText(inputText, placeHolde);
        string temp1 = ConvertDataMgr.GetTextByID("1732");
        string temp2 = ConvertDataMgr.GetTextByID("1735");
        transform.FindChild("UI/message/Down/SendButton/Text").GetComponent<Text>().text = temp1;
        transform.FindChild("UI/message/Down/InputField/Placeholder").GetComponent<Text>().text = temp2;

        // Builds one hidden left-side bubble with emoji text only to reach its EmojiChatText
        // material and re-specify its shader; the clone stays under this transform, inactive.
        GameObject tempObj = GameObject.Instantiate(goprefab_left);
        var textCom = tempObj.transform.FindChild("Text").GetComponent<EmojiChatText>();
        textCom.text = "[0]";
        tempObj.transform.SetParent(transform);
        Material matCommon = textCom.material;      //是材质去调节shader,这样子就不会修改prefab的值，修改prefab值的话就是有文件IO，会很卡
        tempObj.transform.localScale = Vector2.one;
        tempObj.transform.localPosition = Vector2.zero;
        melbeVo.Utils.ShaderTools.SpecifyShader(matCommon, matCommon.shader.name);
        tempObj.SetActive(false);
        _started = true;
    }
    /// <summary>
    /// Keys of messages already shown, as friend ID and time joined by an underscore. Keys are only
    /// ever added, so a message is shown once while this view lives, and an empty list marks the
    /// first batch.
    /// </summary>
    System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Entry point for a batch of messages, bound by the mediator as the proxy's analysys callback;
    /// starts yieldRun by name.
    /// </summary>
    public void ReadOutMsg(System.Collections.Generic.List<PChat_OneChat> chatdataFromServer)
    {
        StartCoroutine("yieldRun", chatdataFromServer);
    }
    /// <summary>
    /// For a batch of 10 new messages, it yields after the 4th and 8th, builds the rest, then waits
    /// one more frame before scrolling.
    /// </summary>
    IEnumerator yieldRun(List<PChat_OneChat> chatdataFromServer)
    {
        // Only waits if GameStart has not finished yet; WaitUntil checks _started each frame.
        if (!_started)
            yield return new WaitUntil(() =>
            {
                return
                    _started == true;
            });
        int cnt = 0;
        bool firstFill = false;
        for (int i = 0; i < chatdataFromServer.Count; i++)
        {
            PChat_OneChat msgData = chatdataFromServer[i];
            if (msgData == null)
                continue;
            // Two messages with the same friend ID and timestamp share a key, so the second is
            // skipped.
            string key = msgData.friend.id + "_" + msgData.time;
            if (list.Contains(key) == false)
            {
                // The header is added only while nothing has been shown, so the view gets a single
                // time header stamped with the first new message's time.
                if (list.Count <= 0)
                {
                    AddTimeInfo(msgData.time);
                    firstFill = true;
                }
                list.Add(key);
                pushinMsg(msgData);
                cnt += 1;
                // Yields after every fourth new message to spread bubble creation over frames;
                // skipped duplicates do not count.
                if (cnt % 4 == 0)
                    yield return new WaitForEndOfFrame();
            }
        }
        yield return new WaitForEndOfFrame();
        // The first batch jumps straight to scrollbar value 0; later batches animate there through
        // ToBottom.
        if (firstFill == true)
        {
            _scrollRect.verticalScrollbar.value = 0f;
        }
        else
        {
            ToBottom();
        }
    }
    /// <summary>
    /// Classifies the message as Self when its sender is the local player and as Other otherwise,
    /// and wraps it in a PrivateMsgChatVO so the full message travels with it.
    /// </summary>
    void pushinMsg(PChat_OneChat msgData)
    {
        if (msgData.sender.id == GameProxy.m_PlayerInfo.playervo.id)
        {
            AnalySysMsg(Enum_ChatType.Self, msgData.sender.nickname, msgData.sender.id, msgData.text, new PrivateMsgChatVO() { chat = msgData });
        }
        else
        {
            AnalySysMsg(Enum_ChatType.Other, msgData.sender.nickname, msgData.sender.id, msgData.text, new PrivateMsgChatVO() { chat = msgData });
        }
    }
    /// <summary>
    /// Tweens the scrollbar from its current value to 0 over 0.2 seconds; iTween calls
    /// OniTweenUpdate by name on this GameObject, so that method must keep its name.
    /// </summary>
    void ToBottom()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", _scrollRect.verticalScrollbar.value,
                "to", 0f,
                 "time",
                 0.2f,
                "onupdate", "OniTweenUpdate"
            )
        );
    }
    void OniTweenUpdate(float val)
    {
        // Skips the update if the scroll view is gone when a tween step arrives.
        if (_scrollRect != null)
            _scrollRect.verticalScrollbar.value = val;
    }
    /// <summary>
    /// Clones the time header under the content, keeps its rect for ReadTalk, and labels it with
    /// the message time formatted against the current server time.
    /// </summary>
    void AddTimeInfo(long time)
    {
        GameObject go = UGUItools.CreateCompByPrefab(
            _timeInfoPrefab.gameObject,
            goContent,
            true,
            false
            );
        _timeInfoRect = go.GetComponent<RectTransform>();
        go.SetActive(true);
        Text _txt = go.transform.FindChild("Text").GetComponent<Text>();
        if (_txt != null)
            _txt.text = UIHelper.PrivateChatTimeFormat(time, GameProxy.ServerTime);
    }
    /// <summary>
    /// Builds one bubble under the content: fills the head, picks the background by sex, filters
    /// and link-wraps the text, then sizes and places it. Finally it adds the bubble's height to
    /// chatTotoalHeight, the running bottom of the list.
    /// </summary>
    protected override void ReadTalk(
    GameObject go,
    string text,
    string nickname,
    uint playerid,
    int type,
    EmojiChat.IChatVO data,
    bool addLink = false
    )
    {
        // Link handling is decided below by chat type, so the caller's flag is ignored.
        addLink = false;
        // data must be a PrivateMsgChatVO, as pushinMsg supplies.
        var _data = data as PrivateMsgChatVO;
        // Writes the checked sex back onto the message object itself, so later reads of this
        // message see the checked value.
        _data.chat.sender.sex = ConvertDataMgr.CheckSex(_data.chat.sender.sex);
        // Female senders get GirlBoy and every other value stays BoyGirl; this choice sets the
        // text colour below.
        Enum_ChatSex tempSex = Enum_ChatSex.BoyGirl;
        if (_data.chat.sender.sex == SEX.SEX_FEMALE)
        {
            tempSex = Enum_ChatSex.GirlBoy;
            DebugTool.LogCyan("女的");
        }
        else
        {
            DebugTool.LogCyan("男的");
        }
        _sex = tempSex;
        float chatStartHeight = 0;
        wid = 0;
        tempGo = GameObject.Instantiate(go) as GameObject;
        tempGo.transform.SetParent(goContent.transform);
        tempGo.transform.localScale = Vector3.one;
        tempGo.transform.localPosition = new Vector3(tempGo.transform.localPosition.x, tempGo.transform.localPosition.y, 0);
        tempGo.SetActive(true);
        Transform head = tempGo.transform.FindChild("head");
        // Fills the head child with the sender's sex, arena grade and checked head URL.
        PrefabInPrefab.GetChild(head, x =>
        {
            UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData()
            {
                sex = _data.chat.sender.sex,
                useRichBkg = true,
                arenaDegree = _data.chat.sender.arena_grade,
                headurl = ConvertDataMgr.CheckHeadUrl(_data.chat.sender.headUrl),
            });
        });

        tempTxt = tempGo.GetComponentInChildren<EmojiChatText>();
        Image tempImg = tempGo.GetComponent<Image>();
        // The sex value minus one indexes the background sprites, so a sex value of 1 picks
        // chatItemBg[0].
        tempImg.overrideSprite = chatItemBg[(int)_data.chat.sender.sex - 1];
        // Only type 1 bubbles make the head clickable, and the click opens the info of the chat's
        // friend rather than of the sender.
        if (type == 1)
        {
            UGUIBtnListener.Get(head.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClicked = (GameObject goBtn) =>
            {
                UI_FriendInfoMediator.OpenFriendInfo(new UI_FriendInfoProxy.FriendInfoData()
                {
                    player_id = _data.chat.friend.id,
                });
            };
        }
        // Replaces the bubble text with the filtered raw text when a filter is registered.
        if (ChatBase.WordFilter.FilterFn != null)
        {
            tempTxt.text = ChatBase.WordFilter.FilterFn(text);
        }
        switch (_data.chat.chatType)
        {
            // Challenge and team messages become clickable links; a click re-raises this message
            // through ComingBackToShowMsg, which PrivateMsgChatVOLink handles.
            case PChat_OneChat.ChatType.Challenge:
            case PChat_OneChat.ChatType.GroupTeam:
                tempTxt.raycastTarget = true;
                tempTxt.onHrefClick.AddListener((string args) =>
                {
                    Facade.instance.DispatchEvent(new CEvent(Enum_ChatEvent.ComingBackToShowMsg.ToString(), new object[] { data }));
                });
                tempTxt.text = CreateLink(tempTxt.text);
                break;
            case PChat_OneChat.ChatType.ChallengeWait:
                // Turns a waiting challenge into a normal message on the shared message object,
                // then starts a 60-second countdown on this bubble's text.
                _data.chat.chatType = PChat_OneChat.ChatType.Normal;
                StartCoroutine(IE_ChallengeCoolDown(tempTxt, text));
                break;
        }

        // When HasEmoji reports an emoji, the text is drawn at size 100 with the bubble image
        // hidden; otherwise it is size 20 on a visible bubble.
        bool hasEmoji = HasEmoji(tempTxt.text);
        if (hasEmoji)
        {
            tempTxt.fontSize = 100;
            tempTxt.isEmoji = true;
            tempImg.enabled = false;
        }
        else
        {
            tempTxt.fontSize = 20;
            tempTxt.isEmoji = false;
            tempImg.enabled = true;
        }
        // Both types use the same colours, blue for BoyGirl and red for GirlBoy; any other type
        // keeps the prefab's colour.
        if (type == 0)
        {
            if (_sex == Enum_ChatSex.BoyGirl)
            {
                tempTxt.color = BlueColor;
            }
            else
            {
                tempTxt.color = RedColor;
            }
        }
        else if (type == 1)
        {
            if (_sex == Enum_ChatSex.BoyGirl)
            {
                tempTxt.color = BlueColor;
            }
            else
            {
                tempTxt.color = RedColor;
            }
        }
        RectTransform bgRect = tempGo.GetComponent<RectTransform>();
        // Text that would not fit on one line keeps the text rect's width plus a margin: with a
        // 300-wide rect the bubble is 370 plus width for links and 350 plus width otherwise.
        if (tempTxt.preferredWidth + 20 > tempTxt.rectTransform.sizeDelta.x)
        {
            switch (_data.chat.chatType)
            {
                case PChat_OneChat.ChatType.Challenge:
                case PChat_OneChat.ChatType.GroupTeam:
                    // Multiplication binds first, so only heightOffset is scaled by
                    // percentOfHeight before being added to the preferred height.
                    bgRect.sizeDelta = new Vector2(tempTxt.rectTransform.sizeDelta.x + 70 + width, tempTxt.preferredHeight + heightOffset * percentOfHeight);  //设置聊天泡的大小   //聊天背景图动态适应
                    break;
                default:
                    bgRect.sizeDelta = new Vector2(tempTxt.rectTransform.sizeDelta.x + 50 + width, tempTxt.preferredHeight + heightOffset * percentOfHeight);  //设置聊天泡的大小   //聊天背景图动态适应
                    break;
            }
            // Type 0 bubbles sit at x -90 and others at x 90, each lifted 10 units above the
            // running total height.
            if (type == 0)
            {
                bgRect.anchoredPosition = new Vector3(-90, -(chatTotoalHeight - 10));    //设置聊天泡在prefab的位置
                tempTxt.rectTransform.anchoredPosition = new Vector2(-360, -37);
            }
            else
            {
                bgRect.anchoredPosition = new Vector3(90, -(chatTotoalHeight - 10));    //设置聊天泡在prefab的位置
                tempTxt.rectTransform.anchoredPosition = new Vector2(20, -10);
            }

        }
        else
        {
            // Short text hugs its preferred width plus 40 plus width; emoji bubbles scale the
            // whole preferred height by percentOfHeight and get no heightOffset.
            if (hasEmoji)
            {
                bgRect.sizeDelta = new Vector2(tempTxt.preferredWidth + 40 + width, tempTxt.preferredHeight * percentOfHeight);  //设置聊天泡的大小   //聊天背景图动态适应
                if (type == 0)
                {
                    bgRect.anchoredPosition = new Vector3(-90, -(chatTotoalHeight - 10));    //设置聊天泡在prefab的位置
                    tempTxt.rectTransform.anchoredPosition = new Vector2(-390, 15);
                }
                else
                {
                    bgRect.anchoredPosition = new Vector3(90, -(chatTotoalHeight - 10));    //设置聊天泡在prefab的位置
                    tempTxt.rectTransform.anchoredPosition = new Vector2(-10, 35);
                }
            }
            else
            {
                // Plain short text is the one layout placed at the exact running total, without
                // the 10-unit lift.
                bgRect.sizeDelta = new Vector2(tempTxt.preferredWidth + 40 + width, tempTxt.preferredHeight + heightOffset * percentOfHeight);  //设置聊天泡的大小   //聊天背景图动态适应
                if (type == 0)
                {
                    bgRect.anchoredPosition = new Vector3(-90, -(chatTotoalHeight));    //设置聊天泡在prefab的位置
                    tempTxt.rectTransform.anchoredPosition = new Vector2(-360, -37);
                }
                else
                {
                    bgRect.anchoredPosition = new Vector3(90, -(chatTotoalHeight));    //设置聊天泡在prefab的位置
                    tempTxt.rectTransform.anchoredPosition = new Vector2(20, -10);
                }
            }
        }
        // Emoji rows always take 110; other rows take text height plus heightOffset, PlayerHight
        // and 25, e.g. 24 + 30 + 40 + 25 = 119 for those sample values.
        if (hasEmoji)
        {
            chatStartHeight = 110;
        }
        else
        {
            chatStartHeight = tempTxt.preferredHeight + heightOffset + PlayerHight + 25;
        }
        chatTotoalHeight += chatStartHeight;
        // Content height follows the running total, and the time header is kept at half that
        // height minus 10.
        goContent.GetComponent<RectTransform>().sizeDelta = new Vector2(goContent.GetComponent<RectTransform>().sizeDelta.x, chatTotoalHeight);    //设置icon可移动区域
        _timeInfoRect.anchoredPosition = new Vector2(_timeInfoRect.anchoredPosition.x, goContent.GetComponent<RectTransform>().sizeDelta.y * 0.5f - 10);
        // Content taller than 461 is shifted up by the excess, e.g. a content 600 high is moved to
        // y 139.
        if (goContent.GetComponent<RectTransform>().rect.height > 461)//物体的高度满足滚动条高度时得出
        {
            float needMoveDis = goContent.GetComponent<RectTransform>().rect.height - 461;
            goContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(goContent.GetComponent<RectTransform>().rect.x, needMoveDis);
        }
        // Marks the emoji text mesh for rebuild after its text, size and position changed.
        tempTxt.SetVerticesDirty();
        isAddMessage = true;
    }
    /// <summary>
    /// Handles ComingBackToShowMsg raised by link clicks and returns true on every path, including
    /// empty args, non-VO data and team links without showData.
    /// </summary>
    bool PrivateMsgChatVOLink(object[] args)
    {
        if (args == null || args.Length < 1) { return true; }
        PrivateMsgChatVO _data = args[0] as PrivateMsgChatVO;
        if (_data == null) return true;

        switch (_data.chat.chatType)
        {
            case PChat_OneChat.ChatType.Challenge:
                // A challenge link only shows an accept notice built from the two nicknames.
                MessageBox.SendSimpleMsg(GameProxy.m_PlayerInfo.playervo.nickname + " 接受 " + _data.chat.friend.nickname + " 的挑战");
                break;
            case PChat_OneChat.ChatType.GroupTeam:
                DebugTool.LogGreen("GroupTeam()::" + (_data.chat.showData == null));
                if (_data.chat.showData == null) { return true; }
                // A team link acts by scene. From the yard or pet-walk scene it enters the team
                // dance with the map and team IDs. Inside the common dance scene it asks to join
                // the team and then forces the private chat closed. In other scenes nothing
                // happens.
                if (CommonDataMgr.IsCurSceneYard() || CommonDataMgr.IsCurSceneWalkPet())
                {
                    DebugTool.LogGreen("CommonDataMgr.ToCommonDance(new CommonDanceData()::");
                    CommonDataMgr.ToCommonDance(new CommonDanceData()
                    {
                        enterType = Enum_PetOutType.TeamDance,
                        showData = new proto.ChatData.ShowData()
                        {
                            map_id = _data.chat.showData.map_id,
                            team_id = _data.chat.showData.team_id,
                        },
                    });
                }
                else if (CommonDataMgr.IsCurSceneCommonDance())
                {
                    DebugTool.LogGreen("IsCurSceneCommonDance()::");
                    facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_EnterTeamByLink.ToString(), new object[]{
                        new proto.ChatData.ShowData()
                        {
                            map_id = _data.chat.showData.map_id,
                            team_id = _data.chat.showData.team_id,
                        }
                    }));
                    //点击链接后自动退出聊天
                    facade.DispatchEvent(new GameEvent(Event_Enum.PrivateChat_ClickLinkForceClose.ToString(), null));
                }
                break;
        }
        return true;
    }
    /// <summary>
    /// Shows the filtered text with a two-digit countdown from (60) to (01), one step per second,
    /// then restores the plain text and shows the refusal notice. The notice still appears if the
    /// bubble was destroyed in the meantime.
    /// </summary>
    IEnumerator IE_ChallengeCoolDown(EmojiChatText tx, string content)
    {
        if (ChatBase.WordFilter.FilterFn != null)
        {
            content = ChatBase.WordFilter.FilterFn(content);
        }
        int cnt = 60;
        while (cnt > 0)
        {
            if (tx != null)
            {
                tx.text = string.Format("{0}({1})", content, cnt.ToString("D2"));
            }
            yield return new WaitForSeconds(1f);
            cnt--;
        }
        if (tx != null)
        {
            tx.text = content;
        }
        MessageBox.SendSimpleMsg("好友拒绝了你的友谊战邀请");
    }
    void clickEmojiBtn_ShowEmojiPannel(GameObject go)
    {
        emojiPanel.SetActive(!emojiPanel.activeSelf);
    }
    /// <summary>
    /// Hides the emoji panel and reports typing as ended.
    /// </summary>
    void clickOutSideOF_Input(GameObject go)
    {
        emojiPanel.SetActive(false);
        facade.DispatchEvent(new GameEvent(Event_Enum.EnterChat_TypeWrite.ToString(), new object[] { false }));
    }
    void voiceTypeWriteEnd(GameObject go)
    {
        removeVoiceIcon();
    }
    void voiceTypeWriteStart(GameObject go)
    {
        showVoiceIcon();
    }
    void showVoiceIcon()
    {
        UI_VoiceIconCommand.Show();
    }
    void removeVoiceIcon()
    {
        UI_VoiceIconCommand.Hidden();
    }
    /// <summary>
    /// Refuses while the cooldown lock is set or the input is blank after trimming; both refusals
    /// return before the SDK text is cleared and the input re-enabled.
    /// </summary>
    void clickSendMsg(GameObject go)
    {
        try
        {
            if (sendLock == true)
            {
                MessageBox.SendSimpleMsg(_tipsTooFast);
                return;
            }
            else if (string.IsNullOrEmpty(inputText.text.Trim()))
            {
                MessageBox.SendSimpleMsg(_tipsMsgEmpty);
                return;
            }

            var str = this.inputText.text;

            // Sends the untrimmed text to the friend held by the detail proxy.
            PrivateChatDataMgr.SendMsgToFriend(TUIPrivateChatDetailProxy.initData.friend, str, PrivateChatDataMgr.SendMsgType.All);
            emojiPanel.SetActive(false);
            facade.DispatchEvent(new GameEvent(Event_Enum.EnterChat_TypeWrite.ToString(), new object[] { false }));
            // Locks sending and shows the count next to the label, first (2) and then (1).
            sendLock = true;
            int timeNumber = 2;
            _sendText.text = _labelSend + "(" + timeNumber + ")";
            // The first callback clears the lock and restores the plain label; the second lowers
            // the shown count by one each time it runs. The null checks cover the label being
            // destroyed before the timer fires.
            TimerMgr.Register("delayFiveSeconds", 2, () =>
            {
                sendLock = false;
                if (_sendText != null)
                    _sendText.text = _labelSend;
            }, () =>
            {
                timeNumber -= 1;
                if (_sendText != null)
                    _sendText.text = _labelSend + "(" + timeNumber + ")";
            }
            , null,
            1);
        }
        catch (Exception ex)
        {
            // Failures are only logged; execution continues to clear the SDK text and re-enable
            // the input.
            DebugTool.LogError("点击发送消息:: " + ex.Message);
        }
        SDK_PluginMgr.CleanOutputText();
        inputText.interactable = true;
    }

    /// <summary>
    /// Opens the emoji panel and reports typing as started.
    /// </summary>
    void toEmojiPannelShowOut(GameObject go)
    {
        emojiPanel.gameObject.SetActive(true);
        clickInputStart(null);
    }
    void clickInputStart(GameObject go)
    {
        DebugTool.LogYellow("开始输入内容");
        facade.DispatchEvent(new GameEvent(Event_Enum.EnterChat_TypeWrite.ToString(), new object[] { true }));
    }

    /// <summary>
    /// Removes the link handler added in GameAwake, so link events no longer reach a destroyed
    /// view.
    /// </summary>
    protected override void GameOnDestroy()
    {
        facade.RemoveEvent(Enum_ChatEvent.ComingBackToShowMsg.ToString(), PrivateMsgChatVOLink);
    }
}
