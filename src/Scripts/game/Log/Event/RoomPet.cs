/*
 * Drives a pet standing in a room scene. On start it reads its creation parameters, picks one of
 * three behaviours from the command it was created with, and runs coroutines for walking, idle
 * animations and click reactions. Handlers registered in GameAwake and removed in GameOnDestroy
 * take position updates for the player's own pet, show/hide requests and clicks on 3D objects. The
 * walking and inClickAct flags are shared between coroutines so that random walks and idle acts
 * skip a turn while another action runs. Each frame a UI name label is kept over the pet and is
 * recomputed only when the pet or the main camera has moved.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using System;

namespace melbeVo
{
	/// <summary>
	/// 房间的宠物
	/// </summary>
	public class RoomPet : ClientPet
	{
		/// <summary>
		/// Mine follows positions sent for the player's own pet, WalkAI wanders inside walkRange,
		/// and WorkAI stays in place.
		/// </summary>
		public enum RoomPetType
		{
			Mine,
			WalkAI,
			WorkAI
		}

		/// <summary>
		/// Arrives as createPar; GameStart overwrites type from cmd.
		/// </summary>
		public class RoomPetData
		{
			public RoomPetType type;
			public CMD_Enum cmd;
			public Vector2 walkRange;
			public string name = string.Empty;
		}
		
		private bool walking = false;
		private bool inClickAct = false;

		private RoomPetData data;

		//名字节点
		private Text nameNode;

		//说话的节点
		private Transform _talkNode;
		/// <summary>
		/// Lazily finds the "Talk" child under the name label; it stays null until UpdateName has
		/// assigned a label.
		/// </summary>
		private Transform talkNode
		{
			get
			{
				if (null == nameNode)
				{
					return null;
				}
				if (null == _talkNode)
				{
					_talkNode = nameNode.transform.FindChild("Talk");
				}
				return _talkNode;
			}
		}

		//说话的文本
		private Text _talkTxt;
		/// <summary>
		/// Caches the Text of the talk node's "Text" child, and clears the cache whenever the label
		/// or talk node is missing.
		/// </summary>
		private Text talkTxt
		{
			get
			{
				if (null == nameNode || null == talkNode)
				{
					_talkTxt = null;
				}
				if (null == _talkTxt)
				{
					_talkTxt = talkNode.FindChild("Text").GetComponent<Text>();
				}
				return _talkTxt;
			}
		}

		//名字位置
		private Vector3 namePos;
		//上一次宠物的位置
		private Vector3 petLastPos;
		//上一次相机的位置
		private Vector3 cameraLastPos;

		/// <summary>
		/// Walk speed in world units per second along x; LerpRotFactor is the turn speed in degrees
		/// per second.
		/// </summary>
		public float LerpPosFactor = 1f;
		public float LerpRotFactor = 180f;
		
		protected override void GameAwake()
		{
			base.GameAwake();
			facade.AddEvent(Event_Enum.Room_UpdateMyPetPos.ToString(), EventUpdateMyPetPos);
			facade.AddEvent(Event_Enum.Room_ShowOrHidePets.ToString(), EventShowOrHidePets);
			facade.AddEvent(Event_Enum.Farm_Click3DObj.ToString(), EventClick3DObj);
		}
		
		protected override void GameStart()
		{
			base.GameStart();

			if(null != createPar)
			{
				//启动AI
				data = createPar as RoomPetData;
				// The type is derived from cmd. RoomPet1/2 also get a random starting local yaw of
				// 0–359, because the int Range excludes 360. Other commands keep the type they
				// were supplied with.
				switch (data.cmd)
				{
					case CMD_Enum.RoomPet0:
						data.type = RoomPetType.Mine;
						break;
					case CMD_Enum.RoomPet1:
					case CMD_Enum.RoomPet2:
						data.type = RoomPetType.WalkAI;
						SetRot(UnityEngine.Random.Range(0, 360));
						break;
					case CMD_Enum.RoomPet3:
					case CMD_Enum.RoomPet4:
						data.type = RoomPetType.WorkAI;
						break;
				}
			}
			StartPetAI();
		}

		protected override void GameUpdate()
		{
			base.GameUpdate();
			UpdateName();
		}

		protected override void GameOnDestroy()
		{
			base.GameOnDestroy();
			facade.RemoveEvent(Event_Enum.Room_UpdateMyPetPos.ToString(), EventUpdateMyPetPos);
			facade.RemoveEvent(Event_Enum.Room_ShowOrHidePets.ToString(), EventShowOrHidePets);
			facade.RemoveEvent(Event_Enum.Farm_Click3DObj.ToString(), EventClick3DObj);
		}

		/// <summary>
		/// 启动宠物AI
		/// </summary>
		private void StartPetAI()
		{
			if(null == data)
			{
				return;
			}
			// Every restart cancels any walk, rotation, act or talk coroutine and clears both
			// flags. The collider is re-enabled because a click act turns it off.
			StopAllCoroutines();

			ChangeCollider(true);
			walking = false;
			inClickAct = false;
			if(null != talkNode)
			{
				talkNode.gameObject.SetActive(false);
			}

			switch (data.type)
			{
				case RoomPetType.Mine:
					transform.localEulerAngles = new Vector3(0, 180, 0);
					// The own pet faces the camera side (180) and asks for its position by event
					// instead of wandering.
					facade.DispatchEvent(new GameEvent(Event_Enum.Room_QueryMyPetPos.ToString(), null));
					break;
				case RoomPetType.WorkAI:
					transform.localEulerAngles = new Vector3(0, 0, 0);
					break;
				case RoomPetType.WalkAI:
					StartCoroutine("IE_RandomWalk");
					break;
			}

			// Every type gets the idle-animation loop.
			StartCoroutine("IE_RandomAct");
		}

		/// <summary>
		/// 检测玩家是否点击3D对象
		/// </summary>
		private bool EventClick3DObj(object[] args)
		{
			// Always returns true. It ignores the own pet and clicks made during a click act, and
			// reacts only when the hit collider belongs to this object.
			if(null == data || RoomPetType.Mine == data.type || inClickAct)
			{
				return true;
			}
			if(null == args || 1 != args.Length)
			{
				return true;
			}
			FarmClick.Click3DInfo info = (FarmClick.Click3DInfo)args[0];
			if(info.col.gameObject != gameObject)
			{
				return true;
			}
			StopAllCoroutines();
			StartCoroutine("IE_DoClickAct");
			return true;
		}

		/// <summary>
		/// 播放一个被点击后的动作
		/// </summary>
		/// <returns></returns>
		private IEnumerator IE_DoClickAct()
		{
			// Disabling the collider keeps further clicks from hitting the pet until StartPetAI
			// turns it back on.
			ChangeCollider(false);
			inClickAct = true;

			//开始转动
			yield return StartCoroutine("IE_RotateTo", new RotateToData(){rotTar = 180, callBack = null, isLocal = false});
			//随机点击动作
			GetAnimator.SetInteger("id", 2 + UnityEngine.Random.Range(0, 3));
			yield return new WaitForEndOfFrame();
			GetAnimator.SetInteger("id", 5);
			//弹出对话
			ShowTalk(ConvertDataMgr.GetTextByID(UnityEngine.Random.Range(1800, 1811).ToString(), string.Empty));

			// Slightly longer than the 2 s the bubble stays visible.
			yield return new WaitForSeconds(2.1f);

			// A WorkAI pet turns back to local yaw 0. The first turn used world angles (isLocal
			// false).
			if (RoomPetType.WorkAI == data.type)
			{
				yield return StartCoroutine("IE_RotateTo", new RotateToData() { rotTar = 0, callBack = null });
			}

			//恢复原来的AI
			inClickAct = false;
			StartPetAI();
		}
		
		/// <summary>
		/// 更新自己的位置
		/// </summary>
		private bool EventUpdateMyPetPos(object[] args)
		{
			// Only an active own pet moves, and only to the x of the single Vector3 argument.
			if(null == data || RoomPetType.Mine != data.type)
			{
				return true;
			}
			if(!gameObject.activeInHierarchy)
			{
				return true;
			}
			if (null == args || 1 != args.Length)
			{
				return true;
			}
			Vector3 me = (Vector3)args[0];
			WalkTo(me.x);
			return true;
		}

		private bool EventShowOrHidePets(object[] args)
		{
			if (null == args || 1 != args.Length)
			{
				return true;
			}
			bool show = (bool)args[0];
			// Deactivating the object halts its coroutines in Unity. Showing it restarts the AI
			// from scratch.
			gameObject.SetActive(show);
			if (null != nameNode)
			{
				nameNode.gameObject.SetActive(show);
			}
			if (null != _shadow)
			{
				_shadow.gameObject.SetActive(show);
			}
			if(show)
			{
				StartPetAI();
			}
			return true;
		}

		private void ChangeCollider(bool enable)
		{
			Collider col = gameObject.GetComponent<Collider>();
			if (null != col)
			{
				col.enabled = enable;
			}
		}

		private void WalkTo(float x)
		{
			// Stopping by name first means a new target replaces a walk already in progress.
			StopCoroutine("IE_Walk");
			StartCoroutine("IE_Walk", x);
		}
		
		/// <summary>
		/// 转向
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private IEnumerator IE_RotateTo(RotateToData data)
		{
			if (null == data)
			{
				yield break;
			}
			//开始转动要切换动作
			GetAnimator.SetInteger("id", 0);

			float rotCur = data.isLocal ? transform.localEulerAngles.y : transform.eulerAngles.y;

			// Takes the short way round. Example: at 350 heading for 10, the difference is 340, so
			// the target becomes 370 and the pet turns +20 instead of −340. data.rotTar is changed
			// in place.
			if (Mathf.Abs(data.rotTar - rotCur) > 180)
			{
				data.rotTar = rotCur > data.rotTar ? data.rotTar + 360 : data.rotTar - 360;
			}
			float factor = (data.rotTar > rotCur ? 1 : -1);
			while(Mathf.Abs(rotCur - data.rotTar) > 0.5f)
			{
				rotCur = rotCur + Time.deltaTime * LerpRotFactor * factor;
				// An overshoot in one frame is clamped to the target. The loop otherwise ends once
				// within 0.5 degrees.
				if (((factor > 0) && (rotCur > data.rotTar)) || ((factor < 0) && (rotCur < data.rotTar)))
				{
					rotCur = data.rotTar;
					SetRot(rotCur, data.isLocal);
					break;
				}

				SetRot(rotCur, data.isLocal);
				yield return new WaitForEndOfFrame();
			}

			// Runs only if the rotation finishes; a stopped coroutine never calls it.
			if (null != data.callBack)
			{
				data.callBack();
			}
		}

		private IEnumerator IE_Walk(float x)
		{
			walking = true;
			float posTar = x;
			Vector3 posCur = transform.position;
			// Targets within 0.05 skip the turn and the walk. Otherwise the pet faces 90 (towards
			// +x) or 270, plays id 1, and moves at LerpPosFactor, clamping on overshoot.
			if (Mathf.Abs(posTar - posCur.x) >= 0.05f)
			{
				yield return StartCoroutine("IE_RotateTo", new RotateToData() { rotTar = x > transform.position.x ? 90 : 270, callBack = null });

				GetAnimator.SetInteger("id", 1);
				float curX = transform.position.x;
				float factor = (x > curX ? 1 : -1);
				while (Mathf.Abs(curX - x) > 0.05f)
				{
					curX = curX + Time.deltaTime * LerpPosFactor * factor;
					if (((factor > 0) && (curX > x)) || ((factor < 0) && (curX < x)))
					{
						curX = x;
						SetPos(curX);
						break;
					}

					SetPos(curX);
					yield return new WaitForEndOfFrame();
				}
			}

			// After any walk the own pet faces 180 again, and the others pick a random yaw.
			yield return StartCoroutine("IE_RotateTo", new RotateToData() { rotTar = (RoomPetType.Mine == data.type) ? 180 : UnityEngine.Random.Range(0f, 360f), callBack = null });
			
			walking = false;
		}

		private void SetPos(float x)
		{
			Vector3 pos = transform.position;
			pos.x = x;
			transform.position = pos;
		}

		public class RotateToData
		{
			public float rotTar;
			public Action callBack = null;
			/// <summary>
			/// Defaults to local angles, which IE_Walk's rotations rely on.
			/// </summary>
			public bool isLocal = true;
		}

		private void SetRot(float y, bool isLocal = true)
		{
			// Only y is rewritten, so pitch and roll are kept.
			Vector3 eular = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			eular.y = y;
			if (isLocal)
			{
				transform.localEulerAngles = eular;
			}
			else
			{
				transform.eulerAngles = eular;
			}
		}

		private IEnumerator IE_RandomWalk()
		{
			while(true)
			{
				// The int Range gives whole waits of 6 to 9 seconds. Attempts made while walking
				// or in a click act are skipped, not queued.
				yield return new WaitForSeconds(UnityEngine.Random.Range(6, 10));
				if(!walking && !inClickAct)
				{
					WalkTo(UnityEngine.Random.Range(data.walkRange.x, data.walkRange.y));
				}
			}
		}

		private IEnumerator IE_RandomAct()
		{
			while (true)
			{
				yield return new WaitForSeconds(UnityEngine.Random.Range(6, 10));
				if (!walking && !inClickAct)
				{
					GetAnimator.SetInteger("id", 2 + UnityEngine.Random.Range(0, 3));
					yield return new WaitForEndOfFrame();
					// If a walk started during that frame, id 5 is not set, so the walk animation
					// is not overridden.
					if (!walking)
					{
						GetAnimator.SetInteger("id", 5);
					}
				}
			}
		}

		private void ShowTalk(string txt)
		{
			if (null == talkNode || null == talkTxt)
			{
				return;
			}
			StartCoroutine("IE_ShowTalk", txt);
		}

		private IEnumerator IE_ShowTalk(string txt)
		{
			// Moving the label to the last sibling draws the bubble above the other labels. The
			// bubble grows from zero over 0.5 s and hides after 2 s.
			nameNode.transform.SetAsLastSibling();
			talkNode.gameObject.SetActive(true);
			talkNode.localScale = Vector3.zero;
			talkTxt.text = txt;
			iTween.ScaleTo(talkNode.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));
			yield return new WaitForSeconds(2f);
			if (null != talkNode)
			{
				talkNode.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// 更新名字
		/// </summary>
		private void UpdateName()
		{
			if(null == data)
			{
				return;
			}
			//没有就加载一个名字UI
			if (null == nameNode)
			{
				//请求资源，然后展示
				switch (data.cmd)
				{
					case CMD_Enum.RoomPet1:
						nameNode = RoomProxy.p1;
						break;
					case CMD_Enum.RoomPet2:
						nameNode = RoomProxy.p2;
						break;
					case CMD_Enum.RoomPet3:
						nameNode = RoomProxy.p3;
						break;
					case CMD_Enum.RoomPet4:
						nameNode = RoomProxy.p4;
						break;
				}
				if (null != nameNode)
				{
					nameNode.gameObject.SetActive(true);
					nameNode.text = data.name;
					petLastPos = transform.position;
					cameraLastPos = Camera.main.transform.position;
					// The first placement is 1.2 units above the pet. Later updates change only x,
					// so the label keeps that first height.
					namePos = UIHelper.PosWorld2Canvas(petLastPos + new Vector3(0, 1.2f, 0), GameConfig.CANVAS, nameNode.transform);
					nameNode.transform.localPosition = namePos;
				}
			}
			if (null != nameNode)
			{
				//和上次节点位置一样，直接返回
				if (object.Equals(petLastPos, transform.position) && object.Equals(cameraLastPos, Camera.main.transform.position))
				{
					return;
				}
				petLastPos = transform.position;
				cameraLastPos = Camera.main.transform.position;
				namePos.x = UIHelper.PosWorld2Canvas(petLastPos, GameConfig.CANVAS, nameNode.transform).x;
				nameNode.transform.localPosition = namePos;
			}
		}

		#region Log
		/// <summary>
		/// 查看详细数据
		/// </summary>
		[ContextMenu("ShowInfo")]
		private void ShowInfo()
		{
			// A context-menu helper that logs the walk range bounds.
			DebugTool.LogOrange(data.walkRange.x + " " + data.walkRange.y);
		}
		#endregion
	}
}
