/*
 * Dialog for buying more storehouse capacity. The close button hides it. The buy button asks
 * JudgeMoney about a 30-diamond cost and gives it a callback that sends the capacity purchase
 * request and hides the dialog. Hiding removes its command.
 */
using UnityEngine;
using proto;

namespace melbeVo
{
    public class UI_StoreHouseBuy : UI_AniView
    {
        private Transform tipsCloseBtn;
        private Transform tipsBuy;

        protected override void DoGameAwake()
        {
            base.DoGameAwake();

            tipsBuy = _ui.FindChild("BG/Buy");
            tipsCloseBtn = _ui.FindChild("BG/CloseBtn");

            PrefabInPrefab.GetChild(tipsCloseBtn, (x) =>
            {
                UIHelper.FillCommonBtnData data = new UIHelper.FillCommonBtnData();
                data.clickEvent = (go) => { TryHide(); };
                UIHelper.FillCommonBtn(x, data);
            });

            PrefabInPrefab.GetChild(tipsBuy, (x) =>
            {
                UIHelper.FillCommonBtnData data = new UIHelper.FillCommonBtnData();
                // The button shows icon 2 with the number 30 and the buy text; this displayed 30
                // and the 30 passed to JudgeMoney are separate literals.
                data.iconID = "2";
                data.num = "30";
                data.text = "购买";
                data.clickEvent = (go) =>
                {

                    // The request and the hide happen only inside the callback handed to
                    // JudgeMoney, not directly on click.
                    ConvertDataMgr.JudgeMoney(ConvertDataMgr.MoneyType.Diamond, 30, () =>
                    {
                        new C2S_BUY_CROP_FEED_CAPACITY_REQ().execute();

                        TryHide();
                    });
                };
                UIHelper.FillCommonBtn(x, data);
            });

            TranslateStaticLabel();

            // TryShow is called here and again from InitData, which the command calls on each
            // open.
            TryShow();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);

            TryShow();
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);

            facade.RemoveCmd(UI_StoreHouseBuyCommand.NAME);
        }

        private void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(this.transform, "2156", string.Empty, "UI/BG/title");
            // Label 2157 gets the replacement value 20 built into its text.
            UIHelper.TranslateStaticLable(this.transform, "2157", UIHelper.BuildReplaceContent("20"), "UI/BG/word");
        }
    }
}
