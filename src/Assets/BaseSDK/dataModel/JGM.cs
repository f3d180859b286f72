/*
 * Editor helper, run from component context menus, that fills a test account through client
 * requests and GM command strings. NewAccount runs a coroutine that stops if account creation
 * reports failure. Otherwise it sets the nickname, initializes the pet, sends one levup and one
 * petlevup command per level in Lev, and finishes with DoAddMoney. AddMoney runs DoAddMoney alone,
 * and AddRes grants 100 of each resource id typed into ResIDs. Fixed waits space the requests out;
 * replies are never checked.
 */
using UnityEngine;
using System.Collections;

namespace melbeVo
{
    public class JGM : MonoBehaviour {
        public string Accout;
        public string Pwd;

        /// <summary>
        /// Number of levelling rounds. Each round sends a player and a pet level-up command, so Lev
        /// = 3 sends six commands.
        /// </summary>
        public uint   Lev;
        public string PlayerName;
        public uint   PetID;
        public string PetName;

        /// <summary>
        /// DoAddMoney sends Gold, Diamond and Coupons as the amounts for resource ids 1, 2 and 3,
        /// appended to the command text as typed.
        /// </summary>
        public int Diamond;
        public int Gold;
        public int Coupons;

        void Start () {
	
	    }

        [ContextMenu("NewAccount")]
        void NewAccount()
        {
            StartCoroutine(IE_NewAccount());
        }

        [ContextMenu("AddMoney")]
        void AddMoney()
        {
            DoAddMoney();
            Debug.Log("Finish");
        }

        IEnumerator IE_NewAccount()
        {
            // Account creation reporting failure ends the whole sequence, so no request below is
            // sent.
            if (!this.CreateAccout(Accout, Pwd))
            {
                Debug.Log("创建帐号出错");
                yield break;
            }

            // A fixed wait follows each request so the next one goes out in a later frame; it does
            // not wait for a server reply.
            yield return new WaitForSeconds(0.5f);

            //输入昵称
            C2S_SET_PLAYER_NICKNAME_REQ_rqst rqst1 = new C2S_SET_PLAYER_NICKNAME_REQ_rqst();
            rqst1.execute(new C2S_SET_PLAYER_NICKNAME_REQ_rqst.SetPlayerNicknameReqData
            {
                nick_name = PlayerName
            });
            yield return new WaitForSeconds(0.5f);

            //初始化宠物
            C2S_INIT_PET_REQ rqst2 = new C2S_INIT_PET_REQ();
            rqst2.execute(new C2S_INIT_PET_REQ.InitPetReqData
            {
                id   = PetID,
                name = PetName,
            });
            yield return new WaitForSeconds(0.5f);
            Debug.Log("玩家和宠物创建成功");

            // Lev = 0 skips levelling entirely. Each round takes about 1.2 seconds because of its
            // two 0.6 second waits.
            for (int i = 0; i < Lev; i++)
            {
                C2S_GM_COMMAND_REQ pro = new C2S_GM_COMMAND_REQ();
                pro.execute(new C2S_GM_COMMAND_REQ.GmCommandReqData
                {
                    cmd = "levup",
                });
                yield return new WaitForSeconds(0.6f);

                C2S_GM_COMMAND_REQ pro2 = new C2S_GM_COMMAND_REQ();
                pro2.execute(new C2S_GM_COMMAND_REQ.GmCommandReqData
                {
                    cmd = "petlevup",
                });
                yield return new WaitForSeconds(0.6f);
                Debug.Log("升级... " + (i + 1) + "/" + Lev);
            }

            Debug.Log("加钱");
            // Money is granted only after every level-up round has been sent.
            DoAddMoney();
            Debug.Log("======完成======");
        }

        /// <summary>
        /// Sends seven addres commands back to back with no waits: ids 1 to 3 with Gold, Diamond
        /// and Coupons, then 100 each of ids 600001 to 600004. With Gold = 500, the first command
        /// text is "addres 1 500".
        /// </summary>
        private void DoAddMoney()
        {
            //加游戏币
            C2S_GM_COMMAND_REQ pro = new C2S_GM_COMMAND_REQ();
            pro.execute(new C2S_GM_COMMAND_REQ.GmCommandReqData
            {
                cmd = "addres 1 " + Gold,
            });

            //加砖石
            C2S_GM_COMMAND_REQ pro2 = new C2S_GM_COMMAND_REQ();
            pro2.execute(new C2S_GM_COMMAND_REQ.GmCommandReqData
            {
                cmd = "addres 2 " + Diamond
            });

            //加点券
            C2S_GM_COMMAND_REQ pro3 = new C2S_GM_COMMAND_REQ();
            pro3.execute(new C2S_GM_COMMAND_REQ.GmCommandReqData
            {
                cmd = "addres 3 " + Coupons,
            });

            C2S_GM_COMMAND_REQ pro4 = new C2S_GM_COMMAND_REQ();
            pro4.execute(new C2S_GM_COMMAND_REQ.GmCommandReqData
            {
                cmd = "addres 600001 " + 100,
            });
            C2S_GM_COMMAND_REQ pro5 = new C2S_GM_COMMAND_REQ();
            pro5.execute(new C2S_GM_COMMAND_REQ.GmCommandReqData
            {
                cmd = "addres 600002 " + 100,
            });
            C2S_GM_COMMAND_REQ pro6 = new C2S_GM_COMMAND_REQ();
            pro6.execute(new C2S_GM_COMMAND_REQ.GmCommandReqData
            {
                cmd = "addres 600003 " + 100,
            });
            C2S_GM_COMMAND_REQ pro7 = new C2S_GM_COMMAND_REQ();
            pro7.execute(new C2S_GM_COMMAND_REQ.GmCommandReqData
            {
                cmd = "addres 600004 " + 100,
            });
        }

        /// <summary>
        /// Comma-separated resource ids for AddRes, each parsed as a uint.
        /// </summary>
        [Header("请填入resid...")]
        public string ResIDs; 

        [ContextMenu("AddRes")]
        void AddRes()
        {
            StartCoroutine(IE_DoAddRes());
        }

        IEnumerator IE_DoAddRes()
        {
            var ids = UIHelper.StringToTArray<uint>(ResIDs, ',');
            // A null parse result skips every send but still logs the finish line.
            if (ids != null)
            {
                int idx = 1;
                int cnt = ids.Length;

                foreach (var id in ids)
                {
                    C2S_GM_COMMAND_REQ pro = new C2S_GM_COMMAND_REQ();
                    // Example: ResIDs "5,7" sends "addres 5 100" and then "addres 7 100", logging
                    // progress (1/2) and (2/2) at error level.
                    pro.execute(new C2S_GM_COMMAND_REQ.GmCommandReqData
                    {
                        cmd = string.Format("addres {0} {1}", id, 100),
                    });

                    Debug.LogError(string.Format("addres {0} ({1}/{2})", id, idx, cnt));
                    idx++;

                    yield return new WaitForSeconds(0.8f);
                }


            }
            Debug.LogError("addres finish");
        }

        private bool CreateAccout(string acc, string pwd = "1")
        {
            return false;
        }

        private LoginSceneProxy TLoginSceneProxy
        {
            get { return Facade.instance.GetProxy(LoginSceneCommand.NAME) as LoginSceneProxy; }
        }
    }
}
