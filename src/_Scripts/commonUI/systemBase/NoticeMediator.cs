/*
 * Drives a Notice view from the NoticeProxy queue. When the view reports that a notice has
 * finished, the next queued entry is played. canExecute turns true again only once the queue is
 * empty.
 */
using System;
using UnityEngine;
using melbeVo;

public class NoticeMediator : MediatorBasic
{
    
    private Notice _notice;
    private NoticeProxy _proxy;

    public static bool canExecute = true;

    public NoticeMediator(ViewBasic view,string NAME)
        : base(view, NAME)
    {
        _notice = view as Notice;
    }

    protected override void OnCreate()
    {
        // Registers the finish callback in a static slot on NoticeFlow, so only the most recently
        // created mediator receives it.
        NoticeFlow.noticeFinish = new Action(OnPlayNoticeFinish);
    }

    private void OnPlayNoticeFinish()
    {
        canExecute = !_proxy.HasData();

        if (_proxy.HasData())
        {
            execute(_proxy);
        }
    }

    protected override void OnDispose()
    {
    }

    public override void execute(IProxy proxy)
    {
        _proxy = (NoticeProxy)proxy;
        // Reading data removes one entry from the queue, so each execute consumes exactly one
        // notice.
        _notice.InitData(_proxy.data);
    }

    public override void Show()
    {
    }
}
