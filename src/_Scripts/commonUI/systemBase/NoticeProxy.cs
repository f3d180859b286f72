/*
 * First-in, first-out store of notice data.
 */
using melbeVo;
using System.Collections.Generic;

public class NoticeProxy : ProxyBasic
{
    private Queue<IData> datas = new Queue<IData>();

    public NoticeProxy(string NAME)
        : base(NAME)
    {
    }

    public override void OnCreate()
    {
    }

    public override void OnDispose()
    {
    }

    public bool HasData() {

        return datas.Count>0;
    }

    public override IData data
    {
        // Each read removes the oldest entry, so check HasData first; Queue.Dequeue throws on an
        // empty queue.
        get { return datas.Dequeue(); }
        set { datas.Enqueue(value); }
    }
}
