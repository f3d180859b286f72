/*
 * Attaches a shadow object to a host and keeps it in step. AddShadow loads PetShadow or
 * PetShadowSimple from the general bundle, clones it at the host position and passes the data
 * through ToStart. For camera shadows, ToStart loads a render texture named by index and marks the
 * shadow ready only when that texture arrives. Simple shadows are ready at once. Update then waits
 * out the start delay, runs only every refreshRate frames, shows the renderer and, if asked,
 * follows the host.
 */
using UnityEngine;
using melbeVo;
using System;

namespace melbeVo
{
    public class Shadow : MonoBehaviour
    {
        public enum ShadowType
        {
            None,
            Simple,
            Camera,
        }

        /// <summary>
        /// The shadow keeps this object, so ResetLayer and RefreshPos write back into it.
        /// </summary>
        public class ShadowData : IData
        {
            public GameObject host;

            /// <summary>
            /// Picks the render texture "Shadow_" plus index; index 2 loads Shadow_2.
            /// </summary>
            public int         index;       //下标
            public int         cameraCullingMask;
            /// <summary>
            /// The layer is looked up by the enum member's name, so that name has to match a layer
            /// defined in the project.
            /// </summary>
            public Enum_Layer  shadowLayer; 

            public bool        refreshPos;
            /// <summary>
            /// With refreshY false, the shadow stays at Y = 0 instead of the host's height.
            /// </summary>
            public bool        refreshY;    //是否刷新Y轴

            public ShadowType  type;

            public bool        delayShow = true;
            /// <summary>
            /// When delayShow is true, a delayTime of zero or below falls back to 0.5 seconds. With
            /// delayShow false the shadow shows with no delay.
            /// </summary>
            public float delayTime     = -1f; //延时显示
            /// <summary>
            /// Updates run on one frame in refreshRate; 0 means every frame.
            /// </summary>
            public int   refreshRate   = 3;
            public float scaleFactor   = 1f;
        }


        private Camera                 _camera;

        private RenderTexture          _rendererTex;
        private Renderer               _renderer;
        private Transform              _Shadow;
        private ShadowData             _data;

        private Vector3                _posTmp;

        private bool _inited = false;
        private bool _ready  = false;

        private float _createTime       = 0f;
		
        private float _delayTime = 0.5f; //由于摄像机离主角模型有遮挡，动画过渡不然会闪头发

        private int _frameCnt           = 0;


        /// <summary>
        /// Caches the child camera and the shadow renderer, and hides the renderer until Update
        /// shows it. _inited is set even when either child is not found.
        /// </summary>
        private void Awake()
        {
            if (transform.FindChild("ShadowCamera") != null)
            {
                this._camera = transform.FindChild("ShadowCamera").GetComponent<Camera>();
            }
            if (transform.FindChild("Shadow") != null)
            {
                _Shadow = transform.FindChild("Shadow");
                if (_Shadow != null)
                {
                    _renderer = transform.FindChild("Shadow").GetComponent<Renderer>();
                    _renderer.enabled = false;
                }
            }
            _inited = true;
        }

        private void ToStart(IData data)
        {
            _data = data as ShadowData;
            if (_data == null)
                return;

            switch (_data.type)
            {
                case ShadowType.Camera:
                {
                    if (_camera != null)
                    {
                        _camera.cullingMask = _data.cameraCullingMask;
                    }
                    if (_Shadow != null)
                    {
                        _Shadow.gameObject.layer = LayerMask.NameToLayer(""+_data.shadowLayer);
                    }
                    UGUItools.LoadAssetByAssetBundle<RenderTexture>(Enum_Bundle.general_bundle.ToString(), "Shadow_" + _data.index, (RenderTexture back) =>
                    {
                        if (back != null)
                        {
                            _rendererTex = back;
                            if (_camera != null)
                            {
                                _camera.targetTexture = _rendererTex;
                            }
                            _createTime = Time.realtimeSinceStartup;
                            _delayTime = _data.delayShow ? (_data.delayTime > 0f ? _data.delayTime : 0.5f) : 0f;
                            // Starting the counter at refreshRate - 1 makes the first update after
                            // the delay run at once. Example with refreshRate 3: the counter goes
                            // 2 to 0 and runs, then 1, 2, then 0 and runs again.
                            _frameCnt  = _data.refreshRate - 1;
                            // Ready is set only when the texture loaded. A null result leaves the
                            // shadow hidden and idle.
                            _ready     = true;
                        }

                    });
                    
                    break;
                }
                case ShadowType.Simple:
                {
                    _createTime = Time.realtimeSinceStartup;
                    _delayTime = _data.delayShow ? (_data.delayTime > 0f ? _data.delayTime : 0.5f) : 0f;
                    _frameCnt = _data.refreshRate - 1;
                    _ready = true;
                    break;
                }
            }
        }

        void Update()
        {
            if (_data == null || !_ready || !_inited || _data.host == null)
                return;

            // The delay is measured in real time, so a time scale does not stretch it.
            if (Time.realtimeSinceStartup - _createTime < _delayTime)
                return;

            // Skipping the modulo when refreshRate is 0 avoids a division by zero and refreshes
            // every frame.
            if (_data.refreshRate != 0)
            {
                _frameCnt = (_frameCnt + 1) % _data.refreshRate;
                if (_frameCnt != 0)
                    return;
            }

            if (_renderer != null && !_renderer.enabled)
            {
                _renderer.enabled = true;
            }

            switch (_data.type)
            {
                case ShadowType.Camera:
                {
                    // Reading material gives the renderer its own material copy, and the texture
                    // is assigned on every refresh.
                    _renderer.material.mainTexture = _rendererTex;
                    break;
                }
                case ShadowType.Simple:
                {
                    break;
                }
            }

            if (_data.refreshPos)
            {
                _posTmp = _data.host.transform.position;
                if (!_data.refreshY)
                    _posTmp.y = 0;
                transform.position = _posTmp;
            }

            return;
        }

        //添加阴影
        public static void AddShadow(IData data,Action<Shadow> action = null)
        {
            if (data == null)
                return;
            ShadowData sdata = data as ShadowData;
            if (sdata == null || sdata.host == null ||  sdata.type == ShadowType.None)
                return;
            switch (sdata.type)
            {
                case ShadowType.Camera:
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.general_bundle.ToString(), "PetShadow", (GameObject obj) =>
                    {
                        // The host is checked again because it may be destroyed while the prefab
                        // loads. The callback action runs only for a shadow that was started.
                        if (sdata.host == null)
                            return;
                        Shadow shadow = UIHelper.CloneT<Shadow>(null, obj, sdata.scaleFactor);
                        if (shadow == null)
                            return;
                        shadow.transform.name = "Shadow_" + sdata.host.name;
                        shadow.transform.position = sdata.host.transform.position;
                        shadow.ToStart(sdata);

                        if (action != null)
                            action(shadow);
                    });
                    break;
                }
                case ShadowType.Simple:
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.general_bundle.ToString(), "PetShadowSimple", (GameObject obj) =>
                    {
                        if (sdata.host == null)
                            return;
                        Shadow shadow = UIHelper.CloneT<Shadow>(null, obj, sdata.scaleFactor);
                        if (shadow == null)
                            return;
                        shadow.transform.name = "Shadow_" + sdata.host.name;
                        shadow.transform.position = sdata.host.transform.position;
                        shadow.ToStart(sdata);

                        if (action != null)
                            action(shadow);
                    });
                    break;
                }
            }

        }

        //重置Layer
        public void ResetLayer(Enum_Layer shadowLayer,Enum_Layer cameraCullingMaskLayer)
        {
            // Only camera shadows have a layer to reset. The camera mask is rebuilt to hold just
            // the one layer, taken from the enum's underlying value.
            if (_data.type != ShadowType.Camera)
                return;

            var layerMask = UIHelper.MakeLayerMask(new int[] { cameraCullingMaskLayer.GetHashCode() });
            if (_data != null)
            {
                _data.shadowLayer      = shadowLayer;
                _data.cameraCullingMask = layerMask;
            }
            if (_Shadow != null)
            {
                _Shadow.gameObject.layer = LayerMask.NameToLayer("" + shadowLayer);
            }
            if (_camera != null)
            {
                _camera.cullingMask = layerMask;
            }
        }

        //刷新位置
        public void RefreshPos(bool refreshY = true)
        {
            if (_data == null || _data.host == null)
                return;
            // A one-off snap to the host. It turns continuous following off and stores refreshY.
            _data.refreshPos = false;
            _data.refreshY   = refreshY;
            _posTmp = _data.host.transform.position;
            if (!_data.refreshY)
                _posTmp.y = 0;
            transform.position = _posTmp;
        }

        public void DeleteShadow()
        {
            // Destroys the whole shadow object along with its camera and renderer children.
            Destroy(gameObject);
        }
    }
}
