/*
 * Shows a floating "+N" score that rises and then destroys itself. GameAwake and InitData each set
 * a flag and call TryWork, which starts the motion only once both have run.
 */
using UnityEngine;
using AssetBundles;

namespace melbeVo
{
	public class UI_TrainPetScoreTip : ViewBasic
	{
		public class TrainPetScoreTipInitData : IData
		{
			public int num;
			public float time;
		}

		private bool _awaked;
		private bool _inited;
		private NumImageCtr _numImageCtr;
		private TrainPetScoreTipInitData _data;
		
		public UI_TrainPetScoreTip()
		{
		}

		
		protected override void GameAwake()
		{
			_numImageCtr = gameObject.AddComponent<NumImageCtr>();
			_numImageCtr.InitImageList(1, 1f);
			_awaked = true;
			TryWork();
		}
		
		/// <summary>
		/// ShowNum uses the component added in GameAwake, so this must be called after GameAwake.
		/// </summary>
		public override void InitData(IData data)
		{
			_data = data as TrainPetScoreTipInitData;
			_numImageCtr.ShowNum(string.Format("+{0}", _data.num));
			_inited = true;
			TryWork();
		}
		
		protected override void GameStart ()
		{

		}
		
		protected override void GameUpdate()
		{

		}
		
		protected override void GameOnDestroy()
		{
			
		}

		private void TryWork()
		{
			if(!_awaked || !_inited)
			{
				return;
			}
			// Moves 85 units up in local space over the given time. iTween then calls AnimationEnd
			// by name, which stops the tweens and destroys the tip.
			iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "position", transform.localPosition + new Vector3(0f, 85f, 0f), "time", _data.time, "easeType", iTween.EaseType.linear, "oncomplete", "AnimationEnd"));
		}

		private void AnimationEnd()
		{
			iTween.Stop(gameObject);
			GameObject.Destroy(gameObject);
		}
	}
}
