/*
 * Drives a message-board chat view built on ChattingLogic: it wires the input, send, emoji and
 * voice controls and turns server HomeMessage lists into chat rows. Lists arrive through
 * ReadOutMsg, which starts a coroutine that skips messages already shown, routes each new one
 * through pushinMsg and the inherited AnalySysMsg, and then scrolls the list. ReadTalk builds one
 * row by cloning a row prefab, filling date, head and text, and picking layout and colours from
 * emoji content and sex. Sending goes through UI_MessageChatProxy and then locks the send button
 * for a five-second countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;
using proto;
using melbeVo.Utils;
public class MessageChat : ChattingLogic {

    /// <summary>
    /// Set after each send and cleared by the five-second timer; while it is set, clicking Send
    /// only shows the too-fast tip.
    /// </summary>
    bool sendLock = false;
    GameObject _voiceBtn;
    ScrollRect _scrollRect;
    Text _sendText;

    /// <summary>
    /// Plain Send label, restored when the countdown ends and used as the countdown prefix, for
    /// example label(5).
    /// </summary>
    string _labelSend;
    string _tipsTooFast,_tipsMsgEmpty;

    /// <summary>
    /// Hands the view's emoji text to EmojiChatText's static field and caches the scroll view that
    /// is moved after each batch of messages.
    /// </summary>
    protected override void GameAwake()
    {
        EmojiChatText.emojitxt_text = emojitxt;
        _scrollRect = transform.FindChild("UI/message/ScrollView").GetComponent<ScrollRect>();
    }

    protected override void GameStart()
    {
        // The emoji panel starts hidden; every emoji button under it, inactive ones included, gets
        // the click handler with the button sound.
        emojiPanel.SetActive(false);
        Button[] all = emojiPanel.GetComponentsInChildren<Button>(true);
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] == null)
                continue;
            GameObject btnGo = all[i].gameObject;
            UGUIEventListener.Get(btnGo, Enum_SoundEffect_UI.anniu.ToString())
             .onClick = ClickEmojiBtns;
        }

        // With the viewport image as a raycast target, pointer events over empty parts of the list
        // are caught.
        transform.FindChild("UI/message/ScrollView/Viewport").GetComponent<Image>().raycastTarget = true;

        // Emptying the input field also clears the SDK plugin's output text.
        inputText.onValueChanged.AddListener((string a)=> {
            if (inputText.text.Length < 1)
            {
                SDK_PluginMgr.CleanOutputText();
            }
        });

        _voiceBtn = transform.FindChild("UI/message/Down/VoiceButton").gameObject;
        _labelSend = ConvertDataMgr.GetTextByID("23");
        _sendText = sendBtn.GetComponentInChildren<Text>();
        _sendText.text = _labelSend;

        UGUIEventListener.Get(inputText.gameObject, Enum_SoundEffect_UI.anniu.ToString())
             .onClick = clickInputStart;

        UGUIEventListener.Get(emojiButton.gameObject, Enum_SoundEffect_UI.anniu.ToString())
            .onClick = clickEmojiBtn_ShowEmojiPannel;

        UGUIEventListener.Get(sendBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString())
            .onClick = clickSendMsg;

        // The voice button shows the voice icon while pressed and hides it on release.
        UGUIEventListener.Get(_voiceBtn, Enum_SoundEffect_UI.anniu.ToString())
            .onDown = voiceTypeWriteStart;

        UGUIEventListener.Get(_voiceBtn, Enum_SoundEffect_UI.anniu.ToString())
            .onUp = voiceTypeWriteEnd;

        _tipsTooFast = ConvertDataMgr.GetTextByID("171");
        _tipsMsgEmpty = ConvertDataMgr.GetTextByID("172");

        //文本输入管理
        Text _placeholderText =  inputText.transform.FindChild("Placeholder").GetComponent<Text>();
        // Registers the input field and its placeholder with the SDK plugin, whose output text
        // CleanOutputText clears after sends and on empty input.
        SDK_PluginMgr.setOutputText(inputText, _placeholderText);

        //* Localization Config
        string key3_sendbtn = ConvertDataMgr.GetTextByID("1732");
        string key3_inputcue = ConvertDataMgr.GetTextByID("1735");
        transform.FindChild("UI/message/Down/SendButton/Text").GetComponent<Text>().text = key3_sendbtn;
        transform.FindChild("UI/message/Down/InputField/Placeholder").GetComponent<Text>().text = key3_inputcue;

        //解决copy别的预制体，font material 使用错乱的情况,根据当前字体重新设置材质
        GameObject go = MonoBehaviour.Instantiate(goprefab_left);
        EmojiChatText ect = go.transform.FindChild("Text").GetComponent<EmojiChatText>();
        ect.text = "[0]";
        go.transform.SetParent(this.transform);
        Material md = ect.material;
        go.transform.localScale = UnityEngine.Vector2.one;
        go.transform.localPosition = UnityEngine.Vector2.zero;
        go.SetActive(false);
        ShaderTools.SpecifyShader(md, md.shader.name);
    }

    protected override void GameOnDestroy()
    {
    }

    /// <summary>
    /// Builds one chat row from the given row prefab. type 0 flips the head icon and places the
    /// text at x 460, while any other type uses x 106. addLink is ignored, and data is read as a
    /// MessageVO without a check.
    /// </summary>
    protected override void ReadTalk(GameObject go, string text, string nickname, uint playerid, int type, IChatVO data, bool addLink = false)
    {
        DebugTool.Log("ReadTalk::"+text);
        addLink = false;
        MessageVO _data = data as MessageVO;
        _data.msgData.sex = ConvertDataMgr.CheckSex(_data.msgData.sex);
        GameObject item = MonoBehaviour.Instantiate(go);
        item.transform.SetParent(goContent.transform);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, 0);
        EmojiChatText date = item.transform.FindChild("date").GetComponent<EmojiChatText>();
        System.DateTime date_time = UIHelper.Timestamp2DateTime(_data.msgData.time);
        // Text 900 is the date format, given month then day; for English the two are swapped, so a
        // message from 3 July passes (7, 3) normally and (3, 7) in English.
        string schedule_date = string.Format(ConvertDataMgr.GetTextByID("900"),date_time.Month,date_time.Day);
        if(GameConfig.LANGUAGE_SETTING == Enum_Language.English)
            schedule_date = string.Format(ConvertDataMgr.GetTextByID("900"),date_time.Day,date_time.Month);
        date.text = schedule_date;

        Transform _head = item.transform.FindChild("Head");
        // The head is filled once its nested prefab child is available, using the message's sex,
        // nickname, level, arena grade and head URL.
        PrefabInPrefab.GetChild(_head, (x) =>
        {
            UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData()
            {
                sex = _data.msgData.sex,
                nickname = _data.msgData.nickname,
                lev = _data.msgData.lev,
                useRichBkg = true,
                arenaDegree = _data.msgData.arena_grade,
                flipIcon = type == 0 ? true : false,
                headurl = ConvertDataMgr.CheckHeadUrl(_data.msgData.headurl)
            });
        });

        EmojiChatText mine = item.transform.FindChild("Text2").GetComponent<EmojiChatText>();
        EmojiChatText other = item.transform.FindChild("Text").GetComponent<EmojiChatText>();

        // Incoming text passes through the word filter only when one is set.
        if (WordFilter.FilterFn != null)
        {
            text = WordFilter.FilterFn(text);
        }

        string local = text;
        string other_local = string.Empty;

        // Text2 is always emptied, so only the Text child shows the message.
        mine.text = other_local;

        bool isValideEmojiMsg = HasEmoji(local);
        
        // For an emoji message everything after the first ']' is cut, so "[12]hello" becomes
        // "[12]"; the check is repeated on the cut text to choose the layout.
        if (isValideEmojiMsg)
        {
            local = local.Substring(0, local.IndexOf(']') + 1);
        }

        bool isEmojiMsg = HasEmoji(local);
        if (isEmojiMsg)
        {
            // Emoji rows sit 10 units up with an 80-point font, and plain rows sit 10 units down
            // with a 20-point font.
            if (type == 0)
                other.rectTransform.anchoredPosition = new UnityEngine.Vector2(460, 10);
            else
                other.rectTransform.anchoredPosition = new UnityEngine.Vector2(106, 10);

            other.fontSize = 80;
            other.isEmoji = true;
        }
        else
        {
            
            if (type == 0)
                other.rectTransform.anchoredPosition = new UnityEngine.Vector2(460, -10);
            else
                other.rectTransform.anchoredPosition = new UnityEngine.Vector2(106, -10);

            other.fontSize = 20;
            other.isEmoji = false;
        }
        other.text = local;

        Image bkg = item.transform.FindChild("Bkg").GetComponent<Image>();
        // The sex value's hash code minus one indexes chatItemBg, so the first sprite belongs to
        // the value whose hash code is 1.
        bkg.overrideSprite = chatItemBg[_data.msgData.sex.GetHashCode() - 1];
        // BOY colours the text, Text2 and date blue; any other value colours them red.
        if (_data.msgData.sex == SEX.BOY)
        {
            other.color = BlueColor;
            mine.color = BlueColor;
            date.color = BlueColor;
        }
        else
        {
            other.color = RedColor;
            mine.color = RedColor;
            date.color = RedColor;
        }
        item.SetActive(true);
        // Marking the vertices dirty makes the text mesh rebuild after the emoji flag and font
        // size change; isAddMessage records that a row was added.
        other.SetVerticesDirty();
        isAddMessage = true;
    }

    void ToBottom()
    {
        // Tweens the vertical scrollbar from its current value to 0 over 0.2 seconds; iTween calls
        // OniTweenUpdate by name with each value, so that method name must stay as it is.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", _scrollRect.verticalScrollbar.value, "to", 0, "time", 0.2f, "onupdate", "OniTweenUpdate"));
    }

    void OniTweenUpdate(float val)
    {
        // This guard stops the tween from writing to the scrollbar once the scroll view reference
        // is null.
        if (_scrollRect != null)
        {
            _scrollRect.verticalScrollbar.value = val;
        }
    }

    private void clickEmojiBtn_ShowEmojiPannel(GameObject go)
    {
        emojiPanel.SetActive(!emojiPanel.activeSelf);
    }

    public void ReadOutMsg(List<HomeMessage> chatdataFromServer)
    {
        // The coroutine is started by name on this component; each list starts its own run.
        StartCoroutine("yieldRun", chatdataFromServer);
    }

    /// <summary>
    /// Keys of messages already shown, in the form nickname_time, kept for the view's lifetime so
    /// repeated fetches add only new messages.
    /// </summary>
    List<string> list = new List<string>();

    IEnumerator yieldRun(List<HomeMessage> chatdataFromServer)
    {
        int cnt = 0;
        // An empty key list marks the first batch: that batch sets the scrollbar straight to 0,
        // while later batches tween there.
        bool firstFill = list.Count <= 0;

        foreach (HomeMessage msgData in chatdataFromServer)
        {
            string key = msgData.nickname + "_" + msgData.time;
            // Duplicates within a batch or against earlier batches are skipped, and two messages
            // with the same nickname and time count as one.
            if (!list.Contains(key))
            {
                list.Add(key);

                pushinMsg(msgData);

                //每4条分一帧
                cnt++;
                // Yields after every fourth new message, so 10 new messages yield after the 4th
                // and the 8th, then once more below.
                if (cnt % 4 == 0)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        // One more frame passes after the last row is added before the scrollbar is set.
        yield return new WaitForEndOfFrame();

        if (firstFill)
        {
            _scrollRect.verticalScrollbar.value = 0;
        }
        else
        {
            ToBottom();
        }
    }

    void pushinMsg(HomeMessage msgData)
    {
        // A message whose id equals the local player's id is shown as the player's own; the whole
        // message goes along wrapped in a MessageVO.
        if (msgData.id == GameProxy.m_PlayerInfo.playervo.id)
        {
            AnalySysMsg(Enum_ChatType.myself, msgData.nickname, msgData.id, msgData.text, new MessageVO() { msgData = msgData });
        }
        else
        {
            AnalySysMsg(Enum_ChatType.other, msgData.nickname, msgData.id, msgData.text, new MessageVO() { msgData = msgData });
        }
    }

    private void clickOutSideOF_Input(GameObject go)
    {
        emojiPanel.SetActive(false);
        // Closes the emoji panel and dispatches the typing event with false, as sending does.
        facade.DispatchEvent(new GameEvent(Event_Enum.EnterChat_TypeWrite.ToString(), false));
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
    /// Sends the input text to the player in UI_EmailProxy.msgChatPlayerID. The lock is checked
    /// before whitespace-only input. Both early returns skip the plugin cleanup at the end, which
    /// runs only after a send or an exception.
    /// </summary>
    void clickSendMsg(GameObject go)
    {
        try
        {
            if (sendLock)
            {
                MessageBox.SendSimpleMsg(_tipsTooFast);
                return;
            }

            if (string.IsNullOrEmpty(inputText.text.Trim()))
            {
                MessageBox.SendSimpleMsg(_tipsMsgEmpty);
                return;
            }

            uint playerid = UI_EmailProxy.msgChatPlayerID;
            string content = inputText.text;
            UI_MessageChatProxy.proxy.toSend_Msg(playerid, content);
            emojiPanel.SetActive(false);
            facade.DispatchEvent(new GameEvent(Event_Enum.EnterChat_TypeWrite.ToString(), false));

            sendLock = true;
            // The label shows a countdown: it starts as label(5), the second callback given to
            // TimerMgr lowers the number by one and rewrites the label, and the first callback
            // clears the lock and restores the plain label.
            int timeNumber = 5;
            _sendText.text = _labelSend + "(" + timeNumber + ")";
            TimerMgr.Register("delayFiveSeconds", 5, () =>
            {
                sendLock = false;
                // The null checks keep both callbacks from writing to a label that was destroyed
                // before they ran.
                if (_sendText != null)
                {
                    _sendText.text = _labelSend;
                }
            }, () =>
            {
                timeNumber--;
                if (_sendText != null)
                {
                    _sendText.text = _labelSend + "(" + timeNumber + ")";
                }
            }, null, 1);
        }
        catch (Exception e)
        {
            DebugTool.LogError("点击发送消息:: " + e.Message);
        }

        SDK_PluginMgr.CleanOutputText();
        inputText.interactable = true;
    }

    /// <summary>
    /// Opens the emoji panel and raises the typing event exactly as clicking the input does.
    /// </summary>
    void toEmojiPannelShowOut(GameObject go)
    {
        emojiPanel.gameObject.SetActive(true);
        clickInputStart(null);
    }

    void clickInputStart(GameObject go)
    {
        DebugTool.LogYellow("开始输入内容");
        // Dispatches EnterChat_TypeWrite with true; the closing paths dispatch it with false.
        facade.DispatchEvent(new GameEvent(Event_Enum.EnterChat_TypeWrite.ToString(), true));
    }

    /// <summary>
    /// Same empty-input check as the listener added in GameStart.
    /// </summary>
    void aiv(string a)
    {
        if (inputText.text.Length < 1)
        {
            SDK_PluginMgr.CleanOutputText();
        }
    }
}
