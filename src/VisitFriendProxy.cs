/*
 * Holds shared state for a friend visit. The friend id and Friend data, and the current pet layer,
 * are static, so they live beyond any one proxy instance. The per-instance pet-hit flag is reset
 * on create and on dispose. The scene points manager exists only after InitScenePoints is called.
 */
namespace melbeVo
{
    using proto;
    using UnityEngine;

    public class VisitFriendProxy : ProxyBasic
    {
        // Methods
        public VisitFriendProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {
            m_PetHitReached = false;
        }

        public override void OnDispose()
        {
            m_PetHitReached = false;
        }

        /// <summary>
        /// Stores the layer and then tells listeners to refresh the pet, so they read the new
        /// CurPetLayer.
        /// </summary>
        public void SwitchPetLayer(Enum_Layer layer)
        {
            CurPetLayer = layer;
            facade.DispatchEvent(new GameEvent(Event_Enum.VisitFriend_RefreshPet.ToString()));
        }

        // Properties
        public static Enum_Layer CurPetLayer = Enum_Layer.pet1;

        /// <summary>
        /// Returns null until InitScenePoints has run.
        /// </summary>
        public ScenePointsMgr GetScenePointsMgr
        {
            get
            {
                return this.scenePointsMgr;
            }
        }

        public const Enum_Bundle sceneBundle = Enum_Bundle.mainscene_bundle;
        public const string scenePrefab = "Mainscene_001";
        /// <summary>
        /// Filled by VisitFriendScene when a query reply arrives whose id matches _friendId.
        /// </summary>
        public static Friend _friend;
        /// <summary>
        /// Must be set before the scene starts, because the scene sends it in the friend query and
        /// compares replies against it.
        /// </summary>
        public static uint _friendId;
        public bool m_PetHitReached;
        private ScenePointsMgr scenePointsMgr;

        /// <summary>
        /// Each call replaces the manager with a fresh one.
        /// </summary>
        public void InitScenePoints()
        {
            scenePointsMgr = new ScenePointsMgr();
            scenePointsMgr.InitPoints();
        }
    }
}
