/*
 * Plays the pet-acquisition sequence over the home screen with two masks, Up and Down, that slide
 * toward each other. Work starts only after both GameAwake and InitData have run, in either order,
 * which is why each sets a flag and calls TryWork. Once the masks close, the shown pet is
 * activated by a request if it is not the current pet. External events drive the rest:
 * GetPet_FsmReady plays effects and half-opens the masks. GetPet_ShowDialog shows a bubble for two
 * seconds, then the masks reopen and ExitGetPet restores the home UI and removes the command.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CoreGameLib;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


namespace melbeVo
{
    public class UI_GetPet : ViewBasic
    {
        private Transform m_Up;
        /// <summary>
        /// Rest positions captured in GameAwake; every mask move is an offset from these.
        /// </summary>
        private Vector3 m_UpPos;
        private Transform m_Down;
        private Vector3 m_DownPos;

        private Transform _petDialog;
        private Text _dialogText;

        /// <summary>
        /// Both flags must be true before TryWork proceeds.
        /// </summary>
        private bool _inited = false;
        private bool _awaked = false;

        private PetShowVO _vo;
        private GetPetInitData _data;

        private GameObject player;

        protected override void GameAwake()
        {
            m_Up = transform.FindChild("Up");
            m_UpPos = m_Up.localPosition;
            m_Down = transform.FindChild("Down");
            m_DownPos = m_Down.localPosition;

            _petDialog = transform.FindChild("Mask/PetDialog");
            _petDialog.gameObject.SetActive(false);
            _dialogText = transform.FindChild("Mask/PetDialog/Image/Text").GetComponent<Text>();

            facade.AddEvent(Event_Enum.GetPet_FsmReady.ToString(), EventFsmReady);
            facade.AddEvent(Event_Enum.GetPet_ShowDialog.ToString(), EventShowDialog);
            _awaked = true;
            TryWork();
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            // Also reset here, which covers the view being destroyed before HomeShowEnd runs.
            PetProxy.IsReadyToPlayHomeShow = false;
            facade.RemoveEvent(Event_Enum.GetPet_FsmReady.ToString(), EventFsmReady);
            facade.RemoveEvent(Event_Enum.GetPet_ShowDialog.ToString(),EventShowDialog);
        }

        public override void InitData(IData data)
        {
            // Expects a GetPetInitData. Its petID selects the PetShowVO row used for the dialog
            // text and the effects.
            _data = data as GetPetInitData;
            _vo = DataBase.GetData<PetShowVO>(_data.petID.ToString());
            _inited = true;
            TryWork();

        }

        void TryWork()
        {
            if (!_awaked || !_inited)
            {
                return;
            }
            gameObject.SetActive(true);
            
            // Stopping by name first keeps a repeated TryWork from running two HideUIHome waits at
            // once.
            StopCoroutine("HideUIHome");
            StartCoroutine("HideUIHome");
            // skipCloseMask puts the masks at the closed offset of 568 at once and calls
            // MaskClosed directly. Otherwise they slide there over 0.5 s, and iTween calls
            // MaskClosed when they finish.
            if (_data.skipCloseMask)
            {
                m_Up.localPosition = m_UpPos + new Vector3(0, -568, 0);
                m_Down.localPosition = m_DownPos + new Vector3(0, 568, 0);
                
                MaskClosed();
            }
            else
            {                 
                MoveMask(0.5f,568, 0, "MaskClosed");
            }
        }

        IEnumerator HideUIHome()
        {
            // Waits until UI_HomeProxy reports the home UI awake, then dispatches the hide request
            // with false.
            yield return new WaitUntil(()=> UI_HomeProxy._uiHomeAwaked == true);
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),UI_HomeNodeAni.NodeAniShowType.All, false));
        }
        
        bool EventShowDialog(object[] args)
        {
            StartCoroutine("IE_ShowDialog");
            return true;
        }
        
        bool EventFsmReady(object[] args)
        {
            StartCoroutine(ToDoHomeShow());
            return true;
        }

        IEnumerator IE_ShowDialog()
        {
            // The text comes from the text table by the PetShowVO dialog ID. The bubble scales up
            // from zero over 0.5 s and hides after 2 s, then HomeShowEnd ends the show.
            _dialogText.text = ConvertDataMgr.GetTextByID(_vo.dialog);
            _petDialog.gameObject.SetActive(true);
            _petDialog.localScale = Vector3.zero;
            iTween.ScaleTo(_petDialog.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));
            yield return new WaitForSeconds(2);
            _petDialog.gameObject.SetActive(false);
            HomeShowEnd();
        }

        void HomeShowEnd()
        {
            PetProxy.IsReadyToPlayHomeShow = false;
            // An offset of 0 returns the masks to their rest positions over 0.2 s; ExitGetPet runs
            // when the Down tween completes.
            MoveMask(0.2f, 0, 0, "ExitGetPet");
            facade.DispatchEvent(new GameEvent(Event_Enum.GetPet_HomeShowEnd.ToString(),null));
        }
        
        IEnumerator ToDoHomeShow()
        {
            PlayFx();
            facade.DispatchEvent(new GameEvent(Event_Enum.GetPet_PlayHomeShow.ToString(),null));
            // Waits one frame after announcing the home show, then moves the masks to an offset of
            // 131, between rest (0) and closed (568).
            yield return new WaitForEndOfFrame();
            MoveMask(0.5f, 131, 0);
        }

        void PlayFx()
        {
            //获取主角身上的宠物信息
            var petid = GameProxy.m_PlayerInfo.playervo.pet.id;
            var plvo = DataBase.GetData<PetVO>(petid.ToString());
            // Returns without any effect when the player's equipped pet has no PetVO row.
            if(plvo==null)
                return;
            if (!string.IsNullOrEmpty(_vo.toyFX))
            {
                // Each FX string must parse to exactly two parts, bundle then prefab; any other
                // result is skipped.
                var fx = UIHelper.StringToTArray<string>(_vo.toyFX);
                if (fx != null && fx.Length == 2)
                {
                    if (GoPlayer != null)
                    {
                        // The toy effect needs a child named toy on the Player-tagged object; body
                        // effects attach to that object itself.
                        var parent = GoPlayer.transform.FindChild("toy");
                        if (parent != null)
                            EffectHelper.PlayFx(new EffectHelper.EffectData() { Bundle = fx[0], Prefab = fx[1], Parent = parent, Time = _vo.fxLength });
                    }
                }
            }
            
            if (!string.IsNullOrEmpty(_vo.bodyFX))
            {
                var fx = UIHelper.StringToTArray<string>(_vo.bodyFX);
                if (fx != null && fx.Length == 2)
                {
                    if (GoPlayer != null)
                    {
                        EffectHelper.PlayFx(new EffectHelper.EffectData() { Bundle = fx[0], Prefab = fx[1], Parent = GoPlayer.transform, Time = _vo.fxLength });
                    }
                }
            }
            
            if (!string.IsNullOrEmpty(_vo.uiFX))
            {
                var fx = UIHelper.StringToTArray<string>(_vo.uiFX);
                if (fx != null && fx.Length == 2)
                {
                    //特效加在最上
                    EffectHelper.PlayFx(new EffectHelper.EffectData() { Bundle = fx[0], Prefab = fx[1], Parent = UGUItools.RootCanvasGo_UP.transform, Time = _vo.fxLength });
                }
            }

        }

        void MaskClosed()
        {
            // Sends the activate request only when the shown pet differs from the current pet.
            if (_data.petID != GameProxy.m_PlayerInfo.GetCurPet().id)
            {
                C2S_ACTIVE_PET_REQ req = new C2S_ACTIVE_PET_REQ();
                C2S_ACTIVE_PET_REQ.ActivePetReqData vo = new C2S_ACTIVE_PET_REQ.ActivePetReqData();
                vo.id = _data.petID;
                req.execute(vo);
            }
        }

        void ExitGetPet()
        {
            Story2Proxy.ReadyRegisterPetShow = false;
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),UI_HomeNodeAni.NodeAniShowType.All, true));
            // Removing the command is the last step of the sequence.
            facade.RemoveCmd(UI_GetPetCommand.NAME);
        }

        /// <summary>
        /// Moves Up down by val and Down up by val. Only the Down tween carries the delay and the
        /// completion callback, so completeFuncName runs once and the Up tween starts without
        /// delay. Existing tweens on both masks are stopped first.
        /// </summary>
        void MoveMask(float time,float val, float delay = 0,string completeFuncName="")
        {
            iTween.Stop(m_Up.gameObject);
            iTween.Stop(m_Down.gameObject);
            
            iTween.MoveTo(m_Up.gameObject, iTween.Hash("islocal", true,
                "position", m_UpPos + new Vector3(0, -val, 0), "time"
                , time, "easeType", iTween.EaseType.linear, "looptype"
                , iTween.LoopType.none));
            iTween.MoveTo(m_Down.gameObject, iTween.Hash("islocal", true,
                "position", m_DownPos + new Vector3(0, val, 0), "time"
                , time, "easeType", iTween.EaseType.linear, "looptype"
                , iTween.LoopType.none
                ,"delay",delay,
                "oncompletetarget",gameObject,
                "oncomplete",completeFuncName
                ));
            
        }

        public class GetPetInitData : IData
        {
            public uint petID;
            /// <summary>
            /// When true, TryWork skips the closing slide.
            /// </summary>
            public bool skipCloseMask = false;
        }

        /// <summary>
        /// Found by the Player tag on first use and cached. Because Unity's null check is true for
        /// destroyed objects, a destroyed player is looked up again.
        /// </summary>
        private GameObject GoPlayer
        {
            get
            {
                if (player == null)
                    player = GameObject.FindGameObjectWithTag("Player");
                return player;
            }
        }

    }
}
