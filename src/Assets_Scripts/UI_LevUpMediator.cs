/*
 * Keeps the player and pet level-up flags in static proxy fields and starts the level-up screen
 * when one of them is pending. MarkLevUp sets a flag, and for a pet it snapshots the current pet's
 * attributes. CheckLevUp runs the level-up command for the player first, then for the pet.
 */
using UnityEngine;
using proto;

namespace melbeVo
{
    public class UI_LevUpMediator : MediatorBasic
    {
        public UI_LevUpMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
        }

        protected override void OnDispose()
        {
            //升级表现结束时命令被移除, 下次升级重新创建
            if (view != null)
            {
                GameObject.Destroy(view.gameObject);
            }
        }

        /// <summary>
        /// 标记玩家或宠物升级待表现 (dirty 为 false 时表示已表现); 宠物升级时记下升级前的属性用于对比
        /// </summary>
        public static void MarkLevUp(UI_LevUpProxy.LevUpType type, bool dirty = true, bool recordOld = true)
        {
            if (type == UI_LevUpProxy.LevUpType.Player)
            {
                // Passing dirty false clears the player flag, which marks the level-up as shown.
                UI_LevUpProxy.m_PlayerLevUpDirty = dirty;
            }
            else if (type == UI_LevUpProxy.LevUpType.Pet)
            {
                UI_LevUpProxy.m_PetLevUpDirty = dirty;
                Pet pet = GameProxy.m_PlayerInfo == null ? null : GameProxy.m_PlayerInfo.GetCurPet();
                // Only pet level-ups record the old state. With recordOld false, or with no
                // current pet, the previous snapshot is kept.
                if (recordOld && pet != null)
                {
                    UI_LevUpProxy.m_OldPetID = pet.id;
                    UI_LevUpProxy.m_OldFightAttr = new FightAttr();
                    if (pet.fight_attr != null)
                    {
                        foreach (FightAttr.Attr attr in pet.fight_attr.list)
                        {
                            // Each attribute is copied into a new Attr, so later changes to the
                            // pet's attributes leave the snapshot unchanged.
                            UI_LevUpProxy.m_OldFightAttr.list.Add(new FightAttr.Attr() { type = attr.type, train = attr.train, extra = attr.extra, total = attr.total });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 有还没表现的升级
        /// </summary>
        public static bool IsLevUpDirty()
        {
            return UI_LevUpProxy.m_PlayerLevUpDirty || UI_LevUpProxy.m_PetLevUpDirty;
        }

        /// <summary>
        /// 表现待表现的升级: 先玩家, 玩家表现完再接宠物
        /// </summary>
        public static void CheckLevUp()
        {
            // Nothing starts while a level-up is already showing.
            if (UI_LevUpProxy.m_IsLevUping || !IsLevUpDirty())
            {
                return;
            }
            UI_LevUp.LevUpInitData data = new UI_LevUp.LevUpInitData();
            data.type = UI_LevUpProxy.m_PlayerLevUpDirty ? UI_LevUpProxy.LevUpType.Player : UI_LevUpProxy.LevUpType.Pet;
            // The command is registered only if it is missing, and it is executed with the new
            // data every time.
            if (!Facade.instance.HasCmd(UI_LevUpCommand.NAME))
            {
                Facade.instance.RegisterCmd(typeof(UI_LevUpCommand), UI_LevUpCommand.NAME);
            }
            Facade.instance.ExecuteCmd(new GameEvent(UI_LevUpCommand.NAME, data));
        }
    }
}
