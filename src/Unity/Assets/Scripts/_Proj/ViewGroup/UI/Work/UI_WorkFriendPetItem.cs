/*
 * Shows one cell that represents either a friend player or a pet. GameAwake caches the child
 * transforms and InitData stores the data. Each sets its own flag and calls TryWork, which renders
 * only after both have happened, so the two calls may arrive in either order. A player cell gets a
 * coloured nickname, a player head and a percentage label, while a pet cell hides the name and
 * fills a pet head.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_WorkFriendPetItem : ViewBasic
    {
        /// <summary>
        /// Parent of the nested head prefab; PrefabInPrefab.GetChild reaches it to fill either a
        /// player head or a pet head.
        /// </summary>
        private Transform _head;
        private Text _name;
        private Text _addText;
        private WorkFriendPetItemData _data;

        private bool _awaked;
        private bool _inited;
        /// <summary>
        /// Chooses which field of WorkFriendPetItemData TryWork reads: friend for Player and pet
        /// for Pet.
        /// </summary>
        public enum ItemType
        {
            Player,
            Pet
        }

        public class WorkFriendPetItemData : IData
        {
            public proto.Treasury.Friend friend;
            public proto.Treasury.Pet pet;
            public ItemType type;
        }

        protected override void GameAwake()
        {
            _head = transform.FindChild("itemParent");
            // The "Name" and "add" children are optional in the prefab; when one is missing its
            // field stays null and TryWork skips that part.
            if (transform.FindChild("Name") != null)
            {
                _name = transform.FindChild("Name").GetComponent<Text>();
            }
            if (transform.FindChild("add") != null)
            {
                _addText = transform.FindChild("add/Text").GetComponent<Text>();
            }
            _awaked = true;
            // Awake may run after InitData has already been called, so this call can be the one
            // that finally renders.
            TryWork();
        }

        public override void InitData(IData data)
        {
            _data = data as WorkFriendPetItemData;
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
        }

        private void TryWork()
        {
            // Rendering must wait until the children are cached (awake) and the data is set
            // (inited), whichever happens last.
            if (!_awaked || !_inited) { return; }

            switch (_data.type)
            {
                case ItemType.Player:
                    if (_name != null)
                    {
                        _name.gameObject.SetActive(true);
                        // The nickname is wrapped in a rich-text colour tag whose colour depends
                        // on the friend's sex.
                        _name.text = string.Format("<color={0}>{1}</color>", ConvertDataMgr.GetSexColor(_data.friend.sex, true), _data.friend.nickname);
                    }
                    PrefabInPrefab.GetChild(_head, (x) =>
                    {
                        UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData
                        {
                            sex = _data.friend.sex,
                            lev = _data.friend.lev,
                            useRichBkg = true,
                            arenaDegree = _data.friend.arena_grade,
                            headurl = ConvertDataMgr.CheckHeadUrl(_data.friend.headurl)
                        });
                    });
                    if (_addText != null)
                    {
                        // The percentage starts at 20. When the intimacy level is above 0, it adds
                        // value1 from the IntimacyVO record keyed by that level as a string. For
                        // example, a record with value1 = 10 shows "30%". Level 0 or a missing
                        // record shows "20%".
                        int value = 20;
                        if (_data.friend.intimacy_lev > 0)
                        {
                            IntimacyVO vo = DataBase.GetData<IntimacyVO>(_data.friend.intimacy_lev.ToString());
                            if (vo != null)
                            {
                                value += vo.value1;
                            }
                        }
                        _addText.text = string.Format("{0}%", value);
                    }
                    break;
                case ItemType.Pet:
                    if (_name != null)
                    {
                        // Pet cells hide the separate name label; the pet's name goes to the pet
                        // head filler instead.
                        _name.gameObject.SetActive(false);
                    }
                    PrefabInPrefab.GetChild(_head, (x) =>
                    {
                        UIHelper.FillPetHead(x, new UIHelper.FillPetHeadData
                        {
                            petID = _data.pet.id,
                            lev = _data.pet.lev,
                            name = _data.pet.name
                        });
                    });
                    break;
            }
        }
    }
}
