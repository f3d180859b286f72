/*
 * Holds the fixed staging data for the six pets of the Story2 scene and tracks which pet the
 * player has selected. OnCreate rebuilds the config list and starts loading each pet's audio clips
 * from its asset bundle. The scene reads positions, layers and shadow settings from the list by
 * index. SelectOnePet records the choice and broadcasts UIStory2_SelectOne so the scene can move
 * its camera and start that pet's acts.
 */
using UnityEngine;
using System.Collections.Generic;
using melbeVo.Utils;
using static PetEnum;

namespace melbeVo
{
	public class Story2Proxy : ProxyBasic
	{
		public static bool ReadyRegisterPetShow = false;
		public const float PreStoryLen = 17.0f;
		
		public class PetConfig
		{
			public uint petID;
			public int posID;
			public Enum_Layer layer;
			public int shadowIdx;
			public Vector3 pos;
			public Vector3 rot;
			public Vector3 scale;
			public AudioID audio1 = AudioID.None;
			public AudioID audio2 = AudioID.None;
            public string audioBundle;
			public AudioClip clip1;
			public AudioClip clip2;
			public float shadowDelay;

			/// <summary>
			/// Looks up the audio config for each of the two audio IDs and starts a bundle load
			/// only when the config names a prefab. clip1 and clip2 stay null until a callback
			/// delivers a non-null asset, so readers must check them for null.
			/// </summary>
			public void LoadClip()
			{
				YardPetAudioMgr.PetAudioDataConfig _cfg1 = YardPetAudioMgr.GetPetAudioDataConfig(petID, audio1);
				if (!string.IsNullOrEmpty(_cfg1.prefabName))
				{
					UGUItools.LoadAssetByAssetBundle<AudioClip>(audioBundle, _cfg1.prefabName, (obj) =>
					{
						if (obj != null)
						{
							clip1 = obj;
						}
					});
				}
				YardPetAudioMgr.PetAudioDataConfig _cfg2 = YardPetAudioMgr.GetPetAudioDataConfig(petID, audio2);
				if (!string.IsNullOrEmpty(_cfg2.prefabName))
				{
					UGUItools.LoadAssetByAssetBundle<AudioClip>(audioBundle, _cfg2.prefabName, (obj) =>
					{
						if (obj != null)
						{
							clip2 = obj;
						}
					});
				}
			}
		}
		/// <summary>
		/// List index is the slot the scene uses for its animator and shadow arrays, while posID
		/// picks the scene node p{posID+1}.
		/// </summary>
		public List<PetConfig> _petConfig = new List<PetConfig>();

		/// <summary>
		/// -1 means no pet chosen yet; SelectOnePet moves the previous current index here.
		/// </summary>
		public int _lastPetIdx = -1;
		public int _curPetIdx = -1;
		
		public Story2Proxy(string NAME) : base(NAME) {}

		public override void OnCreate ()
		{
			// Clearing first keeps a repeated OnCreate from appending a second set of six entries.
			_petConfig.Clear();

			_petConfig.Add(new PetConfig()
			{
				petID = 300003,
				posID = 4,
				layer = Enum_Layer.pet1,
				shadowIdx = 0,
				pos = new Vector3(-0.569f, 0.526f, 3.085f),
				rot = new Vector3(0f, 173.685f, 0f),
				scale = new Vector3(1.2f, 1.2f, 1.2f),
				audio1 = AudioID.SitChild1,
				audio2 = AudioID.SitChild2,
				audioBundle = Enum_Bundle.pet005_bundle.ToString(),
				shadowDelay = 1.5f,
			});
			_petConfig.Add(new PetConfig()
			{
				petID = 300001,
				posID = 0,
				layer = Enum_Layer.pet2,
				shadowIdx = 1,
				pos = new Vector3(-2.539043f, 0f, 0.4289562f),
				rot = new Vector3(0f, 177.0066f, 0f),
				scale = new Vector3(1.2f, 1.2f, 1.2f),
				audio1 = AudioID.LieChild1,
				audio2 = AudioID.None,
				audioBundle = Enum_Bundle.pet001_bundle.ToString(),
				shadowDelay = 0.4f,
			});
			_petConfig.Add(new PetConfig()
			{
				petID = 300002,
				posID = 1,
				layer = Enum_Layer.pet3,
				shadowIdx = 2,
				pos = new Vector3(4.56f, 0.095f, -1.832f),
				rot = new Vector3(0f, -52.749f, 0f),
				scale = Vector3.one,
				audio1 = AudioID.LayChild1,
				audio2 = AudioID.None,
				audioBundle = Enum_Bundle.pet002_bundle.ToString(),
				shadowDelay = 1.8f,
			});
			// shadowDelay is left at 0, so the scene passes delayShow false for this pet's intro
			// shadow.
			_petConfig.Add(new PetConfig()
			{
				petID = 300005,
				posID = 2,
				layer = Enum_Layer.pet5,
				shadowIdx = 4,
				pos = new Vector3(-3.288f, 0.02f, -2.868f),
				rot = new Vector3(0f, 45.0758f, 0f),
				scale = Vector3.one,
				audio1 = AudioID.StandChild1,
				audio2 = AudioID.None,
				audioBundle = Enum_Bundle.pet003_bundle.ToString(),
			});
			// The UIPet layer makes the scene skip shadow creation for this pet.
			_petConfig.Add(new PetConfig()
			{
				petID = 300010,
				posID = 3,
				layer = Enum_Layer.UIPet,
				shadowIdx = 0,
				pos = new Vector3(5.75f, 1.58f, 3.119f),
				rot = new Vector3(0f, -144.65f, 0f),
				scale = new Vector3(1.2f, 1.2f, 1.2f),
				audio1 = AudioID.SitChild1,
				audio2 = AudioID.SitChild2,
				audioBundle = Enum_Bundle.pet010_bundle.ToString(),
			});
			_petConfig.Add(new PetConfig()
			{
				petID = 300008,
				posID = 5,
				layer = Enum_Layer.pet4,
				shadowIdx = 3,
				pos = new Vector3(3.95f, 0.308f, 1.56f),
				rot = new Vector3(0f, -171.154f, 0f),
				scale = Vector3.one,
				audio1 = AudioID.LieChild2,
				audio2 = AudioID.None,
				audioBundle = Enum_Bundle.pet008_bundle.ToString(),
				shadowDelay = 3f,
			});

			// Loads only start here, so a clip can still be null when the scene first plays an
			// act.
			foreach (var cfg in _petConfig)
			{
				cfg.LoadClip();
			}
		}
		
		public override void OnDispose ()
		{

        }

        public void SelectOnePet(int idx)
		{
			// Re-selecting the current pet is ignored, so no event fires and the scene's camera
			// and act coroutines are not restarted.
			if (idx == _curPetIdx)
			{
				return;
			}
			_lastPetIdx = _curPetIdx;
			_curPetIdx = idx;
			facade.DispatchEvent(new GameEvent(Event_Enum.UIStory2_SelectOne.ToString(), null));
		}
	}
}
