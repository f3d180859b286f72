/*
 * Loads one PetYardConfigVO row by id and turns its string fields into typed settings: FSM names,
 * a look distance scale, field of view, eight camera presets and footstep timing. Camera and
 * footstep data are '|'-separated float lists that fill fields in a fixed order, and positions not
 * given keep their defaults. If the row is missing, the method logs and returns, leaving the
 * camera configs null and footStepConfig at its defaults.
 */
using System;
using UnityEngine;

namespace melbeVo
{
    public class PetYardConfig
    {
        //摄像机的基本参数
        public float lookScreenDisScale;
        public CameraConfig normalCameraConfig;
        public CameraConfig standUpCameraConfig;
        public CameraConfig doInteractiveCameraConfig;
        public CameraConfig enterInteractiveCameraConfig;
        public CameraConfig guideDoorCameraConfig;
        public CameraConfig guideStandUpCameraConfig;
        public CameraConfig guideNameCameraConfig;
        public CameraConfig bowlCameraConfig;
        public float fieldOfView;

        //脚步声间隔
        public FootStepConfig footStepConfig = new FootStepConfig();

        public string fsmName;
        public string friendFsmName;

        /// <summary>
        /// Leaves every field at its default, with the camera configs null.
        /// </summary>
        public PetYardConfig() { }
        public PetYardConfig(int id)
        {
            LoadData(id);
        }

        private void LoadData(int id)
        {
            // The numeric id is looked up as a string key.
            PetYardConfigVO vo = DataBase.GetData<PetYardConfigVO>(id.ToString());

            if (vo == null)
            {
                DebugTool.LogOrange("PetYardConfigVO is null");
                return;
            }

            fsmName = vo.fsmName;
            friendFsmName = vo.friendFsmName;

            // TryParse writes 0 when the text is null or not a valid float, so bad data gives 0
            // rather than an exception.
            Single.TryParse(vo.lookScreenDisScale, out lookScreenDisScale);
            Single.TryParse(vo.fieldOfView, out fieldOfView);

            normalCameraConfig = FillCameraConfig(vo.normalCameraConfig);
            standUpCameraConfig = FillCameraConfig(vo.standUpCameraConfig);
            doInteractiveCameraConfig = FillCameraConfig(vo.doInteractiveCameraConfig);
            enterInteractiveCameraConfig = FillCameraConfig(vo.enterInteractiveCameraConfig);
            guideDoorCameraConfig = FillCameraConfig(vo.guideDoorCameraConfig);
            guideStandUpCameraConfig = FillCameraConfig(vo.guideStandUpCameraConfig);
            guideNameCameraConfig = FillCameraConfig(vo.guideNameCameraConfig);
            bowlCameraConfig = FillCameraConfig(vo.bowlCameraConfig);
            
            footStepConfig = FillFootStepConfig(vo.footStep);
        }


        /// <summary>
        /// Fills fields by position: 0 backDis, 1 upOffset, 2 deltX, 3 deltY, 4 deltYMin, 5
        /// deltYMax, 6 camTween, and values past the seventh are ignored. For example, "3|1.5" sets
        /// backDis 3 and upOffset 1.5 and leaves the rest at 0. Null or empty input gives an
        /// all-zero config, not null.
        /// </summary>
        public static CameraConfig FillCameraConfig(string data)
        {
            CameraConfig tmp = new CameraConfig();
            if (string.IsNullOrEmpty(data))
            {
                return tmp;
            }
            float[] scs = UIHelper.StringToTArray<float>(data, '|');

            if (scs == null || data.Length <= 0)
            {
                return tmp;
            }

            int paraLen = scs.Length;
            if (paraLen > 0)
            {
                tmp.backDis = scs[0];

            }
            if (paraLen > 1)
            {
                tmp.upOffset = scs[1];
            }

            if (paraLen > 2)
            {
                tmp.deltX = scs[2];
            }

            if (paraLen > 3)
            {
                tmp.deltY = scs[3];
            }
            
            if (paraLen > 4)
            {
                tmp.deltYMin = scs[4];
            }

            if (paraLen > 5)
            {
                tmp.deltYMax = scs[5];
            }

            if (paraLen > 6)
            {
                tmp.camTween = scs[6];
            }
            return tmp;
        }
        
        /// <summary>
        /// Uses the same positional scheme for interval, low, downTime, soundInteval and
        /// downHeight. Positions not given keep the FootStepConfig defaults; for example, "0.4"
        /// changes only interval.
        /// </summary>
        private FootStepConfig FillFootStepConfig(string data)
        {
            FootStepConfig tmp = new FootStepConfig();
            float[] scs = UIHelper.StringToTArray<float>(data, '|');
            if (scs == null || data.Length <= 0)
            {
                return tmp;
            }

            int paraLen = scs.Length;
            if (paraLen > 0)
            {
                tmp.interval = scs[0];

            }
            if (paraLen > 1)
            {
                tmp.low = scs[1];
            }

            if (paraLen > 2)
            {
                tmp.downTime = scs[2];
            }

            if (paraLen > 3)
            {
                tmp.soundInteval = scs[3];
            }

            if (paraLen > 4)
            {
                tmp.downHeight = scs[4];
            }
            
            return tmp;

        }

        public class CameraConfig
        {
            public float backDis;
            public float upOffset;
            public float deltX;
            public float deltY;
            public float deltYMin;
            public float deltYMax;
            public float camTween;
        }

        /// <summary>
        /// Groups a camera preset with its camera type and style settings, a player object and an
        /// Action callback. Nothing in this class fills it.
        /// </summary>
        public class CameraConfigFull
        {
            public CameraConfig conf;
            public Enum_CameraType camEnumType;
            public Enum_CamerStyleInRpgMode camStyle;
            public FreeCamera.CameraType camType;
            public GameObject player;
            public Action callback;
        }

        /// <summary>
        /// These defaults remain whenever the config row or a footstep position is missing.
        /// </summary>
        public class FootStepConfig
        {
            public float interval = 0.5f;
            public float low = 0.01f;
            public float downTime = 0.1f;
            public float soundInteval = 0.3f;
            public float downHeight = 0.001f;
        }
    }
}
