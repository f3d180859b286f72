/*
 * Shows a one-off floating award label: an icon, a name prefab and/or an image-drawn number that
 * rise and then destroy themselves. The static ShowTip builds a new GameObject, attaches this
 * component and calls Init with key/value pairs before Unity runs Start. GameStart then loads the
 * tip prefab under the given parent, and the private ShowTip fills in the parts and starts the
 * rise. DelayDelete ends the tip: it waits out the flight, may launch a fly-up effect for the
 * award, and destroys both the tip and its host object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using proto;
using AssetBundles;

namespace melbeVo
{
	public class UI_AwardTip : ViewBasic
	{
        private Transform m_AwardIcon;
		private Transform m_AwardName;
		private Transform m_AwardNum;
        private NumImageCtr _numImageCtr;
        private Transform m_Parent;
		private Vector3 m_StartPos;
        private float m_FlyDis;
        private float m_FlyTime;
		private String m_IconPrefab;
		private String m_NameBundle;
		private String m_NamePrefab;
		private String m_Num;
		private Res m_Res;
		private GameObject m_Tip;

		/// <summary>
		/// 显示飘字,创建完组件以后调用
		/// </summary>
		/// <param name="args">参数,Hashtable,见下:
		/// 需要参数: icon, name_bundle, name_prefab, num 其中任意一个组合;
		/// 可选参数: pos, dis, time;
		/// 
		/// parent   父节点, Transform数据类型
		/// icon     chat_emoji中的资源名称
		/// name_bundle  名称使用的资源包名
		/// name_prefab  名称使用的资源名
		/// num      数量 num_bitmap中的图片名称
	    /// pos      飘字起始位置 注意是相对背景板的. 默认值 Vector3.zero
		/// dis      飘字飞行距离 默认值 80
		/// time     飘字飞行时间 默认值 2
		/// res      飘字奖励
		/// </param>
		public static void ShowTip(params object[] args)
		{
			GameObject tip = new GameObject("AwardTip");
			UI_AwardTip ctrl = tip.AddComponent<UI_AwardTip>();
			ctrl.Init(args);
		}

		protected override void GameAwake()
		{
		}

		protected override void GameStart()
		{
			UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_AwardTip", delegate (GameObject obj)
			{
				// this == null uses Unity's destroyed-object check, so a callback that arrives
				// after Clean does nothing.
				if (this == null || gameObject == null)
					return;
				m_Tip = UGUItools.CreateCompByPrefab(obj, m_Parent.gameObject, false, false);
				m_Tip.transform.rotation = Quaternion.Euler(Vector3.zero);
				m_Tip.transform.localScale = Vector3.one;
				m_Tip.transform.localPosition = m_StartPos;
				m_Tip.SetActive(false);
	            ShowTip();
			});
            // This is a fallback timer: if the prefab load never completes, the host is cleaned up
            // after 3 seconds. ShowTip later restarts it with the flight time.
            StopCoroutine("DelayDelete");
            StartCoroutine("DelayDelete", 3.0f);
		}

		protected override void GameUpdate()
		{
		}

		protected override void GameOnDestroy()
		{
		}

		public void Init(params object[] arg)
		{
			if (null == arg || arg.Length <= 1)
			{
				Clean();
				return;
			}
			int __length = arg.Length;
			// Arguments alternate key and value, e.g. ("parent", t, "num", "5") becomes two
			// entries; Hashtable.Add throws if a key appears twice.
			Hashtable __hb = new Hashtable(__length >> 1);
			if ((__length ^ 1) == 1)
			{
				Clean();
				return;			
			} 
			else
			{
				// With an odd count, the loop bound drops the trailing unpaired argument.
				for (int i = 0; i < __length - 1; i+=2 )
				{
					__hb.Add(arg[i], arg[i + 1]);
				}

				// parent is mandatory; without it the host object is destroyed and nothing is
				// shown.
				if (!__hb.Contains("parent"))
				{
					Clean();
					return;
				}
				m_Parent = (Transform)__hb["parent"];
				
				if (__hb.Contains("icon"))
				{
					m_IconPrefab = (string)__hb["icon"];
				}
				else
				{
					m_IconPrefab = string.Empty;
				}
				
				if (__hb.Contains("name_bundle"))
				{
					m_NameBundle = (string)__hb["name_bundle"];
				}
				else
				{
					m_NameBundle = string.Empty;
				}

				if (__hb.Contains("name_prefab"))
				{
					m_NamePrefab = (string)__hb["name_prefab"];
				}
				else
				{
					m_NamePrefab = string.Empty;
				}				
				if (__hb.Contains("num"))
				{
					m_Num = (string)__hb["num"];
				}
				else
				{
					m_Num = string.Empty;
				}
				// Something must be visible: an icon, a complete name bundle/prefab pair, or a
				// number. A name bundle on its own does not count.
				if (string.IsNullOrEmpty(m_IconPrefab) && 
					(string.IsNullOrEmpty(m_NameBundle) || string.IsNullOrEmpty(m_NamePrefab)) &&
					(string.IsNullOrEmpty(m_Num)))
				{
					Clean();
					return;
				}
				// pos
				if (__hb.Contains("pos"))
				{
					m_StartPos = (Vector3) __hb["pos"];
				}
				else
				{
					m_StartPos = Vector3.zero;
				}

				// dis
				if (__hb.Contains("dis"))
				{
					// Values are unboxed, so dis and time must be passed as float; a boxed int
					// such as 80 throws InvalidCastException.
					m_FlyDis = (float) __hb["dis"];
				}
				else
				{
					m_FlyDis = 80;
				}

				// time
				if (__hb.Contains("time"))
				{
					m_FlyTime = (float)__hb["time"];
				}
				else
				{
					m_FlyTime = 2;
				}


                if (__hb.Contains("res"))
                {
                    m_Res = (Res)__hb["res"];
                }
                else
                {
                    m_Res = null;
                }

			}
		}

		private void Clean()
		{
			if (m_Tip != null)
			{
				Destroy(m_Tip);
			}

			if (gameObject != null)
			{
				Destroy(gameObject);
			}
		}

		private void  ShowTip()
		{
			m_AwardIcon = m_Tip.transform.FindChild("Icon");
			m_AwardName = m_Tip.transform.FindChild("Name");
			m_AwardNum = m_Tip.transform.FindChild("Num");

			if (!string.IsNullOrEmpty(m_NameBundle) && !string.IsNullOrEmpty(m_NamePrefab))
			{
				m_AwardName.gameObject.SetActive(true);
				UGUItools.LoadAssetByAssetBundle<GameObject>(m_NameBundle, m_NamePrefab, delegate (GameObject obj)
				{
					if (this == null || gameObject == null)
						return;
					if (obj != null)
					{
						GameObject goi1 = UIHelper.CloneGo(m_AwardName, obj, 1.0f, true);
						if (goi1 != null)
						{
							if (goi1.transform as RectTransform != null)
							{
								(goi1.transform as RectTransform).sizeDelta = new Vector2(60, 32);
							}
							goi1.SetActive(true);
						}
					}
				});
			}
			else
			{
				m_AwardName.gameObject.SetActive(false);
			}


			if (!string.IsNullOrEmpty(m_Num))
			{
				_numImageCtr = m_AwardNum.gameObject.AddComponent<NumImageCtr>();
				_numImageCtr.InitImageList(1,1.0f);
        		_numImageCtr.ShowNum(m_Num);
				m_AwardNum.gameObject.SetActive(true);
			}
			else
			{
				m_AwardNum.gameObject.SetActive(false);
			}


            // Resets alpha and then tweens it. Meanwhile iTween moves the tip up by m_FlyDis in
            // local space over m_FlyTime, e.g. 80 units in 2 s with the defaults.
            UIAlphaHelper.Get(gameObject).Reset(1);
            UIAlphaHelper.Get(gameObject).DoTween(0, 1, iTween.EaseType.linear);
            iTween.MoveTo(m_Tip, iTween.Hash("islocal", true, "position", m_Tip.transform.localPosition + new Vector3(0, m_FlyDis, 0), "time", m_FlyTime, "easeType", iTween.EaseType.linear));

			// The icon slot is emptied first so that only the loaded icon shows. When an icon is
			// requested, the tip stays hidden and the timer is not restarted until the load
			// callback returns, even if that load yields null.
			m_AwardIcon.gameObject.SetActive(false);
			UIHelper.DestroyAllChildren(m_AwardIcon, string.Empty);

			if (!string.IsNullOrEmpty(m_IconPrefab))
			{
				UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), m_IconPrefab, delegate (GameObject obj)
				{
					if (this == null || gameObject == null)
						return;
					if ( obj != null )
					{
						UGUItools.CreateCompByPrefab(obj, m_AwardIcon.gameObject, false, false);
						m_AwardIcon.gameObject.SetActive(true);
					}
					m_Tip.SetActive(true);
                    StopCoroutine("DelayDelete");
                    StartCoroutine("DelayDelete", m_FlyTime);
				});
			}
			else
			{
				m_Tip.SetActive(true);
                StopCoroutine("DelayDelete");
                StartCoroutine("DelayDelete", m_FlyTime);
			}

		}

		private IEnumerator DelayDelete(float time)
		{
			// Counts down by scaled frame time, e.g. 2 s at 60 fps takes about 120 frames; a time
			// scale of zero stalls it.
			while (time > 0)
			{
				yield return new WaitForEndOfFrame();
				time -= Time.deltaTime;
			}
            // When a reward was given, it is converted to drop data and flown up from the tip's
            // position, with one frame allowed before the tip is destroyed.
            if (m_Res != null)
            {
                List<Res> reslist = new List<Res>();
                reslist.Add(m_Res);
                List<dropData> drops = ConvertDataMgr.Res2DropData(reslist);
                CommonDataMgr.CreateFlyToUpEffect(drops, m_Tip.transform);
                yield return new WaitForEndOfFrame();
            }
			Clean();
		}
	}
}
