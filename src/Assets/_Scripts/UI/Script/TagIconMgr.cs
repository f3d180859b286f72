/*
 * Maps a tag code string ("101" to "106") to the name of an effect prefab and loads that prefab
 * from the UI bundle, handing the loaded object to an optional callback. Hand effects use one
 * fixed name per tag, while pet effects pick one of three variants per tag by index from arrays
 * filled once in the constructor. Both lookups share the same six codes and pass their chosen name
 * to CommonDataMgr.GetBundlePrefab, so a tag added to one switch needs a matching case in the
 * other and, for pets, a new array.
 */
using proto;
using System;
using UnityEngine;

namespace melbeVo
{
    public class TagIconMgr
    {
        /// <summary>
        /// Each variant array holds exactly three names, so GetPetEffectByTag accepts random_id 0,
        /// 1 or 2 only.
        /// </summary>
        string[] tag_baqi_list;
        string[] tag_daimeng_list;
        string[] tag_jizhi_list;
        string[] tag_xuanku_list;
        string[] tag_qinhe_list;
        string[] tag_wanpi_list;

        public TagIconMgr ()
        {
            // The arrays must exist before GetPetEffectByTag indexes them, so they are filled
            // here, before any lookup can run.
            InitArray ();
        }

        public void tagDispose(){
        }

        public void GetHandEffectByTag(string tag_type, Action<GameObject> call_back = null){
            string pet_name = string.Empty;
            switch (tag_type)
            {
                case "101":
                    // 霸气
                    pet_name = "E_Baqi00";
                    break;
                case "102":
                    // 酷炫
                    pet_name = "E_Kuxuan00";
                    break;
                case "103":
                    // 激情
                    pet_name = "E_Jizhi00";
                    break;
                case "104":
                    // 萌弹
                    pet_name = "E_Wanpi00";
                    break;
                case "105":
                    // 呆萌
                    pet_name = "E_Daimeng00";
                    break;
                case "106":
                    // 亲和
                    pet_name = "E_Qinhe00";
                    break;
                // Any code outside "101" to "106" leaves the name empty, and that empty name is
                // still passed to the loader below.
                default:
                    pet_name = string.Empty;
                    break;
            }
            CommonDataMgr.GetBundlePrefab (Enum_Bundle.ui_bundle.ToString (), pet_name, call_back);
        }

        public void GetPetEffectByTag(string tag_type, int random_id, Action<GameObject> call_back = null)
        {
            string pet_name = string.Empty;
            switch (tag_type)
            {
                // random_id indexes a three-entry array; for example tag "105" with random_id 1
                // gives "E_Daimeng01b", while a value below 0 or above 2 throws
                // IndexOutOfRangeException before any load starts.
                case "101":
                    // 霸气
                    pet_name = tag_baqi_list [random_id];
                    break;
                // Tag "102" reads tag_xuanku_list, whose entries carry the E_Kuxuan prefix that
                // matches the hand effect for the same code.
                case "102":
                    // 酷炫
                    pet_name = tag_xuanku_list [random_id];
                    break;
                case "103":
                    // 激情
                    pet_name = tag_jizhi_list [random_id];
                    break;
                case "104":
                    // 萌弹
                    pet_name = tag_wanpi_list [random_id];
                    break;
                case "105":
                    // 呆萌
                    pet_name = tag_daimeng_list [random_id];
                    break;
                case "106":
                    // 亲和
                    pet_name = tag_qinhe_list [random_id];
                    break;
                default:
                    pet_name = string.Empty;
                    break;
            }
            CommonDataMgr.GetBundlePrefab (Enum_Bundle.ui_bundle.ToString (), pet_name, call_back);
        }

        void InitArray(){
            tag_baqi_list = new string[] { "E_Baqi01a", "E_Baqi01b", "E_Baqi01c" };
            tag_daimeng_list = new string[] { "E_Daimeng01a", "E_Daimeng01b", "E_Daimeng01c" };
            tag_jizhi_list = new string[] { "E_Jizhi01a", "E_Jizhi01b", "E_Jizhi01c" };
            tag_xuanku_list = new string[] { "E_Kuxuan01a", "E_Kuxuan01b", "E_Kuxuan01c" };
            tag_qinhe_list = new string[] { "E_Qinhe01a", "E_Qinhe01b", "E_Qinhe01c" };
            tag_wanpi_list = new string[] { "E_Wanpi01a", "E_Wanpi01b", "E_Wanpi01c" };
        }
    }
}
