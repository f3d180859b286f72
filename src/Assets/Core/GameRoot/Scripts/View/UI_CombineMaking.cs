/*
 * Plays the short crafting animation for one made item. SetCombineType should be called
 * beforehand, since it picks the facility sound. The UICombine_ShowMaking event then supplies the
 * item id, activates the view and starts IE_DoMaking. That coroutine loads the item icon, plays
 * the effect and tweens the progress ring from 0 to 100 over one second. When the tween completes,
 * it shows the reward flying up, opens the score tip and hides the view a frame later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public class UI_CombineMaking : ViewBasic
    {
        private Image circlePro;
        private Transform icon;
        private uint iconId;
        private UI_CombineProxy.CombineType combineType;

        public UI_CombineMaking()
        {
        }

        override protected void GameAwake()
        {
            circlePro = transform.FindChild("Img/Pro/Pro").GetComponent<Image>();
            icon = transform.FindChild("Img/Icon");

            facade.AddEvent(Event_Enum.UICombine_ShowMaking.ToString(), EventShowMaking);
            gameObject.SetActive(false);
        }

        override protected void GameStart()
        {
        }

        override protected void GameUpdate()
        {
        }

        override protected void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.UICombine_ShowMaking.ToString(), EventShowMaking);
        }

        public void SetCombineType(UI_CombineProxy.CombineType type)
        {
            combineType = type;
        }

        IEnumerator IE_DoMaking()
        {
            // If combineType is still None, no case matches and no sound plays.
            switch (UI_CombineProxy.CombineType2FacilityType(combineType))
            {
                case UI_RoomCtrProxy.FacilityType.CookingBench:
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.cooking);
                    break;
                case UI_RoomCtrProxy.FacilityType.DrinkMachine:
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.drinkmake);
                    break;
                case UI_RoomCtrProxy.FacilityType.HandMadeTable:
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.making);
                    break;
                case UI_RoomCtrProxy.FacilityType.WorkBench:
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.building);
                    break;
                case UI_RoomCtrProxy.FacilityType.SewingMachine:
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.sewing);
                    break;
            }
            ResVO resVO = DataBase.GetData<ResVO>(iconId.ToString());
            UGUItools.LoadAssetByAssetBundle<GameObject>(resVO.bundle, resVO.prefab1, obj =>
            {
                UIHelper.CloneGo(icon, obj);
            });
            EffectHelper.PlayFx(new EffectHelper.EffectData()
            {
                Bundle = Enum_Bundle.general_assets_bundle.ToString(),
                Prefab = "E_doing",
                Pos = RoomCamera.curMakingPos,
                Time = 1f,
            });

            // The ring is reset and the tween started only after the current frame ends.
            yield return new WaitForEndOfFrame();
            circlePro.fillAmount = 0;
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.caiji);
            float time = 1f;
            // iTween calls OniTweenUpdate and OniTweenComplete by name on this object, so renaming
            // either method stops the progress display and the reward.
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", 0,
                    "to", 100,
                    "easeType", iTween.EaseType.linear,
                    "time", time,
                    "loopType", iTween.LoopType.none,
                    "onupdate", "OniTweenUpdate",
                    "oncomplete", "OniTweenComplete"
                )
            );
        }

        /// <summary>
        /// Maps the 0 to 100 tween value onto the image fill. Example: 50 becomes 0.5.
        /// </summary>
        private void OniTweenUpdate(int val)
        {
            if (circlePro != null)
            {
                circlePro.fillAmount = (float)val / 100f;
            }
        }

        private void OniTweenComplete()
        {
            if (circlePro != null)
            {
                circlePro.fillAmount = 1f;
            }
            CommonDataMgr.GetNormalReward(
                new GetRewardData()
                {
                    drop_list = ConvertDataMgr.Res2DropData(new System.Collections.Generic.List<Res>{new Res{id=iconId,amount=1}}),
                    pos = UIHelper.CalUIPosRelateToCanvas(icon),
                    title_content = string.Empty,
                    isAutoQuit = true,
                    quitTime = 0.5f,
                    target = null,
                    isFlyToUp = true,
                }
            );
            GameProxy.m_scoreTipData.initPos = new Vector3(0, 350, 0);
            CommonDataMgr.OpenScoreTip();

            // Started by name, like IE_DoMaking, so the string must match the coroutine's name; it
            // waits one frame before hiding the view.
            StartCoroutine("IE_WaitExit");
        }

        IEnumerator IE_WaitExit()
        {
            yield return new WaitForEndOfFrame();
            gameObject.SetActive(false);
        }

        private bool EventShowMaking(params object[] args)
        {
            if (args == null || args.Length < 1)
            {
                return true;
            }

            // args[0] must be a boxed uint, because unboxing a different numeric type fails the
            // cast.
            iconId = (uint)args[0];
            gameObject.SetActive(true);
            StartCoroutine("IE_DoMaking");

            return true;
        }
    }
}
