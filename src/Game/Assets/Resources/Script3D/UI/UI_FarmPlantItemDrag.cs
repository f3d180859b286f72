/*
 * Shows a dragged farm item icon that follows the held left mouse button and plants on farm grids
 * it passes over. Work starts only after both GameAwake and InitData have run, in either order,
 * and then a coroutine runs once per frame while the button is held: it moves the icon to the
 * pointer, raycasts the farm scene when the pointer is not over UI, and updates the tip.
 * had2SelectPos records whether the pointer has reached the selected collider. On release, a
 * successful drag destroys the icon at once, while an unsuccessful one tweens it back to its
 * origin, dispatches a cancel event and then destroys it.
 */
using UnityEngine;
using System.Collections;
using melbeVo;

namespace melbeVo
{
	public class UI_FarmPlantItemDrag : ViewBasic 
	{
		public class FarmPlantItemDragInitData : IData
		{
			public Vector3 originScreenPos;
			public string itemOrFarmId;
			public Transform tip;
		}

		/// <summary>
		/// Both flags must be true before TryWork starts the drag coroutine.
		/// </summary>
		private bool _awaked;
		private bool _inited;
		private FarmPlantItemDragInitData _data;
		/// <summary>
		/// Becomes true the first time the ray hits FarmProxy.selectCol, and decides whether the
		/// release counts as planted.
		/// </summary>
		private bool had2SelectPos = false;
		private FarmProxy _farmProxy;
		
		/// <summary>
		/// A single instance is re-filled by Init on every frame instead of being allocated each
		/// time.
		/// </summary>
		FarmClick.Click3DInfo clickInfo = new FarmClick.Click3DInfo();
		private FarmProxy TFarmProxy
		{
			get
			{
				if (_farmProxy == null)
					_farmProxy = (FarmProxy)facade.GetProxy(FarmCommand.NAME);
				return _farmProxy;
			}
		}

		protected override void GameAwake()
		{
			this.had2SelectPos = false;
			this._awaked = true;
			TryWork();
		}

		public override void InitData(IData data)
		{
			_data = data as FarmPlantItemDragInitData;
			_inited = true;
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
			OniTweenComplete();
		}

		private void TryWork()
		{
			if (!_awaked)
				return;

			if (!_inited)
				return;

			// Stopping by name first means a repeated InitData restarts the loop instead of
			// running two loops at once.
			StopCoroutine("IE_DoDrag");
			StartCoroutine("IE_DoDrag");
		}

		private IEnumerator IE_DoDrag()
		{
			// If the button is already up when the coroutine starts, the loop is skipped and
			// Finish runs right away.
			while (Input.GetMouseButton(0))
			{
				transform.localPosition = UIHelper.PosScreen2Canvas(GameConfig.CANVAS, UIHelper.GetClickPos(), this.transform);

				// Skips the scene raycast while the pointer is over UI, so grids under panels are
				// not acted on.
				if (!RoomProxy.ClickUI())
				{
					clickInfo.Init(FarmClick.RayClick());
					JudgeClickObj();
				}

				JudgeHideTip();

				yield return new WaitForEndOfFrame();
			}

			JudgeHideTip(true);
			
			Finish();
		}

		private void JudgeHideTip(bool forceHide = false)
		{
			// Once the tip is hidden, activeSelf is false and every later call returns here, so
			// the tip never reappears during this drag.
			if (_data.tip == null
				|| _data.tip.gameObject == null
				|| !_data.tip.gameObject.activeSelf)
				return;

			Vector3 diffPos = UIHelper.GetClickPos() - _data.originScreenPos;
			// For example, with origin (100,100) and pointer (130,145), the y difference is 45,
			// which is over 40, so the tip hides; otherwise it tracks the pointer.
			if (Mathf.Abs(diffPos.x) > 40 || Mathf.Abs(diffPos.y) > 40 || forceHide)
			{
				_data.tip.gameObject.SetActive(false);
			}
			else
			{
				_data.tip.localPosition = UIHelper.PosScreen2Canvas(GameConfig.CANVAS, UIHelper.GetClickPos(), _data.tip);
			}
		}

		private void JudgeClickObj()
		{
			// The first hit on the selected collider acts on it, hides the selection and the farm
			// control panel, and from then on each frame over any other collider acts again, so
			// dragging across grids applies to each one.
			if (!had2SelectPos && clickInfo.col == FarmProxy.selectCol)
			{
                UI_GameGuider.CheckUIGameGuider("10036");
				TryDoCtr();
				had2SelectPos = true;
				this.TFarmProxy.HideSelect();

				facade.DispatchEvent(new GameEvent(Event_Enum.UIFarmCtr_ShowOrHide.ToString(), new object[] { false }));
			}
			else if (had2SelectPos && clickInfo.col != FarmProxy.selectCol)
			{
				TryDoCtr();
			}
		}

		private void TryDoCtr()
		{
			if (clickInfo == null)
				return;
			if (clickInfo.col == null)
				return;
			if (clickInfo.col.gameObject == null)
				return;
			// Only colliders on the Furniture layer that carry a FarmGrid are acted on; anything
			// else is ignored.
			if (clickInfo.col.gameObject.layer != LayerMask.NameToLayer(Enum_Layer.Furniture.ToString()))
				return;

			FarmGrid grid = clickInfo.col.gameObject.GetComponent<FarmGrid>();
			if (grid != null)
			{
				grid.TryDoCtr();
			}

		}

		private void Finish()
		{
			if (had2SelectPos)
			{
                UI_GameGuider.CheckUIGameGuider("10034");
				// 已经种植完毕，彻底销毁
				OniTweenComplete();
				return;
			}

			// 放手，没达到播种要求
			Vector3 targetPos = UIHelper.PosScreen2Canvas(GameConfig.CANVAS, _data.originScreenPos, transform, "Canvas");
			iTween.MoveTo(gameObject, iTween.Hash(
				"islocal", true,
				"position", targetPos,
				"time", 0.3f,
				"easeType", iTween.EaseType.easeInQuad,
				"loopType", iTween.LoopType.none,
				"oncomplete", "OniTweenComplete"));
		}

		private void OniTweenComplete()
		{
			// This is reached from the tween's completion callback or from GameOnDestroy, and the
			// cancel event carries the id so the source icon can be shown again.
			if (!had2SelectPos)
			{
				facade.DispatchEvent(new GameEvent(Event_Enum.UIFarmCtr_CancelDrag2ReShowIcon.ToString(), new object[] { _data.itemOrFarmId }));
			}

			// Unity's overloaded null check also treats an already destroyed component as null.
			if (this != null && this.gameObject != null)
			{
				Destroy(gameObject);
			}
		}
	}
}
