/*
 * Static level-up state shared across the view, command and other code, including the pending pet
 * level-up flag and the old fight attributes IE_FillPet shows. Construction and disposal clear
 * m_IsLevUping.
 */
using UnityEngine;

 
namespace melbeVo
{
    public class UI_LevUpProxy : ProxyBasic
    {
        public static bool m_IsLevUping;


        public static bool m_PlayerLevUpDirty;
        public static bool m_PetLevUpDirty;

        public static uint m_OldPetID;
        /// <summary>
        /// Shown as the left-hand "before" column of the pet attribute panel.
        /// </summary>
        public static proto.FightAttr m_OldFightAttr;

        public UI_LevUpProxy( string NAME)
            : base( NAME )
        {
            m_IsLevUping = false;
        }

        public override void OnCreate()
        {

        }

        public override void OnDispose() {
            m_IsLevUping = false;
        }

        /// <summary>
        /// Set while the click-to-home prompt is showing; cleared when the window closes normally.
        /// </summary>
        public static bool m_HaveOtherSceneGuide = false;

        public enum LevUpType
        {
            None,
            Player,
            Pet,
        }
    }
}
