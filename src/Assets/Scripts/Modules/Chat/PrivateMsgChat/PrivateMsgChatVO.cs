/*
 * Carries one received private chat message as chat item data for the emoji chat view.
 */
using proto;

public class PrivateMsgChatVO : IChatVO
{
    public PChat_OneChat chat;
}
