/*
 * Wraps a server HomeMessage so it can travel as an IChatVO; ReadTalk casts it back.
 */
using proto;
internal class MessageVO : IChatVO
{
    public HomeMessage msgData;
}
