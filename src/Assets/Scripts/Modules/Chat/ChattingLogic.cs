/*
 * Chat box for world chat and its subclasses. UI parts are found lazily by path under Root and
 * cached. AnalySysMsg picks the left or right bubble and decides whether to add a link. ReadTalk
 * clones that bubble into the scroll content, filters the text, wires name and link clicks to
 * facade events, colours the text by the last setSex call, and stacks each message below the
 * previous one by growing chatTotoalHeight. EmojiChatText keeps the href of the first link in its
 * text and fires onHrefClick with it when clicked.
 */
using System.Text.RegularExpressions;
using EmojiChat;
using melbeVo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 聊天消息的类别 (各聊天界面叫法不同): 自己的, 别人的, 系统的, GM 的
/// </summary>
public enum Enum_ChatType
{
    /// <summary>
    /// Aliases share values, so Self, myself and OWNER compare equal; SELF (2) and OTHERER (3) are
    /// values distinct from Self and Other.
    /// </summary>
    Self = 0, myself = Self, OWNER = Self,
    Other = 1, other = Other, RECEIVE = Other,
    SELF = 2,
    OTHERER = 3,
}

/// <summary>
/// 聊天泡的配色: 男 (蓝) / 女 (红)
/// </summary>
public enum Enum_ChatSex
{
    boy = 0, BoyGirl = boy,
    girl = 1, GirlBoy = girl,
}

public enum Enum_ChatEvent
{
    /// <summary> 点了发言人的名字 (玩家 id) </summary>
    OnClickChaterNameEvent,
    /// <summary> 点了消息里的链接 (消息数据) </summary>
    ComingBackToShowMsg,
}

public enum Enum_ChatChannelItem_Event
{
    /// <summary> 打开频道列表 </summary>
    Btn_Channel_Click,
    /// <summary> 选了一个频道 (房间号) </summary>
    UI_ChannelItem_Click,
}

/// <summary>
/// 世界聊天一条消息带的组队信息
/// </summary>
public class ChatVO : IChatVO
{
    /// <summary>
    /// A non-zero value makes AnalySysMsg ask ReadTalk to turn the message into a team link.
    /// </summary>
    public uint teamID;
    /// <summary>
    /// This is parsed with uint.Parse only when the link is clicked.
    /// </summary>
    public string mapID;
}

/// <summary>
/// 聊天框: 输入框, 发送, 表情面板, 消息列表; AnalySysMsg 按消息类别选聊天泡模板交给 ReadTalk 显示.
/// 本类显示世界聊天 (部件在根下), 留言板和私聊的子类自己显示 (部件在 UI/message 下)
/// </summary>
public class ChattingLogic : ChatBase
{
    protected Enum_ChatSex _sex = Enum_ChatSex.boy;
    protected float wid;
    protected float width = 20f;
    protected float heightOffset = 20f;
    protected float percentOfHeight = 1f;
    protected float chatTotoalHeight;
    protected float PlayerHight = 30f;
    protected bool isAddMessage;
    protected GameObject tempGo;
    protected EmojiChatText tempTxt;
    protected Color BlueColor = new Color(0.2f, 0.45f, 0.85f, 1f);
    protected Color RedColor = new Color(0.9f, 0.3f, 0.45f, 1f);

    private GameObject _emojiPanel;
    private Button _emojiButton;
    private Button _sendBtn;
    private InputField _inputText;
    private GameObject _goContent;
    private GameObject _goprefabLeft;
    private GameObject _goprefabRight;
    private Sprite[] _chatItemBg;

    /// <summary>
    /// This is an exact type check, so every subclass, at any depth, looks for parts under the
    /// UI/message/ prefix.
    /// </summary>
    private string Root { get { return GetType() == typeof(ChattingLogic) ? string.Empty : "UI/message/"; } }

    /// <summary>
    /// The part is searched for only while the cached reference is null; after that the cached
    /// component is returned.
    /// </summary>
    private T Part<T>(ref T part, string path) where T : Component
    {
        if (part == null)
        {
            part = transform.FindChild(Root + path).GetComponent<T>();
        }
        return part;
    }

    private GameObject Part(ref GameObject part, string path)
    {
        if (part == null)
        {
            part = transform.FindChild(Root + path).gameObject;
        }
        return part;
    }

    public GameObject emojiPanel { get { return Part(ref _emojiPanel, "EmojiPanel"); } }
    public Button emojiButton { get { return Part(ref _emojiButton, "Down/EmojiButton"); } }
    public Button sendBtn { get { return Part(ref _sendBtn, "Down/SendButton"); } }
    public InputField inputText { get { return Part(ref _inputText, "Down/InputField"); } }
    /// <summary>
    /// The content paths differ: "Scroll View" with a space for this class, "ScrollView" for
    /// subclasses.
    /// </summary>
    protected GameObject goContent { get { return Part(ref _goContent, GetType() == typeof(ChattingLogic) ? "Scroll View/Viewport/Content" : "ScrollView/Viewport/Content"); } }
    protected GameObject goprefab_left { get { return Part(ref _goprefabLeft, "ItemLeft"); } }
    protected GameObject goprefab_right { get { return Part(ref _goprefabRight, "ItemRight"); } }
    /// <summary>
    /// Not cached: each access calls Resources.Load again.
    /// </summary>
    protected TextAsset emojitxt { get { return Resources.Load<TextAsset>("emoji"); } }

    /// <summary> 聊天泡底图: 男, 女 (按 proto.SEX - 1 取) </summary>
    protected Sprite[] chatItemBg
    {
        get
        {
            if (_chatItemBg == null)
            {
                // Index 0 is the boy bubble and index 1 the girl bubble.
                _chatItemBg = new Sprite[] { Resources.Load<Sprite>("chat_bubble_boy"), Resources.Load<Sprite>("chat_bubble_girl") };
            }
            return _chatItemBg;
        }
    }

    protected override void GameAwake()
    {
        // The field is static, so one emoji table is shared by every EmojiChatText.
        EmojiChatText.emojitxt_text = emojitxt;
    }

    protected override void GameStart()
    {
        emojiPanel.SetActive(false);
        foreach (Button btn in emojiPanel.GetComponentsInChildren<Button>(true))
        {
            // This assigns with =, replacing any earlier click handler on these buttons; the
            // toggle and channel buttons below use += instead.
            UGUIEventListener.Get(btn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick = ClickEmojiBtns;
        }
        UGUIEventListener.Get(emojiButton.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += go => emojiPanel.SetActive(!emojiPanel.activeSelf);
        // The channel button is looked up at the root without the Root prefix, even in subclasses.
        UGUIEventListener.Get(transform.FindChild("changeChannelBtn").gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick +=
            go => facade.DispatchEvent(new GameEvent(Enum_ChatChannelItem_Event.Btn_Channel_Click.ToString()));
    }

    /// <summary>
    /// 选了一个表情: 把表情码 [n] 加进输入框
    /// </summary>
    protected void ClickEmojiBtns(GameObject go)
    {
        // The code is the button's sibling index, so the order of buttons in the panel defines the
        // codes; the third button appends "[2]".
        inputText.text += "[" + go.transform.GetSiblingIndex() + "]";
    }

    /// <summary>
    /// 以表情码 [n] 开头的是表情消息
    /// </summary>
    protected bool HasEmoji(string text)
    {
        // Only a code at the very start counts: "[3]hi" is an emoji message, "hi[3]" is not.
        return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"^\[\d+\]");
    }

    /// <summary>
    /// 整条文字做成可点的链接
    /// </summary>
    public string CreateLink(string text)
    {
        return "<a href=link>" + text + "</a>";
    }

    /// <summary>
    /// isMyMsg is ignored; the sex applies to every message drawn afterwards until it is changed.
    /// </summary>
    public void setSex(Enum_ChatSex sex, bool isMyMsg)
    {
        _sex = sex;
    }

    /// <summary>
    /// 打开频道列表
    /// </summary>
    public void showChannelList()
    {
        transform.FindChild("UI_Chat_ChannelList").gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示一条消息: 自己的用右边的聊天泡, 其它的用左边的
    /// </summary>
    public void AnalySysMsg(Enum_ChatType type, string nickname, uint playerid, string text, IChatVO data = null)
    {
        ChatVO vo = data as ChatVO;
        // Only Self and its aliases use the right bubble; Other, SELF and OTHERER all use the left
        // one.
        GameObject prefab = type == Enum_ChatType.Self ? goprefab_right : goprefab_left;
        // A link is added only when data is a ChatVO with a non-zero teamID.
        ReadTalk(prefab, text, nickname, playerid, (int)type, data, vo != null && vo.teamID != 0);
    }

    /// <summary>
    /// 世界聊天的一条: 名字 (别人的可点, 看资料), 文字 (组队消息可点链接进队), 按性别上色, 排在列表末尾
    /// </summary>
    protected virtual void ReadTalk(GameObject go, string text, string nickname, uint playerid, int type, IChatVO data, bool addLink = false)
    {
        if (WordFilter.FilterFn != null)
        {
            // Filtering runs before the emoji test and the link wrapping, so both see the filtered
            // text.
            text = WordFilter.FilterFn(text);
        }
        tempGo = Instantiate(go);
        // Passing false keeps the prefab's local layout instead of its world position.
        tempGo.transform.SetParent(goContent.transform, false);
        tempGo.SetActive(true);

        Text nameText = tempGo.transform.FindChild("Name").GetComponent<Text>();
        nameText.text = nickname;
        // Only Other-type messages get a clickable name; Self, SELF and OTHERER names are not
        // clickable.
        if (type == (int)Enum_ChatType.Other)
        {
            UGUIEventListener.Get(nameText.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick =
                x => facade.DispatchEvent(new GameEvent(Enum_ChatEvent.OnClickChaterNameEvent.ToString(), playerid));
        }

        tempTxt = tempGo.transform.FindChild("Text").GetComponent<EmojiChatText>();
        tempTxt.isEmoji = HasEmoji(text);
        tempTxt.text = addLink ? CreateLink(text) : text;
        ChatVO vo = data as ChatVO;
        if (addLink)
        {
            tempTxt.raycastTarget = true;
            // vo is read when the link is clicked; AnalySysMsg passes addLink true only together
            // with a ChatVO.
            tempTxt.onHrefClick.AddListener(href => facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_EnterTeamByLink.ToString(),
                new proto.ChatData.ShowData { team_id = vo.teamID, map_id = uint.Parse(vo.mapID) })));
        }
        // Types SELF (2) and OTHERER (3) keep the prefab's own text colour.
        if (type <= (int)Enum_ChatType.Other)
        {
            tempTxt.color = _sex == Enum_ChatSex.boy ? BlueColor : RedColor;
        }

        // An emoji message takes 100 + 20 * 1 = 120 units; a text message takes its preferred
        // height plus 20.
        float height = (tempTxt.isEmoji ? 100f : tempTxt.preferredHeight) + heightOffset * percentOfHeight;
        RectTransform itemRect = tempGo.GetComponent<RectTransform>();
        // Each item is placed at the running total before the total grows. The first sits at 0; if
        // it is 120 tall, the next sits at -120 and the content becomes 120 high.
        itemRect.anchoredPosition = new Vector2(itemRect.anchoredPosition.x, -chatTotoalHeight);
        chatTotoalHeight += height;
        RectTransform contentRect = goContent.GetComponent<RectTransform>();
        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, chatTotoalHeight);
        // This calls EmojiChatText's own link rescan; the text setter above has already run it
        // once.
        tempTxt.SetVerticesDirty();
        isAddMessage = true;
    }
}

namespace EmojiChat
{
    /// <summary>
    /// 一条聊天消息带的数据
    /// </summary>
    public interface IChatVO
    {
    }

    /// <summary>
    /// 聊天文字: 以表情码开头的是表情 (isEmoji), &lt;a href=...&gt;...&lt;/a&gt; 是可点的链接, 点中时 onHrefClick 带上 href
    /// </summary>
    public class EmojiChatText : Text, IPointerClickHandler
    {
        public class HrefClickEvent : UnityEvent<string>
        {
        }

        /// <summary> 表情表 </summary>
        public static TextAsset emojitxt_text;

        public bool isEmoji;
        public HrefClickEvent onHrefClick = new HrefClickEvent();
        private string _href;

        public override string text
        {
            get { return base.text; }
            set
            {
                base.text = value;
                SetVerticesDirty();
            }
        }

        /// <summary>
        /// 文字变了: 重新找出其中的链接
        /// </summary>
        public void SetVerticesDirty()
        {
            // Only the first link tag is used, and the href is everything up to the next '>'; "<a
            // href=link>" gives "link".
            Match m = Regex.Match(base.text, @"<a href=([^>]*)>");
            _href = m.Success ? m.Groups[1].Value : null;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks on text with no link are ignored; ReadTalk turns on raycastTarget only for
            // linked text.
            if (_href != null)
            {
                onHrefClick.Invoke(_href);
            }
        }
    }
}
