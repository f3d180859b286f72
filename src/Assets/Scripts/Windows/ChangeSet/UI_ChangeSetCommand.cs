/*
 * Routes the change-set command to its proxy: OnCreate builds a UI_ChangeSetProxy under this
 * command's NAME, and OnExecute later fetches that proxy by the same NAME and hands it the target
 * tag ids carried by the event.
 */
namespace melbeVo
{
    public class UI_ChangeSetCommand : CommandBasic
    {

        new public static string NAME { get { return CMD_Enum.UI_ChangeSet.ToString(); } }

        public UI_ChangeSetCommand()
            : base()
        {

        }

        protected override void OnExecute(IEvent evt)
        {
            // The payload must be an object array whose first element is an int array, or the
            // casts fail.
            object[] msgParams = (object[])evt.GetValue();
            changeSetProxy().InitTargetTag((int[])msgParams[0]);
        }

        protected override void OnDispose()
        {
        }

        private UI_ChangeSetProxy changeSetProxy()
        {
            return (UI_ChangeSetProxy)facade.GetProxy(NAME);
        }

        public override void OnCreate()
        {
            proxy = new UI_ChangeSetProxy(NAME);
        }
    }
}
