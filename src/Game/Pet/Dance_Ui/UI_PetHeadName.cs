/*
 * Floating name label above a pet. It follows its target object in canvas space and, in team
 * dances, shows a captain badge and a kick-out button. GameAwake caches the children and fixed
 * texts, and InitData fills the label from PetHeadNameDataUI and decides whether the badge and
 * button are visible. Once InitData has run, GameUpdate tracks the target every frame. The event
 * handlers registered in GameStart read m_headData, so InitData is expected to run before any of
 * them fire.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_PetHeadName : ViewBasic
    {
        private Text m_nameTex;
        private Text m_lvTex;

        private GameObject m_target;

        private GameObject m_out;

        private GameObject m_header;

        /// <summary>
        /// Set at the end of InitData; GameUpdate does nothing before then, so the label is neither
        /// moved nor destroyed while it has no data.
        /// </summary>
        private bool m_isStart;

        private PetHeadNameDataUI m_headData;

        #region 基础方法
        protected override void GameAwake()
        {
            m_nameTex = transform.FindChild("name").GetComponent<Text>();
            m_lvTex = transform.FindChild("lv").GetComponent<Text>();
            m_out = transform.FindChild("out").gameObject;
            m_header = transform.FindChild("header").gameObject;

            m_out.transform.FindChild("ti").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("1070");
            m_header.transform.FindChild("tip").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("1069");
            m_nameTex.text = string.Empty;
        }

        protected override void GameStart()
        {
            UIHelper.OnClick(handleClick, m_out);
            facade.AddEvent(Event_Enum.PetName_ResetPetNameState.ToString(), ResetPetName);
            facade.AddEvent(Event_Enum.PetName_ResetHeader.ToString(), ResetPos);
            facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), RefreshPlayerInfo);
           
        }



        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.PetName_ResetPetNameState.ToString(), ResetPetName);
            facade.RemoveEvent(Event_Enum.PetName_ResetHeader.ToString(), ResetPos);
            facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), RefreshPlayerInfo);
        }

       private bool RefreshPlayerInfo(object[] args)
        {
            // Only the local player's label shows the nickname from GameProxy; the level still
            // comes from the data given to InitData.
            if(m_headData.isSelf&&this!=null&&m_lvTex!=null)
            {
                // For example, lv 12 gives "Lv. 12" followed by two spaces and then the nickname.
                m_lvTex.text = string.Format("Lv. {0}  {1}",m_headData.lv,GameProxy.m_PlayerInfo.playervo.nickname);
            }
            return true;
        }
       private bool ResetPetName(object[] args)
       {
           HideKickOut();
           return true;
       }

       /// <summary>
       /// Returns the team dance proxy only while UI_TeamDanceCommand is registered, and null
       /// otherwise; callers look it up again on each use.
       /// </summary>
       UI_TeamDanceProxy danceProxy()
       {
           if (Facade.instance.HasCmd(UI_TeamDanceCommand.NAME))
           {
               return (UI_TeamDanceProxy)Facade.instance.GetProxy(UI_TeamDanceCommand.NAME);
           }
           return null;


       }

        void showHeader()
        {
            // Outside team dances the badge is left as it is; inside one, it shows only for the
            // captain and only while the proxy reports the player is in a team.
            if (m_headData.danceType == Enum_PetOutType.TeamDance)
            {
                if (danceProxy()!=null&&danceProxy().IsInTeam)
                {
                    if (m_headData.isHeader)
                    {
                        UIHelper.SetActive(true, m_header);
                    }
                    else
                    {
                        UIHelper.SetActive(false, m_header);
                    }
                }
                else
                {
                    UIHelper.SetActive(false, m_header);
                }
            }
        }
       void handleClick(GameObject go)
       {

           // Clicking kick-out on a non-captain's label dispatches Team_KickOut with that player's
           // id; the captain's own label never dispatches it.
           if (go == m_out && (!m_headData.isHeader))
           {
               facade.DispatchEvent(new GameEvent(Event_Enum.Team_KickOut.ToString(), m_headData.playerID));
           }
       }

       public override void InitData(IData data)
       {
           m_headData = data as PetHeadNameDataUI;

           m_lvTex.fontSize = 15;
           m_nameTex.fontSize = 15;
          
           // m_lvTex holds the plain name at this point; RefreshPlayerInfo later replaces it with
           // the level and nickname on the local player's label.
           m_lvTex.text =m_headData.name;
           m_lvTex.rectTransform.sizeDelta = new Vector2(300f,100f);
           // m_nameTex gets trainer title and rank text only when a ComboVO exists for
           // trainerLayer; otherwise it keeps its previous text, which is empty after GameAwake.
           if (DataBase.HasData<ComboVO>(m_headData.trainerLayer.ToString()))
           {
               var get_combo =DataBase.GetData<ComboVO>(m_headData.trainerLayer.ToString());

               m_nameTex.text = get_combo==null?string.Empty:
                   string.Format("{0}{1}",CommonDataMgr.GetTrainer(Convert.ToInt32(get_combo.id)), CommonDataMgr.UpdateTrainerRankTex(Convert.ToInt32(get_combo.id),m_headData.isSelf));
           }    
           m_target = m_headData.target;
         UIHelper.SetActive(true, m_nameTex.gameObject);

           // The local player gets yellow text with a dark brown outline and everyone else gets
           // white; both Text objects must carry an Outline component.
           if (m_headData.isSelf)
           {
               m_lvTex.color = new Color32(255, 245, 0, 255);
               m_nameTex.color = new Color32(255, 245, 0, 255);
               m_lvTex.GetComponent<Outline>().effectColor = new Color32(47, 21, 0,255);
               m_nameTex.GetComponent<Outline>().effectColor = new Color32(47, 21, 0,255);

           }
           else
           {
               m_lvTex.color =  Color.white;
               m_nameTex.color = Color.white;
               m_lvTex.GetComponent<Outline>().effectColor = new Color32(26,13,1,255);
               m_nameTex.GetComponent<Outline>().effectColor = new Color32(26, 13, 1, 255);
           }
           showHeader();

           // Kick-out shows only when the viewer is captain and this label is not the captain's;
           // outside team dances, m_out is left unchanged here.
           if (m_headData.danceType == Enum_PetOutType.TeamDance)
           {
               if (m_headData.isSelfIsHeader)
               {
                   if (!m_headData.isHeader)
                   {
                       UIHelper.SetActive(true, m_out);
                   }
                   else
                   {
                       UIHelper.SetActive(false, m_out);
                   }
               }
               else
               {
                   UIHelper.SetActive(false, m_out);
               }
           }
           // Runs after the visibility choice, so a dance that has already started overrides it
           // and hides the button.
           HideKickOut();
           m_isStart = true;
       }

       void HideKickOut()
       {
           if (m_headData.danceType == Enum_PetOutType.TeamDance && danceProxy() != null && danceProxy().isStartDance)
           {
               UIHelper.SetActive(false, m_out);
           }
       }

       /// <summary>
       /// args[0] must convert to bool. True re-evaluates the badge, first promoting the local
       /// player's label to captain when the proxy's controller says the local player leads. False,
       /// or missing args, hides the badge.
       /// </summary>
       public bool ResetPos(object[] args)
       {

           if (args != null && args.Length > 0)
           {
               var show_state = Convert.ToBoolean(args[0]);

               if (show_state)
               {
                   if (danceProxy() != null && danceProxy().GetPetCtr().isSelfIsHead && m_headData.isSelf)
                   {
                       m_headData.isHeader = true;
                       m_headData.isSelfIsHeader = true;
                   }
                   showHeader();
               }
               else
               {
                   UIHelper.SetActive(false, m_header);
               }
           }
           else
           {
               UIHelper.SetActive(false, m_header);
           }
           return true;
       }
        protected override void GameUpdate()
        {
            if (m_isStart)
            {
                // A destroyed or cleared target destroys this label as well, so the label lives
                // only as long as the object it follows.
                if (m_target == null)
                {
                    Destroy(gameObject);
                    return;
                }
                else
                {
                    // Places the label 0.2 world units above the target, converted to canvas
                    // coordinates every frame.
                    transform.localPosition = UIHelper.PosWorld2Canvas(m_target.transform.position+new Vector3(0,0.2f,0), GameConfig.CANVAS, null);
                }
            }

          
        }

        #endregion
    }
}
