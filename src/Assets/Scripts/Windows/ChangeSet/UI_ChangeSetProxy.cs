/*
 * Keeps the player's pets for the change-pet control and picks which pet to activate next. On
 * creation it sends a fight-ready query and subscribes three handlers. The query response replaces
 * petList, reorders it by the target tags (or by power alone), and tells the view whether the
 * change button should show. Each change click picks the next pet in that order and sends an
 * activate request, and the activate event broadcasts the chosen pet. OnDispose removes the same
 * three handlers, so the two lists must stay matched.
 */
using proto;
using System.Collections.Generic;
using System;
namespace melbeVo
{
    public class UI_ChangeSetProxy : ProxyBasic
    {

        /// <summary>
        /// Pets as last returned by the fight-ready query; resetPetList may replace this reference
        /// with a new reordered list.
        /// </summary>
        public List<Pet> petList = new List<Pet>();
        public List<Pet> newPetList = new List<Pet>();
        /// <summary>
        /// Position in petList of the pet chosen by the last change click; GetCurPet resets it to 0
        /// when it runs past the end.
        /// </summary>
        public int curPetIndex = 0;
        /// <summary>
        /// Null or empty means plain power ordering; one id or several give different groupings in
        /// GetNewPetListByTag.
        /// </summary>
        public int[] targetTagIDs = null;//需要指定哪些宠物
        private Pet curChangePet;
        /// <summary>
        /// True until the first change click, which starts from the top of the list instead of
        /// advancing.
        /// </summary>
        private bool m_isFirstClick = true;
        public UI_ChangeSetProxy(String NAME)
            : base(NAME)
        {

        }

        public override void OnCreate()
        {
            C2S_FIGHT_READY_QUERY_rqst req = new C2S_FIGHT_READY_QUERY_rqst();
            req.execute();
            facade.AddEvent(Event_Enum.Fight_Ready_Query_rsp.ToString(), Fight_Ready_Query_rsp);
            facade.AddEvent(Event_Enum.ChangeSet_ClickChange.ToString(), ClickChange);
            facade.AddEvent(Event_Enum.ChangeSet_ActivePet.ToString(), ActivePet);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Fight_Ready_Query_rsp.ToString(), Fight_Ready_Query_rsp);
            facade.RemoveEvent(Event_Enum.ChangeSet_ClickChange.ToString(), ClickChange);
            facade.RemoveEvent(Event_Enum.ChangeSet_ActivePet.ToString(), ActivePet);
        }

        /// <summary>
        /// Broadcasts the pet chosen by the most recent change click; before any click the field is
        /// still null.
        /// </summary>
        private bool ActivePet(object[] args)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.ChangeSet_ChangePet.ToString(), this.curChangePet));
            return true;
        }

        private bool ClickChange(object[] args)
        {
            // With one pet or none there is nothing to switch to, so a notice is shown and no
            // request goes out.
            if (petList.Count <= 1)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("358"), null);
                return true;
            }
            // First click starts at index 0 but moves to 1 if petList[0] is the player's current
            // pet; later clicks advance one place. With three pets and the current pet first,
            // clicks choose 1, 2, then 3 wraps to 0.
            if (m_isFirstClick)
            {
                curPetIndex = 0;
                curChangePet = this.GetCurPet(curPetIndex);
                if (checkIsCurPET())
                    curPetIndex++;
            }
            else
            {
                curPetIndex++;
            }
            // Re-read after the index change; GetCurPet maps an index past the end to 0 and resets
            // curPetIndex too.
            curChangePet = this.GetCurPet(curPetIndex);
            m_isFirstClick = false;
            // Only the chosen pet's id is sent; this method just issues the request.
            C2S_ACTIVE_PET_REQ req = new C2S_ACTIVE_PET_REQ();
            req.execute(new C2S_ACTIVE_PET_REQ.ActivePetReqData() { id = curChangePet.id });
            return true;
        }

        /// <summary>
        /// Compares the pending choice with the pet stored on the player's info, by id.
        /// </summary>
        private bool checkIsCurPET()
        {
            if (curChangePet.id.Equals(GameProxy.m_PlayerInfo.playervo.pet.id))
            {
                return true;
            }
            return false;
        }

        private bool Fight_Ready_Query_rsp(object[] args)
        {
            // args[0] must be a List<Pet>; it is adopted by reference and then reordered.
            List<Pet> list = (List<Pet>)args[0];
            petList = list;
            resetPetList();
            // The change button is shown only when there are at least two pets to switch between.
            bool _isShow = (petList.Count <= 1) ? false : true;
            facade.DispatchEvent(new GameEvent(Event_Enum.ChangeSet_UpdateChangeBtn.ToString(), _isShow));
            return true;
        }

        private Pet GetCurPet(int index)
        {
            if (index > petList.Count - 1)
            {
                curPetIndex = 0;
                index = 0;
            }
            return petList[index];
        }

        /// <summary>
        /// 初始化TalentTagID
        /// </summary>
        public void InitTargetTag(int[] target)
        {
            this.targetTagIDs = target;
        }

        public void resetPetList()
        {
            // Without tags, the existing list is sorted in place, highest power first.
            if (targetTagIDs == null || targetTagIDs.Length == 0)
            {
                petList.Sort(delegate (Pet a, Pet b) { return a.power > b.power ? -1 : 1; });
                return;
            }
            //重新排列  把符合指定id的值排列到前面，剩下的按照实力排序
            petList = GetNewPetListByTag(petList);
        }


        /// <summary>
        /// Builds a new list in groups, each sorted by power descending: pets holding every target
        /// tag, then (only with two or more tags) pets holding at least one, then the rest. For
        /// tags [5, 7], a pet with talents {5, 7} goes first, one with {7} second, one with neither
        /// last. The input list is only read.
        /// </summary>
        private List<Pet> GetNewPetListByTag(List<Pet> _pets)
        {
            List<Pet> _list = new List<Pet>();
            List<Pet> _containsList = new List<Pet>();
            List<Pet> _containsOneList = new List<Pet>();
            List<Pet> _minusList = new List<Pet>();
            // A single tag gives just two groups; resetPetList has already ruled out an empty
            // array, so index 0 exists.
            bool isSingle = (targetTagIDs.Length <= 1) ? true : false;
            for (int i = 0; i < _pets.Count; i++)
            {
                int[] _talents = ConvertDataMgr.GetTalentArray(_pets[i]);
                bool _contains = true;
                bool _containsOne = false;
                if (isSingle)
                {
                    _contains = UIHelper.IsContains(_talents, targetTagIDs[0]);
                    if (_contains)
                    {
                        _containsList.Add(_pets[i]);
                    }
                    else
                    {
                        _minusList.Add(_pets[i]);
                    }
                }
                else
                {
                    // _contains starts true and is ANDed while _containsOne starts false and is
                    // ORed, giving all-tags and any-tag results.
                    for (int j = 0; j < targetTagIDs.Length; j++)
                    {
                        bool _thisContain = UIHelper.IsContains(_talents, this.targetTagIDs[j]);
                        _contains = _contains && _thisContain;
                        _containsOne = _containsOne || _thisContain;
                    }
                    if (_contains)
                    {
                        _containsList.Add(_pets[i]);
                    }
                    else if (_containsOne)
                    {
                        _containsOneList.Add(_pets[i]);
                    }
                    else
                    {
                        _minusList.Add(_pets[i]);
                    }
                }
            }

            //下面进行排序
            if (isSingle)
            {
                _containsList.Sort(delegate (Pet a, Pet b) { return a.power > b.power ? -1 : 1; });
                _minusList.Sort(delegate (Pet a, Pet b) { return a.power > b.power ? -1 : 1; });

                _list.AddRange(_containsList);
                _list.AddRange(_minusList);
            }
            else
            {
                _containsList.Sort(delegate (Pet a, Pet b) { return a.power > b.power ? -1 : 1; });
                _containsOneList.Sort(delegate (Pet a, Pet b) { return a.power > b.power ? -1 : 1; });
                _minusList.Sort(delegate (Pet a, Pet b) { return a.power > b.power ? -1 : 1; });

                _list.AddRange(_containsList);
                _list.AddRange(_containsOneList);
                _list.AddRange(_minusList);
            }

            return _list;
        }
    }
}
