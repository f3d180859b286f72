/*
 * Listens for MatchOk while alive and stops listening on dispose, when it also destroys its view.
 * On a match, MatchOk replaces the GameProxy's enemy data with a fresh PetBasicAttribateData built
 * from the opponent FIGHTER in args[0]. It then picks a scene id and registers the battle with
 * CommonDataMgr. arenaSceneID supplies the scene when no stage is selected.
 */
namespace melbeVo
{
    /// <summary>
    /// 斗舞匹配: 匹配成功 (MatchOk) 后记下对手, 进入斗舞的战斗场景
    /// </summary>
    public class UI_MatchMediator : MediatorBasic
    {
        public UI_MatchMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
        }

        protected override void OnCreate()
        {
            facade.AddEvent(Event_Enum.MatchOk.ToString(), MatchOk);
        }

        protected override void OnDispose()
        {
            // Must pass the same method group used in OnCreate, or the handler stays registered
            // after the view is gone.
            facade.RemoveEvent(Event_Enum.MatchOk.ToString(), MatchOk);
            if (view != null)
            {
                UnityEngine.Object.Destroy(view.gameObject);
            }
        }

        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        private bool MatchOk(object[] args)
        {
            proto.ARENA_BATTLE_SYNC_NOTICE.FIGHTER _oppo = (proto.ARENA_BATTLE_SYNC_NOTICE.FIGHTER)args[0];
            // A new object is created rather than reusing the old one, so no data from an earlier
            // opponent carries over. Each following gameproxy() call looks the proxy up again
            // through the facade.
            gameproxy().enemyPetBattleData = new PetBasicAttribateData();
            gameproxy().enemyPetBattleData.accountName = _oppo.nickname;
            gameproxy().enemyPetBattleData.avatarIcon = _oppo.headurl;
            gameproxy().enemyPetBattleData.medal = _oppo.score;
            gameproxy().enemyPetBattleData.grade = _oppo.grade;
            gameproxy().enemyPetBattleData.sex = _oppo.sex;
            gameproxy().enemyPetBattleData.lev = _oppo.lev;
            StageItemData _stage = gameproxy().curSelectStageItemData;
            // A selected stage wins. Otherwise the arena stage lookup is used, which may yield an
            // empty string.
            string _scene_id = _stage != null ? _stage.stageVoData.sceneId.ToString() : arenaSceneID();
            CommonDataMgr.RegisterBattle(_scene_id);
            return true;
        }

        /// <summary>
        /// 竞技场关卡 (difficultyLevel 5) 的场景
        /// </summary>
        private static string arenaSceneID()
        {
            // Returns the first match in the dictionary's enumeration order. If several stages
            // have difficultyLevel 5, which one wins depends on that order.
            foreach (StageVO vo in DataBase.GetDataDictionary<StageVO>().Values)
            {
                if (vo.difficultyLevel == 5)
                {
                    return vo.sceneId.ToString();
                }
            }
            // No matching stage gives an empty id, which is passed unchanged to RegisterBattle.
            return string.Empty;
        }
    }
}
