/*
 * Shows one reward entry of a shop box. InitData looks up a ParamVO by the type id, sets the title
 * from its name9 text id and the count as "x" plus num, and builds its prefab3 from its bundle
 * under the icon parent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
	public class UI_ShopBoxCardItem : ViewBasic
	{
		private Text titleTex;
		private Transform IconParent;

		private Text numTex;

		protected override void GameAwake()
		{
			titleTex = this.transform.FindChild("title").GetComponent<Text>();
			IconParent = this.transform.FindChild("card/IconParent");
			numTex = this.transform.FindChild("bg/num").GetComponent<Text>();
		}

		public void InitData(int type,int num)
		{
            ParamVO paramVO = DataBase.GetData<ParamVO>(type.ToString());
			titleTex.text = ConvertDataMgr.GetTextByID(paramVO.name9,string.Empty);
			// The count is prefixed with "x", so a num of 3 is shown as "x3".
			numTex.text = "x" + num;

            CommonDataMgr.createPrefab(IconParent.gameObject, paramVO.bundle, paramVO.prefab3,null,true);
		}
			
		private GameProxy gameProxy() { return (GameProxy)facade.GetProxy(GameCommand.NAME); }

		protected override void GameStart()
		{

		}

		protected override void GameOnDestroy()
		{


		}

		protected override void GameUpdate()
		{

		}
	}
}
