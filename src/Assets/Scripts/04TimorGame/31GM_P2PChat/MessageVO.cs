using proto;
using EmojiChat;
internal class MessageVO : IChatVO
{
    public HomeMessage msgData;
}
