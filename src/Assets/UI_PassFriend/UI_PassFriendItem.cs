/*
 * Draws one pass-friend row. GameAwake caches the name, score and icon holders, and takes the
 * direct children of leftParent as rank markers. InitData activates the row, fills the texts,
 * loads the head into the icon's prefab child, and shows only the marker whose index equals rank -
 * 1.
 */
using UnityEngine;
using melbeVo;
using UnityEngine.UI;
using proto;
namespace melbeVo
{
	public class UI_PassFriendItem : ViewBasic 
	{
		private Transform m_rankTrans;
		//头像的地方
		private Transform m_iconTrans;
		//名字
		private Text m_nameTex;
		//分数
		private Text m_scoreTex;

		private PassFriendItemDataToUI m_itemData;
		private RectTransform[] m_rankList;

		protected override void GameAwake ()
		{
			m_rankTrans = transform.FindChild("leftParent");
			m_iconTrans = transform.FindChild("icon");
			m_nameTex = transform.FindChild("name/Text").GetComponent<Text>();
			m_scoreTex = transform.FindChild("score/Text").GetComponent<Text>();
			// Child order sets the rank each marker stands for, with index 0 for rank 1.
			m_rankList = m_rankTrans.FindComsInDirectChilren<RectTransform>();
		}

		protected override void GameStart ()
		{

		}

		public override void InitData (IData data)
		{
			UIHelper.SetActive(true , gameObject);
			m_itemData = data as PassFriendItemDataToUI;
			
			//名称
			m_nameTex.text = m_itemData.name.ToString();
			//头像
			PrefabInPrefab.GetChild(m_iconTrans , (GameObject obj)=>{
				// The arena grade comes from the current player, not from the row's data.
				UIHelper.FillPlayerHead(obj , new UIHelper.FillPlayerHeadData(){sex=(SEX?)m_itemData.sex,headurl=m_itemData.avatar,arenaDegree= GameProxy.m_PlayerInfo.playervo.arena_grade,useRichBkg=true});
			});

			//分数
			m_scoreTex.text = m_itemData.score.ToString();

			//显示隐藏rank
			for(int i = 0 ; i < m_rankList.Length ; i++)
			{
				//对比相同的rank
				if(i == m_itemData.rank - 1)
				{
					//相同显示
					UIHelper.SetActive(true , m_rankList[i].gameObject);
				}
				else
				{
					//不相同隐藏
					UIHelper.SetActive(false , m_rankList[i].gameObject);
				}
			}
		}

		protected override void GameUpdate ()
		{

		}

		protected override void GameOnDestroy ()
		{

		}
	}

	//由外界传入的信息
	public class PassFriendItemDataToUI : IData
	{
		//头像
		public string avatar;
		//名字
		public string name ;
		//排名
		public int rank ;
		//分数
		public int score;
		//是否是自己
		public bool isSelf;
		//性别
		public SEX sex;
		/// <summary>
		/// Stores the given values unchanged.
		/// </summary>
		public PassFriendItemDataToUI(string _ava , string _name , int _rank , int _score , bool _is_self , SEX _sex)
		{
			avatar = _ava;
			name = _name;
			rank = _rank;
			score = _score;
			isSelf = _is_self;
			sex = _sex;
		}
	}
}
