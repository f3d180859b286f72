
/*
 * Mediator for the UI_YardCloth view: it sets isWindow to false and, while it is created, hides
 * the view whenever YardCloth_HideYardCloth is dispatched, whatever the arguments.
 */
namespace melbeVo
{
	public class UI_YardClothMediator
		:MediatorBasic
	{
		
		private UI_YardCloth m_view;
		public UI_YardClothMediator(ViewBasic view, string NAME)
			:base(view, NAME)
		{
			m_view = view as UI_YardCloth;
		}
		
		protected override void OnCreate ()
		{
			isWindow = false;
			facade.AddEvent(Event_Enum.YardCloth_HideYardCloth.ToString(), ShowOrHideYardCloth);
		}
		
		protected override void OnDispose ()
		{
			facade.RemoveEvent(Event_Enum.YardCloth_HideYardCloth.ToString(), ShowOrHideYardCloth);
		}
			
		private bool ShowOrHideYardCloth(object[] args)
		{
			UIHelper.SetActive(false, m_view.gameObject);
			return true;
		}
	}
}
