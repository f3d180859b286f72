/*
 * Loads UI pieces from asset bundles and places copies under given nodes: sounds, star rows and
 * star frames, button icons, player and pet heads, and a box-opening effect. The callbacks that
 * clone into a node first check that the node still exists, since it may be destroyed while the
 * load runs. Heads look up ResVO rows from DataBase for icons, then fill texts and backgrounds on
 * fixed child names such as Head, Frame, Lev and Name. FillBtnIcon here is the body of the partial
 * method that FillCommonBtn calls for icons.
 */
using System;
using System.Collections;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public static partial class UIHelper
    {
        /// <summary>
        /// 从资源包加载音效
        /// </summary>
        public static void GetAudioClipByName(string clipName, Action<AudioClip> callback, string bundle = null)
        {
            // A null bundle means the clip comes from audio_bundle. The callback goes straight to
            // the loader, so it receives whatever the loader delivers.
            UGUItools.LoadAssetByAssetBundle<AudioClip>(bundle ?? Enum_Bundle.audio_bundle.ToString(), clipName, callback);
        }

        /// <summary>
        /// 在 parent 下换上 num 颗星 (星的样式按用途), 放好后调 onDone
        /// </summary>
        public static void SetItemStars(Transform parent, int num, Enum_StarUseType type = Enum_StarUseType.Normal, Action onDone = null)
        {
            // The prefab name is the use type's enum name appended to UI_Item_Star_, so
            // Enum_StarUseType.Dance loads UI_Item_Star_Dance. That one loaded star is then cloned
            // num times.
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Item_Star_" + type, delegate (GameObject star)
            {
                // If the parent was destroyed before the load finished, nothing is cloned and
                // onDone is not called.
                if (parent == null)
                {
                    return;
                }
                // Old stars are cleared first so the row shows exactly num stars; a num of zero or
                // less leaves the parent empty. Object.Destroy is deferred, so the old stars
                // vanish only at the end of the frame.
                DestroyAllChildren(parent);
                for (int i = 0; i < num; i++)
                {
                    CloneGo(parent, star);
                }
                if (onDone != null)
                {
                    onDone();
                }
            });
        }

        /// <summary>
        /// 在 parent 下换上 num 星的底框 (三种样式), 放好后把它交给 onDone
        /// </summary>
        public static void SetItemBGStars(Transform parent, int num, Enum_StarType type, Action<GameObject> onDone = null)
        {
            // The star type's integer value picks the name pattern, and num fills the digit after
            // the zero. For example, type 0 with num 3 gives UI_Item_BG_03_prf, while a two-digit
            // num gives three digits, such as 012.
            string[] formats = { "UI_Item_BG_0{0}_prf", "UI_Item_ClothBG_0{0}_prf", "UI_Item_ArchiveBG_0{0}_prf" };
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), string.Format(formats[(int)type], num), delegate (GameObject bg)
            {
                if (parent == null)
                {
                    return;
                }
                // togglev true replaces any frame already there. The new frame starts at unit
                // scale and zero local position.
                GameObject go = CloneGo(parent, bg, 1f, true, true, true);
                if (onDone != null)
                {
                    // onDone gets the clone, not the loaded prefab, so callers change the instance
                    // in the scene.
                    onDone(go);
                }
            });
        }

        /// <summary>
        /// 宝箱打开的特效
        /// </summary>
        public static void CreateBoxEffect(GameObject box)
        {
            EffectHelper.PlayFx(new EffectHelper.EffectData()
            {
                Bundle = Enum_Bundle.ui_bundle.ToString(),
                Prefab = "E_UI_AwardBox_Open",
                Parent = box.transform,
                Time = 2f,
                DeleteOld = true,
            });
        }

        /// <summary>
        /// 从资源包加载预制体交给 callback (在协程里等它加载完)
        /// </summary>
        public static IEnumerator LoadPrefab(this string bundle, string prefabName, Action<GameObject> callback)
        {
            // An extension on the bundle name string, as in bundleName.LoadPrefab(name, cb), meant
            // to run as a coroutine. The caller resumes only after CoroutineLoadAsset finishes; a
            // null callback is skipped.
            yield return AssetBundleManager.CoroutineLoadAsset(bundle, prefabName, typeof(GameObject), delegate (AssetBundleOP request)
            {
                if (callback != null)
                {
                    callback(request.GetAsset<GameObject>());
                }
            });
        }

        /// <summary>
        /// 通用按钮的图标: 资源表里 id 的图标, 或界面包里的图标预制体, 换掉 icon 下原有的
        /// </summary>
        static partial void FillBtnIcon(Transform icon, FillCommonBtnData data)
        {
            // Defaults: the icon comes from ui_bundle under the name held in iconID.
            string bundle = Enum_Bundle.ui_bundle.ToString();
            string prefab = data.iconID;
            // When iconInRes is set, iconID is a ResVO key, and that row's bundle and prefab1
            // replace the defaults. If no row exists the defaults stay, so the id is tried as a
            // prefab name in ui_bundle.
            if (data.iconInRes)
            {
                ResVO vo = DataBase.GetData<ResVO>(data.iconID);
                if (vo != null)
                {
                    bundle = vo.bundle;
                    prefab = vo.prefab1;
                }
            }
            UGUItools.LoadAssetByAssetBundle<GameObject>(bundle, prefab, delegate (GameObject obj)
            {
                if (icon != null)
                {
                    // togglev true replaces the previous icon under the Icon node.
                    CloneGo(icon, obj, 1f, true, true, true);
                }
            });
        }

        /// <summary>
        /// 玩家头像的内容: 头像, 性别底框 (useRichBkg), 竞技段位框, 等级, 昵称, 左右翻转
        /// </summary>
        public class FillPlayerHeadData
        {
            /// <summary>
            /// Passed through ConstantUtils.GetIconNameByID to get the head prefab name. Null or
            /// empty loads no head and keeps the old one.
            /// </summary>
            public string headurl;
            /// <summary>
            /// Null means sex is unknown, which turns off the sex-based backgrounds even when
            /// useRichBkg is set.
            /// </summary>
            public SEX? sex;
            /// <summary>
            /// Cast to int and mapped by ConstantUtils.GetBgIconByID to a frame prefab name. An
            /// empty name leaves the Frame node empty.
            /// </summary>
            public long arenaDegree;
            /// <summary>
            /// Any negative value, including the default -1, leaves the Lev text untouched.
            /// </summary>
            public long lev = -1;
            /// <summary>
            /// Null leaves the Name text as it was.
            /// </summary>
            public string nickname;
            public bool useRichBkg;
            /// <summary>
            /// Only takes effect when the sex-based background is not shown.
            /// </summary>
            public bool useEmptyDefaultBkg = true;
            /// <summary>
            /// Mirrors the head clone horizontally.
            /// </summary>
            public bool flipIcon;
        }

        /// <summary>
        /// Pet head input. petID is looked up as a ResVO key for the icon; lev and name follow the
        /// same rules as in FillPlayerHeadData.
        /// </summary>
        public class FillPetHeadData
        {
            public uint petID;
            public long lev = -1;
            public string name;
        }

        /// <summary>
        /// 填玩家头像: Head 下放头像, Frame 下放段位框, BoyBkg/GirlBkg/DefaultBkg 按性别显示, Lev 和 Name 放等级昵称
        /// </summary>
        public static void FillPlayerHead(GameObject head, FillPlayerHeadData data)
        {
            if (head == null || data == null)
            {
                return;
            }
            Transform root = head.transform;
            Transform icon = root.Find("Head");
            if (icon != null && !string.IsNullOrEmpty(data.headurl))
            {
                // The old head is replaced only when a new one loads, because CloneGo clears Icon
                // inside the callback.
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), ConstantUtils.GetIconNameByID(data.headurl), delegate (GameObject obj)
                {
                    if (icon == null)
                    {
                        return;
                    }
                    GameObject go = CloneGo(icon, obj, 1f, true, true, true);
                    if (data.flipIcon)
                    {
                        // Set after CloneGo, this overrides the unit scale it gave with a mirror
                        // on X.
                        go.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                });
            }
            Transform frame = root.Find("Frame");
            string frameName = ConstantUtils.GetBgIconByID((int)data.arenaDegree);
            if (frame != null)
            {
                // The frame is cleared at once, before any load starts, so a degree with no frame
                // name leaves no stale frame behind.
                DestroyAllChildren(frame);
                if (!string.IsNullOrEmpty(frameName))
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), frameName, delegate (GameObject obj)
                    {
                        if (frame != null)
                        {
                            CloneGo(frame, obj, 1f, true, true, true);
                        }
                    });
                }
            }
            // Sex-based backgrounds need both useRichBkg and a known sex. For example, useRichBkg
            // true with sex null gives rich false, so DefaultBkg shows if useEmptyDefaultBkg is
            // set. Any sex other than SEX_FEMALE uses BoyBkg. At most one of the three backgrounds
            // ends up active.
            bool rich = data.useRichBkg && data.sex.HasValue;
            ShowChild(root, "BoyBkg", rich && data.sex.Value != SEX.SEX_FEMALE);
            ShowChild(root, "GirlBkg", rich && data.sex.Value == SEX.SEX_FEMALE);
            ShowChild(root, "DefaultBkg", !rich && data.useEmptyDefaultBkg);
            // A level of 0 is shown; only negative values skip the text.
            if (data.lev >= 0)
            {
                SetText(root, "Lev", data.lev.ToString());
            }
            SetText(root, "Name", data.nickname);
        }

        /// <summary>
        /// 填宠物头像: Head 下放宠物头像 (资源表里宠物 id 的图标), Lev 和 Name 放等级名字
        /// </summary>
        public static void FillPetHead(GameObject head, FillPetHeadData data)
        {
            if (head == null || data == null)
            {
                return;
            }
            Transform root = head.transform;
            Transform icon = root.Find("Head");
            // petID is turned into its decimal string to key the ResVO table. If there is no row,
            // no icon loads, but Lev and Name are still filled.
            ResVO vo = DataBase.GetData<ResVO>(data.petID.ToString());
            if (icon != null && vo != null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(vo.bundle, vo.prefab1, delegate (GameObject obj)
                {
                    if (icon != null)
                    {
                        CloneGo(icon, obj, 1f, true, true, true);
                    }
                });
            }
            if (data.lev >= 0)
            {
                SetText(root, "Lev", data.lev.ToString());
            }
            SetText(root, "Name", data.name);
        }

        /// <summary>
        /// Missing children are skipped silently, so head prefabs may leave out any of the
        /// backgrounds.
        /// </summary>
        static void ShowChild(Transform root, string path, bool show)
        {
            Transform child = root.Find(path);
            if (child != null)
            {
                child.gameObject.SetActive(show);
            }
        }
    }
}
