/*
 * Command for the Story2 scene: creating it registers a Story2Proxy under the command name, and
 * the first execute builds the Story2Scene and binds it to a HomeMediator.
 */
using UnityEngine;


namespace melbeVo
{
	public class Story2Command : CommandBasic
	{
		public static string NAME
		{
			get	{	return CMD_Enum.Story2.ToString(); }
		}
		
		Story2Scene _scene = null;

		public override void OnCreate ()
		{
			proxy = new Story2Proxy(NAME);
		}
		
		protected override void OnExecute (IEvent evt)
		{
			// Later executes reuse the scene and mediator already built.
			if (_scene == null)
			{
				_scene = UGUItools.createCompByName<Story2Scene>("Story2Scene", null, true, false);
                mediator = new HomeMediator(_scene, NAME);
            }
        }

        protected override void OnDispose()
        {

        }
	}
}
