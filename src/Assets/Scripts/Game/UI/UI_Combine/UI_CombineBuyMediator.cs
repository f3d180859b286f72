/*
 * The mediator destroys its view on dispose. ShowCombineBuy opens the quick-buy screen for the
 * missing materials, registering the command only when absent, then executing it. It has no reopen
 * option, so an existing command is reused.
 */
using System.Collections.Generic;
using UnityEngine;
using proto;

namespace melbeVo
{
    public class UI_CombineBuyMediator : MediatorBasic
    {
        public UI_CombineBuyMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
        }

        protected override void OnDispose()
        {
            if (view != null)
            {
                GameObject.Destroy(view.gameObject);
            }
        }

        /// <summary>
        /// 打开快速购买界面: 缺少的材料及数量
        /// </summary>
        public static void ShowCombineBuy(List<Res> lack_list)
        {
            if (!Facade.instance.HasCmd(UI_CombineBuyCommand.NAME))
            {
                Facade.instance.RegisterCmd(typeof(UI_CombineBuyCommand), UI_CombineBuyCommand.NAME);
            }
            // The missing list is wrapped in CombineBuyInitData as the event's payload.
            Facade.instance.ExecuteCmd(new GameEvent(UI_CombineBuyCommand.NAME, new UI_CombineBuy.CombineBuyInitData() { list = lack_list }));
        }
    }
}
