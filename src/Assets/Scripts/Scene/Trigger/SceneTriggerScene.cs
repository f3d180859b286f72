/*
 * Builds the yard's scene triggers from SceneTriggerVO config and runs the roaming animals that
 * appear as scene outputs. GameAwake calls Init to create one TriggerItem per config row. In the
 * yard it also subscribes to server notices, fetch responses and animal-death events. Notices are
 * split by SceneOutputVO.occurRule: rule 1 marks the output with the server and spawns animals
 * along path points, and rule 2 is rebroadcast to garbage triggers. When an animal's fetch
 * response arrives, its rewards float up from the position recorded at its death, keyed by
 * GenerateAnimalID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using proto;

namespace melbeVo
{
    public class SceneTriggerScene : SceneBasic
    {
        GameObject _triggerParent;
        /// <summary>
        /// Lazily created container for every trigger object. It is made and named on first access
        /// and reused afterwards, so all triggers share one parent.
        /// </summary>
        GameObject TriggerParent
        {
            get
            {
                if (_triggerParent == null)
                {
                    _triggerParent = UIHelper.CloneGo();
                    if (_triggerParent != null)
                    {
                        _triggerParent.name = "TriggerParent";
                    }
                }
                return _triggerParent;
            }
        }

        /// <summary>
        /// Copied into each AnimalCtr's m_DrawGizmos at spawn time, so changing it later does not
        /// affect animals already loaded.
        /// </summary>
        public bool m_ShowGizmos = false;

        GameObject m_AnimalParent;
        Canvas m_RootCanvas;
        Transform m_AnimalFather;

        /// <summary>
        /// Path point transforms indexed by the number in their name (p0 at index 0).
        /// InitPathPoints fills it, and the way point ids in SceneOutputVO.wayPoint index it
        /// directly.
        /// </summary>
        List<Transform> m_PathPointList = new List<Transform>();
        /// <summary>
        /// Last position reported by EventAnimalDead for each combined animal id. EventFetchRsp
        /// reads it to place the reward tips; entries are overwritten but not removed here.
        /// </summary>
        Dictionary<uint, Vector3> m_dicLastDeadAnimalPos = new Dictionary<uint, Vector3>();

        protected override void GameAwake()
        {
            // Init runs in every scene, but CreateOneTrigger only builds triggers when the current
            // scene is the yard, so elsewhere no triggers are created.
            Init();

            if (CommonDataMgr.IsCurSceneYard())
            {
                facade.AddEvent(Event_Enum.SceneInteraction_Notice.ToString(), EventNotice);
                facade.AddEvent(Event_Enum.SceneInteraction_FetchRsp.ToString(), EventFetchRsp);

                Animal_Awake();
            }
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.SceneInteraction_Notice.ToString(), EventNotice);
            facade.RemoveEvent(Event_Enum.SceneInteraction_FetchRsp.ToString(), EventFetchRsp);

            Animal_Destroy();
        }

        void Init()
        {
            // Every SceneTriggerVO row becomes init data; rows for which CreateOneTrigger returns
            // null are simply dropped.
            var dic = DataBase.GetDataDictionary<SceneTriggerVO>();
            foreach (var item in dic)
            {
                CreateOneTrigger(new TriggerItem.TriggerItemInitData(item.Value));
            }
        }

        bool EventNotice(object[] args)
        {
            // Expects a single argument holding the list of SceneOutput entries; anything else is
            // ignored.
            if (args == null || args.Length != 1) return true;

            var outputs = (List<SceneOutput>)args[0];
            if (outputs == null || outputs.Count <= 0) return true;

            for (int i = 0; i < outputs.Count; ++i)
            {
                var output = outputs[i];
                // Outputs without a SceneOutputVO row are skipped before GetData is called.
                if (!DataBase.HasData<SceneOutputVO>(output.id.ToString())) continue; 
                var data = DataBase.GetData<SceneOutputVO>(output.id.ToString());

                // occurRule 1 means animals and is handled here. occurRule 2 is forwarded as
                // SceneTrigger_UpdateGarbageState, which each TriggerItemNonstatic filters by its
                // own collectId. Other values are ignored.
                if (data.occurRule == 1)
                {
                    HandleAnimal(output, data);
                }
                else if (data.occurRule == 2)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_UpdateGarbageState.ToString(), output));
                }
            }

            return true;
        }

        /// <summary>
        /// Maps the config type to a TriggerItem subclass: Mail, Door, the four home types (Food,
        /// Water, Mood, Clean) and Garbage. Each case builds only when the current scene is the
        /// yard and otherwise falls through to null, as does any unlisted type.
        /// </summary>
        TriggerItem CreateOneTrigger(TriggerItem.TriggerItemInitData data)
        {
            switch ((SceneTriggerProxy.TriggerType)data.type)
            {
                case SceneTriggerProxy.TriggerType.Mail:
                    {
                        if (CommonDataMgr.IsCurSceneYard())
                        {
                            return CreateOneTrigger<TriggerItemStaticMail>(data);
                        }
                    }
                    break;
                case SceneTriggerProxy.TriggerType.Door:
                    {
                        if (CommonDataMgr.IsCurSceneYard())
                        {
                            return CreateOneTrigger<TriggerItemStaticDoor>(data);
                        }
                    }
                    break;
                case SceneTriggerProxy.TriggerType.Food:
                case SceneTriggerProxy.TriggerType.Water:
                case SceneTriggerProxy.TriggerType.Mood:
                case SceneTriggerProxy.TriggerType.Clean:
                    {
                        if (CommonDataMgr.IsCurSceneYard())
                        {
                            return CreateOneTrigger<TriggerItemStaticHome>(data);
                        }
                    }
                    break;
                case SceneTriggerProxy.TriggerType.Garbage:
                    {
                        if (CommonDataMgr.IsCurSceneYard())
                        {
                            return CreateOneTrigger<TriggerItemNonstatic>(data);
                        }
                    }
                    break;
            }

            return null;
        }

        TriggerItem CreateOneTrigger<T>(TriggerItem.TriggerItemInitData data)
            where T : TriggerItem
        {
            // The clone goes under TriggerParent and is named after the config id. It then
            // receives its data through InitData, which runs the subclass's DoInit.
            var item = UIHelper.CloneT<T>(TriggerParent.transform);
            item.name = data.vo.id;
            item.InitData(data);

            return item;
        }

        #region 动物
        /// <summary>
        /// Packs an output id and a sub index into one key: GenerateAnimalID(12, 3) gives 1203.
        /// Keys stay distinct only while subId is below 100.
        /// </summary>
        public static uint GenerateAnimalID(uint id, uint subId)
        {
            return (uint)(id * 100 + subId);
        }

        /// <summary>
        /// Recovers the output id by integer division: 1203 / 100 gives 12, dropping the sub index.
        /// </summary>
        public static uint GetAnimalID(uint id)
        {
            return (uint)(id / 100);
        }

        /// <summary>
        /// Looked up by scene path on first use and cached. While the object is missing, each
        /// access searches again and returns null.
        /// </summary>
        GameObject AnimalParent         //获取动物父物体
        {
            get
            {
                if (m_AnimalParent == null)
                {
                    m_AnimalParent = GameObject.Find("Space/Pets/animal");
                }
                return m_AnimalParent;
            }
        }

        /// <summary>
        /// Holder for AnimalCtr objects. It is found as a child named AnimalFather under this
        /// object, or created there with an identity local transform.
        /// </summary>
        Transform AnimalFather //动物父物体
        {
            get
            {
                if (m_AnimalFather == null)
                {
                    // Unity's destroyed-object comparison makes this return the cached value
                    // instead of touching the transform of a destroyed component.
                    if (this == null || transform == null) return m_AnimalFather;

                    m_AnimalFather = transform.FindChild("AnimalFather");
                    if (m_AnimalFather == null)
                    {
                        var go = new GameObject("AnimalFather");
                        m_AnimalFather = go.transform;
                        m_AnimalFather.SetParent(transform);
                        m_AnimalFather.localPosition = Vector3.zero;
                        m_AnimalFather.localScale = Vector3.one;
                        m_AnimalFather.localRotation = Quaternion.Euler(Vector3.zero);
                    }
                }
                return m_AnimalFather;
            }
        }

        private void Animal_Awake()
        {
            // Stored for IE_ShowAnimalAward, which parents the reward tips to this canvas and
            // converts positions against it.
            m_RootCanvas = GameConfig.ROOT_CANVAS;
            InitPathPoints();   //动物位置
            m_AnimalParent = GameObject.Find("Space/Pets/animal");

            facade.AddEvent(Event_Enum.SceneInteraction_AnimalDead.ToString(), EventAnimalDead);
        }

        private void Animal_Destroy()
        {
            facade.RemoveEvent(Event_Enum.SceneInteraction_AnimalDead.ToString(), EventAnimalDead);
        }

        bool EventFetchRsp(object[] args)
        {
            if (args == null || args.Length != 1) return true;

            // Both this class and TriggerItemNonstatic receive fetch responses. Here only outputs
            // whose config has occurRule 1 are handled; the rest return early.
            var rsp = (FETCH_SCENE_OUTPUT_RSP)args[0];
            if (rsp == null || rsp.scene_output == null || rsp.reward_list == null) return true;

            var data = DataBase.GetData<SceneOutputVO>(rsp.scene_output.id.ToString());
            if (data == null || data.occurRule != 1) return true; //并不是动物

            uint id = GenerateAnimalID(rsp.scene_output.id, rsp.sub_id);
            // Falls back to Vector3.zero when no death position was recorded for this id and sub
            // id.
            var pos = Vector3.zero;
            if (m_dicLastDeadAnimalPos.ContainsKey(id))
            {
                pos = m_dicLastDeadAnimalPos[id];
            }

            StartCoroutine(IE_ShowAnimalAward(rsp.reward_list, pos));

            return true;
        }

        IEnumerator IE_ShowAnimalAward(List<Res> awards, Vector3 pos)
        {
            // Waits for the end of the frame before the first tip, then shows one tip per reward
            // with a one-second gap. Three rewards take about two seconds to all appear.
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < awards.Count; ++i)
            {
                var res = awards[i];

                var vo = DataBase.GetData<ResVO>(awards[i].id.ToString());
                UI_AwardTip.ShowTip(
                    "parent", m_RootCanvas.transform, 
                    "pos" ,UIHelper.PosScreen2Canvas(m_RootCanvas,pos), 
                    "icon", vo.prefab1, 
                    "name_bundle", Enum_Bundle.ui_bundle.ToString(),
                    "name_prefab", "UI_Item_Gold_Word_prf",
                    "num", "+" + res.amount, 
                    "time", 2f,
                    "dis", 100f,
                    "res", res
                    );
                yield return new WaitForSeconds(1f);
            }
        }

        bool EventAnimalDead(object[] args)
        {
            // Expects exactly id, subId and position. The position is stored under
            // GenerateAnimalID(id, subId), replacing any earlier one.
            if (args == null || args.Length != 3) return true;

            var id = (uint)args[0];
            var subId = (uint)args[1];
            var pos = (Vector3)args[2];
            m_dicLastDeadAnimalPos[GenerateAnimalID(id, subId)] = pos;

            return true;
        }

        /// <summary>
        /// 初始化路径点
        /// </summary>
        void InitPathPoints()
        {
            m_PathPointList.Clear();

            var go = GameObject.Find("Space/Landscape/AnimalPoints");
            if (go == null) return;

            Transform child = null;
            // Reads children named p0, p1 and so on in order, stopping at the first missing number
            // or after p99. A gap in the numbering hides every later point.
            for (int i = 0; i < 100; ++i)
            {
                child = go.transform.FindChild(string.Format("p{0}", i));
                if (child == null) break;

                var pos = child.position;
                // The point's own transform is flattened to y = 0 in the scene, not just the
                // stored copy.
                pos.y = 0;
                child.position = pos;
                m_PathPointList.Add(child);
            }
        }

        void HandleAnimal(SceneOutput so, SceneOutputVO vo)
        {
            // Outputs already marked are skipped, so each output starts at most one spawn here.
            if (so.marked) return;
            // Only outputs due within 10 of the server time act, exclusive at both ends. With
            // next_time 1005 and server time 1000 the offset is 5: the output is marked and
            // animals appear after WaitForSeconds(5). An offset of -3 spawns at once, and 10 or
            // -10 does nothing.
            long offset = so.next_time - GameProxy.ServerTimestamp;
            if (offset > -10 && offset < 10)
            {
                var req = new C2S_MARK_SCENE_OUTPUT_REQ();
                req.execute(new C2S_MARK_SCENE_OUTPUT_REQ.MarkSceneOutputReqData() { id = so.id });
                StartCoroutine(IE_WaitAnimal(vo, offset));
            }
        }

        IEnumerator IE_WaitAnimal(SceneOutputVO vo, float time)
        {
            if (time > 0)
            {
                yield return new WaitForSeconds(time);
            }

            // wayPoint, prefab, clickCount and copies2 are comma-separated lists. Index 0
            // describes the first animal and index 1 every extra one.
            var way = UIHelper.StringToTArray<int>(vo.wayPoint, ',');
            var prefab = UIHelper.StringToTArray<string>(vo.prefab, ',');
            var clickCnt = UIHelper.StringToTArray<int>(vo.clickCount, ',');
            var weights = UIHelper.StringToTArray<int>(vo.copies2, ',');

            // Only the first comma-separated value of vo.id is used as the animal id.
            var id = UIHelper.StringToTArray<uint>(vo.id, ',')[0];

            // The first animal always gets sub id 0, and lineWay 0 selects smooth movement.
            LoadAnimal(id, 0, vo.bundle, prefab[0], weights[0], way, clickCnt[0], vo.speed, vo.lineWay == 0 ? true : false);

            if (prefab.Length > 1)
            {
                // Extra animals fill the remaining weight with the second prefab, using integer
                // division. copies1 10 and copies2 "4,2" give (10 - 4) / 2 = 3 more, with sub ids
                // 1 to 3, spawned 0.5 seconds apart.
                int count = (vo.copies1 - weights[0]) / weights[1];
                for (uint i = 0; i < count; ++i)
                {
                    yield return new WaitForSeconds(0.5f);
                    LoadAnimal(id, i + 1, vo.bundle, prefab[1], weights[1], way, clickCnt[1], vo.speed, vo.lineWay == 0 ? true : false);
                }
            }
        }

        /// <summary>
        /// 加载动物
        /// </summary>
        void LoadAnimal(uint id, uint subId, string bundle, string prefab, int weight, int[] wayIDs, int clickTar = 1, float speed = 0.01f, bool smooth = true)
        {
            if (AnimalParent == null) return;
            // Nothing loads without the animal parent, at least one way point, and a bundle and
            // prefab name.
            if (wayIDs == null || wayIDs.Length < 1 || string.IsNullOrEmpty(bundle) || string.IsNullOrEmpty(prefab)) return;

            UGUItools.LoadAssetByAssetBundle<GameObject>(bundle, prefab,
                (back) =>
                {
                    // The load is asynchronous, so the callback checks again that this scene
                    // object still exists before building anything.
                    if (back == null || this == null || transform == null) return;
                    var points = new List<Vector3>();
                    for (int i = 0; i < wayIDs.Length; ++i)
                    {
                        // Each way point id is an index into m_PathPointList and becomes that
                        // point's flattened world position.
                        points.Add(m_PathPointList[wayIDs[i]].position);
                    }

                    // Two objects are made. The visible model goes under AnimalParent, and an
                    // empty AnimalCtr holder goes under AnimalFather and receives the model as its
                    // target along with the path and click settings.
                    var target = GameObject.Instantiate<GameObject>(back);
                    target.transform.SetParent(AnimalParent.transform);
                    target.name = prefab;
                    target.transform.localScale = back.transform.localScale;
                    target.transform.rotation = Quaternion.Euler(Vector3.zero);

                    var go = new GameObject(prefab);
                    var animalCtr = go.AddComponent<AnimalCtr>();
                    animalCtr.transform.SetParent(AnimalFather);
                    animalCtr.transform.localPosition = Vector3.zero;
                    animalCtr.transform.localScale = Vector3.one;
                    animalCtr.transform.localRotation = Quaternion.Euler(Vector3.zero);

                    animalCtr.InitData(new AnimalCtr.AnimalCtrData()
                    {
                        id = id,
                        subId = subId,
                        wayPoints = points.ToArray(),
                        clickTar = clickTar,
                        speed = speed,
                        smooth = smooth,
                        weight = weight,
                        target = target.transform,
                    });
                    animalCtr.m_DrawGizmos = m_ShowGizmos;
                });
        }
        #endregion
    }
}
