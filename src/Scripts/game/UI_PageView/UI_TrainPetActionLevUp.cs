/*
 * Animates one trained action's experience gain in an award slot, then destroys itself. The work
 * starts only after both GameAwake (which finds the slider, texts, icon and level-up effect) and
 * InitData (which stores the action data) have run, in either order. DoWork then resolves the
 * action's name, bundle and prefab, loads the icon and starts the experience coroutine. That
 * coroutine fills the bar step by step and rolls into the next level when the bar fills, showing a
 * floating attribute bonus if the new level has one. At the end it calls the finish callback with
 * the slot index.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_TrainPetActionLevUp : ViewBasic
    {
        /// <summary>
        /// Built by UI_TrainPetAward: the action's change data, the slot index this view fills, and
        /// a callback that receives that index when the animation ends.
        /// </summary>
        public class TrainActionLevUpData : IData
        {
            public UI_TrainPetProxy.ActionAttrChangeData ad;
            public int idx;
            public System.Action<int> m_Finish;
        }
        Slider m_Slider;
        Transform m_Icon;
        Text m_Info;
        Text m_Info1;
        Text m_ExpText;
        Transform m_LevUpEffect;

        TrainActionLevUpData m_Data;
        /// <summary>
        /// Both flags gate DoWork, which is called from GameAwake and from InitData; whichever of
        /// the two runs second starts the work.
        /// </summary>
        bool m_Awaked = false;
        bool m_Inited = false;
        int m_CurDown;
        string m_ActionName;
        string m_BundleName;
        string m_PrefabName;
        /// <summary>
        /// Amount of experience moved per frame step, in doubled units (see speedScale).
        /// </summary>
        int m_DownPerFrame = 1;
        public UI_TrainPetActionLevUp() { }

        public override void InitData(IData data)
        {
            base.InitData(data);
            this.m_Data = data as TrainActionLevUpData;
            m_Inited = true;
            DoWork();
        }

        protected override void GameAwake()
        {
            this.m_Slider = this.transform.FindChild("Slider").GetComponent<Slider>();
            this.m_Icon = this.transform.FindChild("Icon");
            this.m_Info = this.transform.FindChild("Info").GetComponent<Text>();
            this.m_Info1 = this.transform.FindChild("Info1").GetComponent<Text>();
            this.m_ExpText = this.transform.FindChild("Text").GetComponent<Text>();
            this.m_LevUpEffect = this.transform.FindChild("levelUpEffect");
            this.m_LevUpEffect.gameObject.SetActive(true);
            this.m_Awaked = true;
            this.DoWork();
        }

        protected override void GameStart()
        {
        }
        protected override void GameUpdate()
        {
        }
        protected override void GameOnDestroy()
        {
        }

        void DoWork()
        {
            if (!this.m_Inited || !this.m_Awaked)
            {
                return;
            }
            Init();
            this.StartCoroutine("IE_LoadRes");
            this.StartCoroutine("IE_AddExp");
        }

        void Init()
        {
            this.m_ActionName = UI_TrainPetProxy.GetActionInfoByType(this.m_Data.ad.actionType, UI_TrainPetProxy.ActionInfoType.SName);
            this.m_BundleName = UI_TrainPetProxy.GetActionInfoByType(this.m_Data.ad.actionType, UI_TrainPetProxy.ActionInfoType.Bundle);
            this.m_PrefabName = UI_TrainPetProxy.GetActionInfoByType(this.m_Data.ad.actionType, UI_TrainPetProxy.ActionInfoType.Prefab);
        }

        IEnumerator IE_LoadRes()
        {
            yield return new WaitForEndOfFrame();
            // The icon prefab is cloned under m_Icon when the bundle load callback fires.
            UGUItools.LoadAssetByAssetBundle<GameObject>(this.m_BundleName, this.m_PrefabName, delegate (GameObject obj)
            {
                UIHelper.CloneGo(this.m_Icon, obj, 1, true, false, true);
            });
        }

        IEnumerator IE_AddExp()
        {
            PetLevelVO levelVo = DataBase.GetData<PetLevelVO>(this.m_Data.ad.lev.ToString());

            // exp and addExp are overwritten with doubled values, so each one-unit step moves half
            // a real point; the texts divide by speedScale to show real values. Example:
            // trainLevelExp 10, exp 4, addExp 7 becomes 8 of 20 with 14 to add; rate 0.4, text
            // "4/10".
            int speedScale = 2;
            this.m_Data.ad.exp = this.m_Data.ad.exp * speedScale;
            this.m_Data.ad.addExp = this.m_Data.ad.addExp * speedScale;

            float rate = this.m_Data.ad.exp * 1.00f / (levelVo.trainLevelExp * speedScale);
            this.m_Slider.value = rate;
            this.m_Info.text = string.Format("Lv.{0}", this.m_Data.ad.lev);
            this.m_Info1.text = this.m_ActionName;
            this.m_ExpText.text = string.Format("{0}/{1}", (this.m_Data.ad.exp / speedScale), levelVo.trainLevelExp);

            float fly_time = 1.0f;
            yield return new WaitForSeconds(0.3f);

            while (this.m_Data.ad.addExp > 0)
            {
                // The step is min(m_DownPerFrame, remaining addExp), then clamped to the room left
                // in this level, so one step never passes the level boundary.
                this.m_CurDown = this.m_Data.ad.addExp >= this.m_DownPerFrame ? this.m_DownPerFrame : this.m_Data.ad.addExp;
                if (this.m_CurDown > levelVo.trainLevelExp * speedScale - this.m_Data.ad.exp)
                {
                    this.m_CurDown = levelVo.trainLevelExp * speedScale - this.m_Data.ad.exp;
                }
                this.m_Data.ad.addExp -= this.m_CurDown;
                this.m_Data.ad.exp += this.m_CurDown;

                rate = this.m_Data.ad.exp * 1.00f / (levelVo.trainLevelExp * speedScale);
                this.m_Slider.value = rate;

                this.m_ExpText.text = string.Format("{0}/{1}", (this.m_Data.ad.exp / speedScale), levelVo.trainLevelExp);
                this.m_Info.text = string.Format("Lv.{0}", this.m_Data.ad.lev);

                //判断level是否需要更新
                if (this.m_Data.ad.exp >= levelVo.trainLevelExp * speedScale)
                {
                    // Because of the clamp, exp lands exactly on the maximum and resets to 0 here.
                    // The next level's row is then loaded before the display refreshes. Continuing
                    // the example: after 12 steps the level rises, and 2 steps later the text
                    // shows "1/10".
                    this.m_Data.ad.lev += 1;
                    this.m_Data.ad.exp -= levelVo.trainLevelExp * speedScale;
                    levelVo = DataBase.GetData<PetLevelVO>(this.m_Data.ad.lev.ToString());

                    rate = this.m_Data.ad.exp * 1.00f / (levelVo.trainLevelExp * speedScale);
                    this.m_Slider.value = rate;

                    this.m_ExpText.text = string.Format("{0}/{1}", (this.m_Data.ad.exp / speedScale), levelVo.trainLevelExp);
                    this.m_Info.text = string.Format("Lv.{0}", this.m_Data.ad.lev);

                    var lev_attr = this.GetTrainAttrVal(this.m_Data.ad.lev);

                    //飞属性加成
                    if (lev_attr > 0)
                    {
                        var res = DataBase.GetData<ResVO>(UI_TrainPetProxy.GetActionInfoByType(this.m_Data.ad.actionType, UI_TrainPetProxy.ActionInfoType.RelateAttrID));
                        UI_AwardTip.ShowTip(new object[] { "parent", this.transform.parent, "pos", this.transform.localPosition, "name_bundle", Enum_Bundle.ui_bundle.ToString(), "name_prefab", res.prefab3, "num", "+" + lev_attr, "time", fly_time, "dis", 80f });
                    }
                    // This wait after a level-up uses fly_time whether or not a bonus tip was
                    // shown.
                    yield return new WaitForSeconds(fly_time);

                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            // Once all experience is added, it waits, reports the slot index so the parent can
            // refill the slot, and destroys this object.
            yield return new WaitForSeconds(0.5f);

            //飞完的回调
            if (this.m_Data.m_Finish != null)
            {
                this.m_Data.m_Finish(this.m_Data.idx);
            }
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Reads param row 1's functionValue as ';'-separated "maxLevel,value" pairs. It returns
        /// the value of the first pair whose maxLevel is at least lev, skipping malformed pairs. It
        /// returns 0 when no pair matches or the row is missing. Example: "5,1;10,2" gives 1 for
        /// level 3, 2 for level 7 and 0 for level 12.
        /// </summary>
        int GetTrainAttrVal(int lev)
        {
            var param = DataBase.GetData<ParamVO>("1");
            if (param == null)
            {
                return 0;
            }
            var arr1 = UIHelper.StringToTArray<string>(param.functionValue, ';');
            foreach (var item in arr1)
            {
                var itemInt = UIHelper.StringToTArray<int>(item, ',');
                //跳过空的和error的
                if ( itemInt == null || itemInt.Length != 2 )
                {
                    continue;
                }

                //获得该掌心上宠物的等级对应的训练加成属性值
                if ( lev <= itemInt[0])
                {
                    return itemInt[1];
                }
            }
            return 0;
        }

    }
}
