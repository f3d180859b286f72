/*
 * Dresses a model GameObject with cloth items grouped into ear, face, body and full-body slots. A
 * put-on request builds a ClothInfo and takes off whatever shares its slot. A full-body item also
 * takes off ear and face items, and the reverse holds too. The item is then applied in one of two
 * ways: accessory prefabs are loaded and parented under named mount points, or a body prefab is
 * loaded and its skinned meshes, materials and bones are copied onto the model. Loads are
 * asynchronous, so each work slot keeps a rolling counter that is bumped on every change, and a
 * callback whose captured counter no longer matches does nothing. The model's own skinned meshes
 * are captured at construction so a body can be reverted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using proto;

namespace melbeVo
{



    public class ClothMgr
    {

        public class ClothMgrData : IData
        {
            public ClothMgr.PoseType poseType;
            public uint[] clothIDs;
        }

        //改变prefab的段，防止不停切换的时候prefab刷新不及时产生冲突
        private int m_ChangeStateMax = 10;
        private GameObject m_Self;
        /// <summary>
        /// Items currently worn. DoGetOn adds to this list, DoGetOff removes from it, and
        /// GetWearedCloth returns the first entry in a given slot.
        /// </summary>
        private List<ClothInfo> m_ClothInfo;
        /// <summary>
        /// Snapshot of the model's own skinned meshes, taken before any cloth is applied.
        /// DoGetOffBody reattaches it to restore the bare body.
        /// </summary>
        private SMRDataMgr m_DefaultData;
        /// <summary>
        /// One rolling counter per work slot: index 0 is ear, 1 is face and 2 is body. Full-body
        /// shares the body counter through ToWorkType.
        /// </summary>
        private int[] m_ChangeState;
        private PoseType m_PoseType;

        /// <summary>
        /// A null object, or data that is not ClothMgrData, returns early and leaves the other
        /// fields unset. Later calls then stop at their m_Self checks. SaveDefaultBody runs before
        /// GetOns so that the snapshot holds the undressed model.
        /// </summary>
        public ClothMgr(GameObject go, IData data)
        {
            ClothMgrData d = data as ClothMgrData;
            if (go == null || d == null)
            {
                return;
            }
            m_PoseType = d.poseType;
            m_ChangeState = new int[3];
            m_Self = go;
            m_ClothInfo = new List<ClothInfo>();
            SaveDefaultBody();
            GetOns(d.clothIDs);
        }

        #region 玩儿时装
        /// <summary>
        /// Treats the array as the complete outfit. Every slot in the four-slot list that no valid
        /// ID claims is emptied afterwards, and a null or empty array empties all four. Example:
        /// IDs for one ear item and one body item remove EQUIP_EAR and EQUIP_BODY from the list, so
        /// only the face and full-body slots are taken off.
        /// </summary>
        public void GetOns(uint[] clothIDs)
        {
            if (m_Self == null)
            {
                return;
            }
            List<EQUIP_POS> tempPoses = new List<EQUIP_POS>() { EQUIP_POS.EQUIP_EAR, EQUIP_POS.EQUIP_FACE, EQUIP_POS.EQUIP_BODY, EQUIP_POS.EQUIP_FULLBODY };
            if (clothIDs == null || clothIDs.Length <= 0)
            {
                foreach (EQUIP_POS pos in tempPoses)
                {
                    GetOff(pos);
                }
                return;
            }
            foreach (uint id in clothIDs)
            {
                // Zero IDs, and IDs with no ClothVO record, are skipped and free no slot.
                if (id == 0)
                {
                    continue;
                }
                ClothVO info = DataBase.GetData<ClothVO>(id.ToString());
                if (info == null)
                {
                    continue;
                }
                tempPoses.Remove((EQUIP_POS)info.type);
                GetOn(id);
            }
            foreach (EQUIP_POS pos in tempPoses)
            {
                GetOff(pos);

            }
        }
        #endregion

        public void GetOff(EQUIP_POS type)
        {
            DoGetOff(type);
        }

        /// <summary>
        /// Builds a fresh ClothInfo only to learn the item's slot. It then empties that slot,
        /// whichever item is worn there.
        /// </summary>
        public void GetOff(uint clothID)
        {
            if (m_Self == null)
            {
                return;
            }
            ClothInfo info = new ClothInfo(clothID, m_PoseType);
            GetOff(info);
        }

        public void GetOff(ClothInfo info)
        {
            if (info == null)
            {
                return;
            }
            GetOff(info.m_Type);
        }

        public void GetOn(uint clothID)
        {
            if (m_Self == null)
            {
                return;
            }
            // A new ClothInfo is built on every call. DoGetOn ignores it when an item with the
            // same ID is already worn.
            ClothInfo info = new ClothInfo(clothID, m_PoseType);
            GetOn(info);
        }

        public void GetOn(ClothInfo info)
        {
            DoGetOn(info);
        }

        private void ChangeNonBody(ClothInfo info, int state)
        {
            EQUIP_POS workType = ToWorkType(info.m_Type);
            // The state passed in must be the value ChangeState returned for this slot. If another
            // change has bumped the counter since, nothing is loaded.
            if (info == null || !CheckState(state, workType))
            {
                return;
            }
            foreach (ClothWidget widget in info.m_Widgets)
            {
                ChangeWidget(widget, state, workType);
            }
        }

        private void DeleteNonBody(ClothInfo info)
        {
            if (info == null)
            {
                return;
            }
            foreach (ClothWidget widget in info.m_Widgets)
            {
                DeleteWidget(widget);
            }
        }

        private void DeleteWidget(ClothWidget widget)
        {
            if (widget == null || m_Self == null)
            {
                return;
            }

            // Finds the instance by the path "mount point/prefab name", which matches the name
            // DoChangeWidget gives the clone. Only the first match is destroyed.
            Transform t = m_Self.transform.FindChild(widget.m_Point + "/" + widget.m_Prefab);
            if (t != null && t.gameObject != null)
            {
                GameObject.Destroy(t.gameObject);
            }
        }

        //改变非身体的饰品的时候调用这里
        private void ChangeWidget(ClothWidget widget, int state, EQUIP_POS workType)
        {
            if (widget == null || !CheckState(state, workType))
            {
                return;
            }
            // The load finishes later, so the state is checked again inside DoChangeWidget before
            // anything is instantiated.
            UGUItools.LoadAssetByAssetBundle<GameObject>(widget.m_Bundle, widget.m_Prefab, (obj) =>
            {
                DoChangeWidget(obj, widget, state, workType);
            });
        }

        private void DoChangeWidget(GameObject model, ClothWidget widget, int state, EQUIP_POS workType)
        {
            if (model == null || m_Self == null || widget == null || !CheckState(state, workType))
            {
                return;
            }
            // If the mount point is missing from the model, the widget is skipped without any
            // message.
            Transform t = m_Self.transform.FindChild(widget.m_Point);
            if (t == null)
            {
                return;
            }
            GameObject go = GameObject.Instantiate(model) as GameObject;
            go.transform.SetParent(t);
            // The clone is renamed to the prefab name so DeleteWidget can find it again. It is
            // then placed using the widget's local offset, its Euler rotation in degrees, and its
            // scale.
            go.name = widget.m_Prefab;
            go.transform.localPosition = widget.m_Pos;
            go.transform.localRotation = Quaternion.Euler(widget.m_Rotate);
            go.transform.localScale = widget.m_Scale;
            RefreshShader(go);
            UIHelper.ChangeLayer(t.gameObject.layer, go);
        }

        #region 改变身体

        //对于非人类类造型，是一个身体的造型往往有着不同的因素例如泳装在红花郡主上就是上下分开的两个prefab来支撑的
        private bool IsNormalBody(ClothInfo info)
        {
            // A normal body is exactly one widget with no mount point. Such a body is swapped in
            // through the skinned meshes rather than parented as accessories. DoGetOn repeats this
            // same test inline.
            if (info == null)
            {
                return false;
            }
            if (info.m_Widgets == null || info.m_Widgets.Count != 1)
            {
                return false;
            }
            return string.IsNullOrEmpty(info.m_Widgets[0].m_Point);
        }



        //保存默认身体，便于切换为默认身体造型
        private void SaveDefaultBody()
        {
            if (m_Self == null)
            {
                return;
            }
            m_DefaultData = new SMRDataMgr(m_Self);
        }

        //在m_ChangeState处切换身体，此处主要用于换取时装
        private void ChangeBody(ClothWidget widget, int state)
        {
            // Uses the EQUIP_BODY counter directly, because full-body items share it through
            // ToWorkType.
            if (widget == null || !CheckState(state, EQUIP_POS.EQUIP_BODY))
            {
                return;
            }
            UGUItools.LoadAssetByAssetBundle<GameObject>(widget.m_Bundle, widget.m_Prefab, (obj) =>
            {
                DoChangeBody(obj, state);
            });
        }

        private void DoGetOffBody()
        {
            if (m_Self == null)
            {
                return;
            }
            if (m_DefaultData != null)
            {
                // Passing false reassigns the saved bones exactly as stored. They already belong
                // to this model, so no path lookup is needed.
                m_DefaultData.AttachToGo(m_Self, false);
            }
        }

        //在changskinmesh时记录状态，防止prefab未加载完成时，状态已经改变但再加载，贴错
        private void DoChangeBody(GameObject model, int state)
        {
            if (model == null || m_Self == null || !CheckState(state, EQUIP_POS.EQUIP_BODY))
            {
                return;
            }
            // Snapshots the loaded prefab's skinned meshes and copies each one onto the model's
            // renderer of the same name. Bones are remapped to the model's own hierarchy along the
            // way.
            SMRDataMgr data = new SMRDataMgr(model);
            data.AttachToGo(m_Self);
        }

        #endregion



        #region 底层方法
        private ClothInfo GetWearedCloth(EQUIP_POS type)
        {

            // Linear search that returns the first worn item in the slot, or null. It compares the
            // raw slot, so EQUIP_FULLBODY and EQUIP_BODY are treated as different slots here.
            for (int i = 0; i < m_ClothInfo.Count; i++)
            {
                if (m_ClothInfo[i].m_Type == type)
                {
                    return m_ClothInfo[i];
                }
            }
            return null;
        }

        private void DoGetOn(ClothInfo info)
        {
            if (info == null || m_Self == null)
            {
                return;
            }
            // Wearing this exact ID already makes the call a no-op, so the same prefab is not
            // reloaded.
            foreach (ClothInfo ci in m_ClothInfo)
            {
                if (ci.m_ID == info.m_ID)
                {
                    return;
                }
            }
            // When the new item is a normal body, restoring the default meshes for the old body is
            // skipped, because the new body overwrites them. The old item's accessories are still
            // deleted.
            DoGetOff(info.m_Type, !IsNormalBody(info));
            // A full-body item excludes ear and face items, and an ear or face item takes off any
            // full-body item.
            switch (info.m_Type)
            {
                case EQUIP_POS.EQUIP_FULLBODY:
                    DoGetOff(EQUIP_POS.EQUIP_EAR);
                    DoGetOff(EQUIP_POS.EQUIP_FACE);
                    break;
                case EQUIP_POS.EQUIP_EAR:
                case EQUIP_POS.EQUIP_FACE:
                    DoGetOff(EQUIP_POS.EQUIP_FULLBODY);
                    break;
                default:
                    break;
            }

            // Counter value for this change. Example: the ear counter is 9 and an ear item is
            // worn. Removing the old item makes the counter 0 and this call makes it 1, so loads
            // still pending with 9 or 0 are dropped.
            int c = ChangeState(ToWorkType(info.m_Type));
            switch (info.m_Type)
            {
                case EQUIP_POS.EQUIP_BODY:
                case EQUIP_POS.EQUIP_FULLBODY:
                    //身体切换
                    if (info.m_Widgets.Count == 1 && string.IsNullOrEmpty(info.m_Widgets[0].m_Point))
                    {
                        ChangeBody(info.m_Widgets[0], c);
                    }
                    else
                    {
                        ChangeNonBody(info, c);
                    }
                    break;
                default:
                    ChangeNonBody(info, c);
                    break;
            }
            // The item is recorded as worn before its assets finish loading. A take-off during the
            // load therefore finds it and bumps the counter, which cancels the pending load.
            m_ClothInfo.Add(info);
        }

        /// <summary>
        /// When changeRes is false, the model's current body meshes stay in place. Only the
        /// normal-body path reads this flag.
        /// </summary>
        private void DoGetOff(EQUIP_POS type, bool changeRes = true)
        {
            if (m_Self == null)
            {
                return;
            }
            ClothInfo info = GetWearedCloth(type);
            if (info == null)
            {
                return;
            }
            // Bumping the counter first cancels any load still pending for this item.
            ChangeState(ToWorkType(info.m_Type));
            switch (info.m_Type)
            {
                case EQUIP_POS.EQUIP_BODY:
                case EQUIP_POS.EQUIP_FULLBODY:
                    if (IsNormalBody(info))
                    {
                        if (changeRes)
                        {
                            DoGetOffBody();
                        }
                    }
                    else
                    {
                        DeleteNonBody(info);
                    }
                    break;
                default:
                    DeleteNonBody(info);
                    break;
            }
            if (m_ClothInfo.Contains(info))
            {
                m_ClothInfo.Remove(info);
            }
        }

        /// <summary>
        /// Advances the slot's counter modulo m_ChangeStateMax and returns the new value, so the
        /// values run 1 to 9 and then 0. Any other slot returns 0 and changes nothing.
        /// </summary>
        private int ChangeState(EQUIP_POS workType)
        {
            switch (workType)
            {
                case EQUIP_POS.EQUIP_EAR:
                    m_ChangeState[0] = (m_ChangeState[0] + 1) % m_ChangeStateMax;
                    return m_ChangeState[0];
                case EQUIP_POS.EQUIP_FACE:
                    m_ChangeState[1] = (m_ChangeState[1] + 1) % m_ChangeStateMax;
                    return m_ChangeState[1];
                case EQUIP_POS.EQUIP_BODY:
                    m_ChangeState[2] = (m_ChangeState[2] + 1) % m_ChangeStateMax;
                    return m_ChangeState[2];
                default:
                    return 0;
            }
        }

        //对于非人类类造型，处理身体饰品占有的类型，实际EQUIP_FULLBODY本身已经适合体饰品占有的类型了，此步仅为保险
        private EQUIP_POS ToWorkType(EQUIP_POS type)
        {
            if (type == EQUIP_POS.EQUIP_FULLBODY)
            {
                return EQUIP_POS.EQUIP_BODY;
            }
            else
            {
                return type;
            }
        }

        private bool CheckState(int state, EQUIP_POS workType)
        {
            // Any slot outside ear, face and body fails this check, so items of other types never
            // load anything.
            switch (workType)
            {
                case EQUIP_POS.EQUIP_EAR:
                    return state == m_ChangeState[0];
                case EQUIP_POS.EQUIP_FACE:
                    return state == m_ChangeState[1];
                case EQUIP_POS.EQUIP_BODY:
                    return state == m_ChangeState[2];
                default:
                    return false;
            }
        }
        #endregion

        private void RefreshShader(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            // Passes every material of every renderer under the clone, inactive children included,
            // to UIHelper.ReflashShader. Reading materials gives per-renderer material instances.
            Renderer[] rs = go.GetComponentsInChildren<Renderer>(true);
            foreach (Renderer r in rs)
            {
                foreach (Material m in r.materials)
                {
                    UIHelper.ReflashShader(m);
                }
            }
        }

        /// <summary>
        /// Snapshot of every skinned mesh renderer under a GameObject, inactive ones included, each
        /// identified by its object name. If there are none, smrDatas stays null and AttachToGo
        /// does nothing.
        /// </summary>
        public class SMRDataMgr
        {

            private List<SMRData> smrDatas;

            public SMRDataMgr(GameObject go)
            {
                SkinnedMeshRenderer[] smrs = go.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                if (smrs != null && smrs.Length > 0)
                {
                    smrDatas = new List<SMRData>();
                    foreach (SkinnedMeshRenderer smr in smrs)
                    {
                        smrDatas.Add(new SMRData(smr));
                    }
                }
            }

            public void Debug()
            {
                DebugTool.LogOrange(smrDatas.Count);
                foreach (SMRData data in smrDatas)
                {
                    DebugTool.LogOrange(data.id);
                }
            }

            /* 深层原因是renderdata的改变，需要layer级别的刷新，目前这里没做layer级别的刷新。
             * 表现为在手机机器上出现了蒙皮出错，而电脑机器上正常，由于项目有ios专门兼容
             * 是由于painter仅修改原data来适应模型，于是调用attach方法时，左儿子attach到遗留的本应不影响左儿子的右儿子上，目前的方法是在attach时
             * 重置data的bones信息
             */
            public void AttachToGo(GameObject targetGo, bool needFindbone = true)
            {
                if (targetGo == null || smrDatas == null || smrDatas.Count <= 0)
                {
                    return;
                }
                SkinnedMeshRenderer[] smrs = targetGo.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                if (smrs != null && smrs.Length > 0)
                {
                    foreach (SkinnedMeshRenderer smr in smrs)
                    {
                        // Matches by object name, so a target renderer with no entry of the same
                        // name keeps its mesh. When names repeat, the first snapshot entry wins.
                        SMRData data = smrDatas.Find(x => x.id.Equals(smr.transform.name));
                        if (data != null)
                        {
                            data.AttachToSMR(smr, targetGo, needFindbone);
                           
                            // Only the matched renderer's subtree gets its shaders re-resolved.
                            RefreshShader(smr.gameObject);
                        }
                    }

                }
            }

            private void RefreshShader(GameObject go)
            {
                if (go == null)
                {
                    return;
                }
                Renderer[] rs = go.GetComponentsInChildren<Renderer>(true);
                foreach (Renderer r in rs)
                {
                    foreach (Material m in r.materials)
                    {
                        // Replaces each material's shader with the one Shader.Find returns for the
                        // same name, including on inactive children.
                        m.shader = Shader.Find(m.shader.name);
                    }
                }
            }


        }

        /// <summary>
        /// Holds one renderer's name, shared mesh, shared materials and bone array, so they can be
        /// applied to another renderer with the same name.
        /// </summary>
        public class SMRData
        {

            public string id;
            private Mesh sharedMesh;
            private Material[] sharedMaterials;
            private Transform[] bones;

            public SMRData(SkinnedMeshRenderer smr)
            {
                id = smr.transform.name;
                sharedMesh = smr.sharedMesh;
                sharedMaterials = smr.sharedMaterials;
                bones = smr.bones;
            }

            public void AttachToSMR(SkinnedMeshRenderer targetSMR, GameObject targetGo = null, bool needFindBone = true)
            {
                // Renderers whose name differs from the snapshot's are refused.
                if (targetSMR == null || !id.Equals(targetSMR.name))
                {
                    return;
                }


                targetSMR.sharedMesh = sharedMesh;
                targetSMR.sharedMaterials = sharedMaterials;
                // With needFindBone, each stored bone is looked up by its hierarchy path under
                // targetGo, so the mesh binds to the target's skeleton. Bones that are not found
                // become null. If targetGo is null in this branch, the bones are left unchanged.
                if (needFindBone)
                {
                    if (targetGo != null)
                    {
                        Transform[] calBone = new Transform[bones.Length];
                        for (int i = 0, count = bones.Length; i < count; i++)
                        {
                            calBone[i] = FindBone(targetGo, bones[i]);
                        }
                        targetSMR.bones = calBone;
                    }
                }
                else
                {
                    // Without the lookup, the stored bone transforms are used as they are, which
                    // suits a snapshot taken from this same model.
                    targetSMR.bones = bones;
                }
            }


            //利用具有层级结构的bone的transform关系来查找新go下的对应bone.
            private Transform FindBone(GameObject go, Transform bone)
            {
                if (bone == null || go == null)
                {
                    return null;
                }
                // Builds the bone's full path up to its scene root, then drops the first segment
                // so the path is relative to the root. Example: Spine under Root/Hips gives
                // Root/Hips/Spine, trimmed to Hips/Spine, which is then searched under go.
                string name = bone.name;
                while (bone.parent != null)
                {
                    bone = bone.parent;
                    name = bone.name + "/" + name;
                }
                name = name.Substring(name.IndexOf('/') + 1);
                return go.transform.FindChild(name);
            }

        }

        //高低类造型
        public enum PoseType
        {
            /// <summary>
            /// ClothInfo reads the yardClothWidget column for LikeAnimal and the battleClothWidget
            /// column for LikeHuman.
            /// </summary>
            LikeAnimal,
            LikeHuman,
        }

    }



}
