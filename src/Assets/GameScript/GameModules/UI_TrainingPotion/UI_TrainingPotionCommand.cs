/*
 * Opens the training potion popup, loading its prefab from the UI bundle on the first execute and
 * reactivating the cached instance afterwards. The prefab is placed under the lower root canvas
 * and paired with a new mediator, and the open sound plays in both paths. OnCreate sets up the
 * proxy, and OnDispose destroys the instance if there is one.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

namespace melbeVo
{
	public class UI_TrainingPotionCommand : CommandBasic
	{
		private UI_TrainingPotion _potion;
		
		public static string NAME
		{
			get{
				return CMD_Enum.UI_TrainingPotion.ToString();
			}
		}
		
		public UI_TrainingPotionCommand()
		{
		}
		
		protected override void OnExecute(IEvent evt)
		{
			if(_potion == null)
			{
				AssetBundleManager.StartCoroutine(LoadUI());
			}
			else
			{
				UIHelper.SetActive(true,_potion.gameObject);
				GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian, null);
			}
		}
		
		public override void OnCreate()
		{
			proxy = new UI_TrainingPotionProxy(NAME);
		}
		
		protected override void OnDispose()
		{
			if(_potion != null)
			{
				GameObject.Destroy(_potion.gameObject);
			}
		}
		
		/// <summary>
		/// _potion is set only inside the load callback, so it stays null until the prefab has
		/// finished loading.
		/// </summary>
		private IEnumerator LoadUI()
		{
			GameObject m_front_canvas = UGUItools.RootCanvasGo_DOWN.gameObject;
			string ui_bundle = Enum_Bundle.ui_bundle.ToString();
			yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle,"UI_TrainingPotion",(obj) => {
				var _trainingPotion = UGUItools.createCompByPrefab<UI_TrainingPotion>(obj,m_front_canvas);
				_trainingPotion.transform.localRotation = Quaternion.Euler(Vector3.zero);
				mediator = new UI_TrainingPotionMediator(_trainingPotion,_NAME);
				
				_potion = _trainingPotion;
				UIHelper.SetActive(true,_potion.gameObject);
				GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian, null);
			}));
		}
	}
}
