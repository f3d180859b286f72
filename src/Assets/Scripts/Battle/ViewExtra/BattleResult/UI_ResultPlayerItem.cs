/*
 * Fills a result player slot's head icon. InitData finds the "matchIcon" child on first use and
 * asks PrefabInPrefab for the nested object under it. It then fills that object through
 * UIHelper.FillPlayerHead with the sex and head URL from GameProxy.m_PlayerInfo.
 * ResultPlayerItemData groups the display values for one player.
 */
using System;
using proto;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo {
    public class UI_ResultPlayerItem : ViewBasic {
        private Transform playerIconTrans;
        private static Action<GameObject> afs;

        public UI_ResultPlayerItem() { }

        /// <summary>
        /// Looks up the proxy registered under BattleCommand.NAME and casts it to BattleProxy.
        /// </summary>
        BattleProxy battleProxy() { return (BattleProxy)facade.GetProxy(BattleCommand.NAME); }

        public void InitData(ResultPlayerItemData player_data, bool is_pve_enemy = false) {
            initUI();
            PrefabInPrefab.GetChild(playerIconTrans, (go) => {
                UIHelper.FillPlayerHead(go, new UIHelper.FillPlayerHeadData {
                    sex = GameProxy.m_PlayerInfo.PlayerSex,
                    headurl = GameProxy.m_PlayerInfo.HeadUrl,
                });
            });
        }

        /// <summary>
        /// Lazy lookup, because GameAwake is empty; later calls reuse the cached transform.
        /// </summary>
        void initUI() {
            if (playerIconTrans == null) {
                playerIconTrans = transform.FindChild("matchIcon");
            }
        }

        protected override void GameAwake() { }

        protected override void GameStart() { }

        protected override void GameUpdate() { }

        protected override void GameOnDestroy() { }

    }



    public class ResultPlayerItemData {
        public string playerIcon;
        public string playerName;
        public bool isPlayer;
        public bool isHasFamily;
        public string familyIcon;
        public string familyName;
        public int addMetalNum;
        public SEX sex;

        /// <summary>
        /// The constructor does not assign sex, so it keeps the enum's default value.
        /// </summary>
        public ResultPlayerItemData(string player_icon, string player_name, bool is_player, bool is_has_family, string family_icon = "", string family_name = "", int metal_num = 0) {
            playerIcon = player_icon;
            playerName = player_name;
            isPlayer = is_player;
            isHasFamily = is_has_family;
            familyName = family_name;
            familyIcon = family_icon;
            addMetalNum = metal_num;
        }
    }
}
