
/*
 * Keeps a static show-or-hide flag for the yard pet, updated by the Pet_ShowOrHideYardPet event
 * between OnCreate and OnDispose.
 */
namespace melbeVo
{
    public class PetProxy : ProxyBasic
    {
        public static bool IsReadyToPlayHomeShow;
        public PetProxy(string NAME) : base(NAME)
        { }

        public static bool IsShowYardPet = true;

        public override void OnCreate()
        {
            facade.AddEvent(Event_Enum.Pet_ShowOrHideYardPet.ToString(), EventShowOrHideYardPet);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Pet_ShowOrHideYardPet.ToString(), EventShowOrHideYardPet);
        }

        private bool EventShowOrHideYardPet(object[] args)
        {
            // args[0] must be a boxed bool.
            var showYardPet = (bool)args[0];
            IsShowYardPet = showYardPet;
            return true;
        }

    }
}
