/*
 * Holds the shop's shared state and builds its lists from the static ShopVO table and the server's
 * shop query reply. The constructor caches the whole ShopVO dictionary and starts loading the gray
 * material. InitShopData then copies pets, equipment and cloth chips from the reply, rebuilds the
 * grade-shop and home-theme lists, and picks the current pet. Views read these lists or call the
 * filter methods, each of which starts from GetShopByType and then narrows the result with table
 * lookups and sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using proto;
using UnityEngine;
namespace melbeVo
{
    public class UI_ShopProxy : ProxyBasic
    {
        public int totalCount;
        public int curPetType;
        public int curPetIndex;
        public EnterShopData m_enterShopData;
        public string selectClothID = string.Empty;
        /// <summary>
        /// Static so that item views can gray out entries; it stays null until the asynchronous
        /// load in loadMaterial completes.
        /// </summary>
        public static Material _grayMat = null;
        public List<proto.Pet> petList = new List<proto.Pet>();
        private HomeProxy homeProxy;
        Dictionary<string, ShopVO> totalShopDic = new Dictionary<string, ShopVO>();

        public List<Equip> petEquipList = new List<Equip>();

        public List<ShopHomeDataUI> homeDataList = new List<ShopHomeDataUI>();

        public List<uint> boxList = new List<uint>();
        public int grade = 1;
        public int clothChips = 100;
        public Enum_ShopType m_curShopType = Enum_ShopType.RaiseShop;

        /// <summary>
        /// 上一个商店的类型, 专属于大便商店的返回
        /// </summary>
        public Enum_ShopType m_lastShopType = Enum_ShopType.None;

        List<GradeShopData> GradeShopList = new List<GradeShopData>();

        public UI_ShopProxy(string NAME)
            : base(NAME)
        {
            totalShopDic = DataBase.GetDataDictionary<ShopVO>();
            loadMaterial();
        }

        void loadMaterial()
        {
            UGUItools.LoadAssetByAssetBundle<Material>(Enum_Bundle.ui_bundle.ToString(), "Gray", obj =>
            {
                _grayMat = obj;
                // After loading from the bundle, the material's shader is replaced with the one
                // Shader.Find resolves under the same name.
                _grayMat.shader = Shader.Find(_grayMat.shader.name);
            });
        }

        public override void OnCreate()
        {
            
        }

        public override void OnDispose()
        {
            
        }

        public void InitShopData(proto.SHOP_QUERY_RSP rsp)
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            // GetCurPet must run after petList is refilled, because it stores an index into that
            // list.
            grade = rsp.arena_grade;
            petList.Clear();
            // petList is cleared and refilled in place, while petEquipList takes the reply's list
            // object itself.
            petList.AddRange(rsp.pet_list);
            totalCount = rsp.pet_list.Count;
            petEquipList = rsp.equip_list;
            clothChips = rsp.equip_piece;
            GetGradeShopList();
            initHomeShopData(rsp.theme_list);
            // Entering the cloth shop for a given pet selects that pet; otherwise the player's
            // current pet is selected.
            if(m_enterShopData != null && m_enterShopData.enter_type == Enum_ShopType.ClothShop)
            {
                GetCurPet(m_enterShopData.pet_id);
            }
            else
            {
                GetCurPet();
            }
        }

        public void UpdateClothPet(proto.Pet pet)
        {
            // Uses curPetIndex as set by GetCurPet for the current petList.
            petList[curPetIndex] = pet;
        }

        public void initHomeShopData(List<uint> home_list)
        {
            // Entries of shop type 7 become home data. isGet is true when the entry's resId, taken
            // as a uint, appears in home_list.
            List<ShopVO> htList = GetShopByType(7);
            homeDataList.Clear();
            for (int i = 0; i < htList.Count; i++)
            {
                ShopHomeDataUI homeData = new ShopHomeDataUI();
                bool isGet = UIHelper.IsContains<uint>(home_list.ToArray(), (uint)Convert.ToInt32(htList[i].resId));
                homeData.isSale = true;
                homeData.isGet = isGet;
                homeData.shopVO = htList[i];
                homeDataList.Add(homeData);
            }
        }

        public List<uint> getEquipedClothID()
        {
            List<uint> result = new List<uint>();
            // Collects equipment ids from the current pet's slots, skipping null slots, slots
            // without equipment and id 0. A null or empty slot list gives an empty result.
            var equipedSlotList = petList[curPetIndex].equip_slot_list;
            if (equipedSlotList != null && equipedSlotList.Count > 0)
            {
                for (int i = 0; i < equipedSlotList.Count; i++)
                {
                    if (equipedSlotList[i] != null &&  equipedSlotList[i].equip != null && petList[curPetIndex].equip_slot_list[i].equip.id != 0)
                    {
                        result.Add(petList[curPetIndex].equip_slot_list[i].equip.id);
                    }
                }
            }
            return result;
        }

    

        /// <summary>
        /// With pet_id 0, petList is matched against the player's own pet id; otherwise against
        /// pet_id. The loop does not stop at a match, so the last match wins, and without any match
        /// curPetIndex and curPetType keep their old values.
        /// </summary>
        public void GetCurPet(uint pet_id=0)
        {
            
            for (int i = 0; i < petList.Count; i++)
            {
                if (pet_id == 0)
                {
                    if (petList[i].id == this.gameproxy().me.playervo.pet.id)
                    {
                        curPetIndex = i;
                        curPetType = (int)petList[i].id;
                    }
                }
                else
                {
                    if (petList[i].id == pet_id)
                    {
                        curPetIndex = i;
                        curPetType = (int)petList[i].id;
                    }
                }
                
            }
        }
        private GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        /// <summary>
        /// 通过佩戴的宠物类型来获取对应的衣服
        /// </summary>
        /// <param name="pet_id"></param>
        /// <param name="_pos"></param>
        /// <returns></returns>
        public List<UI_ShopClothItem.ShopClothData> GetClothsByPet(string pet_id, EQUIP_POS _pos)
        {
            List<ShopVO> LS = GetShopByType(4);
            List<UI_ShopClothItem.ShopClothData> result = new List<UI_ShopClothItem.ShopClothData>();
            // Only the first comma-separated number of pet_id is used as the pet type.
            int t = UIHelper.StringToTArray<int>(pet_id, ',')[0];
            for (int i = 0, imax= LS.Count; i < imax; i++)
            {
                ClothVO cloth_Vo = DataBase.GetData<ClothVO>(LS[i].resId.ToString());
                // Keeps clothes for that pet type and slot position that are not yet owned. An
                // item counts as owned when some entry of petEquipList has the id given by the
                // first number of cloth_Vo.id.
                if (cloth_Vo.type1 == t&&cloth_Vo.type == _pos.GetHashCode() && 
                    !petEquipList.Exists(x =>  x.id == UIHelper.StringToTArray<uint>(cloth_Vo.id, ',')[0]))
                {
                    result.Add(new UI_ShopClothItem.ShopClothData(LS[i], cloth_Vo, 0));
                }
            }

            // Higher star comes first, then higher isEffects, then the shop id.
            result.Sort((a, b) =>
            {
                if (a.clothVo.star == b.clothVo.star)
                {
                    if (a.clothVo.isEffects == b.clothVo.isEffects)
                    {
                        return a.shopVo.id.CompareTo(b.shopVo.id);
                    }
                    else
                        return -a.clothVo.isEffects.CompareTo(b.clothVo.isEffects);
                }
                else
                    return -a.clothVo.star.CompareTo(b.clothVo.star);
            }
            );
            return result;
        }
       
        public List<ShopVO> GetFeedsByType(int _type)
        {
            // Type 3 entries whose FeedVO relationId equals _type are sorted with higher starLevel
            // first and, for equal stars, smaller numeric shop id first.
            List<ShopVO> LS = GetShopByType(3);
            List<ShopVO> moonCakeGift = GetShopByType(8);

            List<ShopVO> result = new List<ShopVO>();
            List<ShopVoData> resultVoData = new List<ShopVoData>();
            for (int i = 0; i < LS.Count; i++)
            {
                FeedVO food_vo = DataBase.GetData<FeedVO>(LS[i].resId.ToString());
                if (food_vo.relationId == _type)
                {
                    resultVoData.Add(new ShopVoData(){ star = food_vo.starLevel, shopVo = LS[i] });
                }
            }
            resultVoData.Sort((a, b) =>
            {
                if (a.star == b.star)
                {
                    if (Convert.ToInt32(a.shopVo.id) < Convert.ToInt32(b.shopVo.id))
                        return -1;
                }
                return a.star > b.star ? -1 : 1;
            });
            for (int i = 0; i < resultVoData.Count; i++)
            {
                result.Add(resultVoData[i].shopVo);
            }
            // For _type 301, the shop type 8 entries are placed in front of the sorted feed list,
            // in dictionary order.
            if (_type == 301)
            {
 	            moonCakeGift.AddRange(result);
                result = moonCakeGift; 
            }

            return result;
        }

        /// <summary>
        /// Scans the whole cached table and returns a new list in the dictionary's enumeration
        /// order; an unknown type gives an empty list.
        /// </summary>
        public List<ShopVO> GetShopByType(int type)
        {
            List<ShopVO> result = new List<ShopVO>();

            foreach (KeyValuePair<string, ShopVO> pair in totalShopDic)
            {
                if (pair.Value.shopType == type)
                {
                    result.Add(pair.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// 获取段位商店列表
        /// </summary>
        /// <returns></returns>
        private void GetGradeShopList()
        {
            List<ShopVO> LS = GetShopByType(2);
            GradeShopList.Clear();
            // Example: with the player's arena grade at 3, next_pvp is 4. Entries whose costNumber
            // is 4 are added with isCanGet false, lower ones with isCanGet true, and higher ones
            // are skipped.
            int cur_pvp = GameProxy.m_PlayerInfo.playervo.arena_grade;//当前的竞技场的id
            int next_pvp = cur_pvp + 1;//当前竞技场能达到的最大的id
            for (int i = 0; i < LS.Count; i++)
            {
                int need_pvp = Convert.ToInt32(LS[i].costNumber);//取出当前礼包的id
                if (need_pvp <= next_pvp)//礼包id小于等于能达到的最大id，那就需要加到这个礼包列表中
                {
                    GradeShopData data = new GradeShopData();
                    // index is the position in the type-2 list LS, with skipped entries counted,
                    // not the position in GradeShopList.
                    data.index = i;
                    data.isCanGet = need_pvp == next_pvp ? false : true;
                    data.shopVO = LS[i];
                    PvpVO _pvp = DataBase.GetData<PvpVO>(LS[i].costNumber.ToString()); //根据礼包的竞技场id 取出对应的数据 如果==1 是倒数第二级的提示 ：达到最高段位 
                    // isEnd is true when the PvpVO record for the entry's required grade has isEnd
                    // equal to 1.
                    data.isEnd = _pvp.isEnd == 1 ? true : false;
                    GradeShopList.Add(data);
                }
            }
        }

        /// <summary>
        /// 获取段位商店数据
        /// </summary>
        /// <param name="_index"></param>
        /// <returns></returns>
        public GradeShopData GetGradeShopDataByIndex(int _index)
        {
            // Returns null when _index equals the list count, so a caller can probe one step past
            // the end.
            if (GradeShopList.Count == _index)
                return null;
            else
                return GradeShopList[_index];
        }
    }

    /// <summary>
    /// One grade-shop entry, built by GetGradeShopList and read by UI_ShopItem.InitBoxData.
    /// </summary>
    public class GradeShopData : IData
    {
        public ShopVO shopVO;
        public bool isCanGet;
        public bool isEnd;
        public int index;
    }

    public class ShopVoData : IData
    {
        public int star;
        public ShopVO shopVo;
    }
}
