/*
 * Handles a notice request by queueing its text in NoticeProxy. Only when no notice is playing
 * does it build or reuse the Notice view and mediator to show the next entry. While a notice is
 * playing, new texts just wait in the queue for the mediator to play later.
 */
using UnityEngine;
using melbeVo;

public class NoticeCommand : CommandBasic
{

    Notice view;

    public NoticeCommand() { }
    public static string NAME
    {
        get
        {
            return CMD_Enum.Notice.ToString();
        }
    }

    protected override void OnExecute(IEvent evt)
    {

        INoticeVO noteVO = new NoteVO();
        // Expects the event value to be an object array whose first element is the text. The
        // proxy's data setter enqueues, so this adds the notice to the queue.
        noteVO.content = ((object[])evt.GetValue())[0] as string;
        proxy.data = (IData)noteVO;

        if (NoticeMediator.canExecute)
        {

            // Cleared before the asynchronous prefab load, so sends arriving during loading are
            // only queued.
            NoticeMediator.canExecute = false;

            if (mediator == null)
            {

                UGUItools.LoadAssetByAssetBundle(Enum_Bundle.ui_bundle.ToString(), "UI_Notice", (GameObject back) =>
                {

                    view = UGUItools.createCompByPrefab<Notice>(back, GameConfig.ROOT_CANVAS.gameObject);

                    // Places the popup at y 400 on the root canvas and keeps its x.
                    view.transform.localPosition = new Vector3(view.transform.localPosition.x, 400f, 0);

                    mediator = new NoticeMediator(view, NAME);
                    mediator.execute(proxy);

                });
            }
            else
            {
                mediator.Show();
                mediator.execute(proxy);
            }
        }


    }


    public override void OnCreate()
    {
        // keep and a single proxy let the queue survive across executions.
        keep = true;

        proxy = new NoticeProxy(NAME);
    }

    protected override void OnDispose()
    {

    }
}
