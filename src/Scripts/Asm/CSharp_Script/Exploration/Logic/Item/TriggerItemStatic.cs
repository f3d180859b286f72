/*
 * Binds a trigger item to objects under the tagged space root. DoInit finds the item node at the
 * configured path under Landscape/SceneItems and takes its collider. It also finds a sibling
 * effect node with an "_E" suffix, whose visibility follows _isFxActive through SetFxState, and
 * clones an asset-bundle effect prefab into that node when a bundle name and a prefab name are
 * both set.
 */
using System;
using UnityEngine;

namespace melbeVo
{
    public class TriggerItemStatic : TriggerItem
    {
        private GameObject _space;

        private Transform _itemNode;

        private Transform _fxNode;

        /// <summary>
        /// Stored even while no effect node exists, so DoInit can apply an earlier SetFxState value
        /// once the node is found.
        /// </summary>
        protected bool _isFxActive;

        #region Action
        protected override void DoInit()
        {
            base.DoInit();
            _space = GameObject.FindGameObjectWithTag(Enum_Tag.Space.ToString());
            // With an empty path no lookup happens and _fxNode stays null.
            if (!string.IsNullOrEmpty(_data.vo.path))
            {
                _itemNode = _space.transform.FindChild(string.Format("Landscape/SceneItems/{0}", _data.vo.path));
                if (_itemNode != null)
                {
                    _collider = _itemNode.GetComponent<Collider>();
                }

                _fxNode = _space.transform.FindChild(string.Format("Landscape/SceneItems/{0}_E", _data.vo.path));
                if (_fxNode != null)
                {
                    SetFxState(_isFxActive);
                    if (!string.IsNullOrEmpty(_data.vo.fxBundle) && !string.IsNullOrEmpty(_data.vo.fxPrefab))
                    {
                        UGUItools.LoadAssetByAssetBundle<GameObject>(_data.vo.fxBundle, _data.vo.fxPrefab, (obj) =>
                        {
                            UIHelper.CloneGo(_fxNode, obj, 1f, true, false);
                        });
                    }
                }
            }
        }
        #endregion

        protected void SetFxState(bool active)
        {
            _isFxActive = active;
            if (_fxNode != null)
            {
                _fxNode.gameObject.SetActive(_isFxActive);
            }
        }
    }
}
