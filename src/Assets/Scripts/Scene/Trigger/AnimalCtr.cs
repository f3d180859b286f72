/*
 * Moves an animal model along its waypoints and lets the player catch it by clicking. InitData
 * puts the model on the first point and makes it clickable. Each frame, GameUpdate steps the model
 * toward the current point, turns it to face that way, and moves on to the next point, wrapping
 * around at the end. Once enough clicks land on its own model, it announces the catch, requests
 * the output, and destroys the model and itself.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 院子里的小动物: 沿路径点来回走动; 被点中够次数后抓到, 通知动物死亡的位置并领取产出
    /// </summary>
    public class AnimalCtr : ViewBasic
    {
        public class AnimalCtrData : IData
        {
            public uint id;                 // 场景产出ID
            public uint subId;              // 同一批中的第几只
            public Vector3[] wayPoints;     // 路径点
            public int clickTar = 1;        // 点几下抓到
            public float speed = 0.01f;     // 每秒走的距离
            public bool smooth = true;      // 平滑转向
            public int weight;              // 抓到时领取的份数
            public Transform target;        // 动物模型
        }

        public bool m_DrawGizmos = false;

        private const float TurnSpeed = 360f;   // 平滑转向时每秒转的角度

        private AnimalCtrData _data;
        private int _wayIdx = 0;
        private int _clickCnt = 0;
        private bool _dead = false;

        protected override void GameAwake()
        {
            facade.AddEvent(Event_Enum.Home_AnimalClick.ToString(), EventAnimalClick);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Home_AnimalClick.ToString(), EventAnimalClick);
        }

        public override void InitData(IData data)
        {
            _data = data as AnimalCtrData;
            if (_data == null || _data.target == null || _data.wayPoints == null || _data.wayPoints.Length == 0)
            {
                return;
            }
            _data.target.position = _data.wayPoints[0];
            // With one waypoint the index stays 0, and GameUpdate never moves the animal because
            // it needs at least two.
            _wayIdx = _data.wayPoints.Length > 1 ? 1 : 0;
            UIHelper.ChangeLayer(Enum_Layer.Animals, _data.target.gameObject);
            if (_data.target.GetComponentInChildren<Collider>() == null)
            {
                _data.target.gameObject.AddComponent<BoxCollider>();
            }
        }

        protected override void GameUpdate()
        {
            if (_dead || _data == null || _data.target == null || _data.wayPoints == null || _data.wayPoints.Length < 2)
            {
                return;
            }

            Vector3 to = _data.wayPoints[_wayIdx];
            Vector3 cur = _data.target.position;
            Vector3 offset = to - cur;
            float step = _data.speed * Time.deltaTime;
            // When the rest of the way fits within this frame's step, the model snaps to the
            // point. For example, speed 2 and 0.02 s give a step of 0.04, so 0.03 left lands
            // exactly on the point.
            Vector3 next = offset.magnitude <= step ? to : cur + offset.normalized * step;
            Vector3 dir = next - cur;
            // Height is dropped so the model only turns around the vertical axis. A near-zero move
            // keeps the old rotation, since LookRotation needs a nonzero direction.
            dir.y = 0;
            if (dir.sqrMagnitude > 0.000001f)
            {
                Quaternion look = Quaternion.LookRotation(dir);
                _data.target.rotation = _data.smooth ? Quaternion.RotateTowards(_data.target.rotation, look, Time.deltaTime * TurnSpeed) : look;
            }
            _data.target.position = next;
            if (RoomMap.Vector3Equal(next, to, 0.01f))
            {
                // Reaching a point moves on to the next one and wraps around: with three points,
                // the targets go 1, 2, 0, 1.
                _wayIdx = (_wayIdx + 1) % _data.wayPoints.Length;
            }
        }

        private void OnDrawGizmos()
        {
            if (!m_DrawGizmos || _data == null || _data.wayPoints == null)
            {
                return;
            }
            for (int i = 0; i < _data.wayPoints.Length; i++)
            {
                Gizmos.DrawLine(_data.wayPoints[i], _data.wayPoints[(i + 1) % _data.wayPoints.Length]);
            }
        }

        // 点中动物: 够次数后抓到
        private bool EventAnimalClick(object[] args)
        {
            if (_dead || _data == null || _data.target == null || args == null || args.Length != 1)
            {
                return true;
            }
            Collider col = args[0] as Collider;
            // IsChildOf also counts the model itself, so clicks on the model or on any of its
            // children count.
            if (col == null || !col.transform.IsChildOf(_data.target))
            {
                return true;
            }

            _clickCnt++;
            // With clickTar 1 the first click catches the animal; a value of zero or less also
            // catches on the first click.
            if (_clickCnt < _data.clickTar)
            {
                return true;
            }

            // Marking the animal dead first stops movement and further clicks before the objects
            // are actually gone.
            _dead = true;
            Vector3 screenPos = Camera.main != null ? Camera.main.WorldToScreenPoint(_data.target.position) : Vector3.zero;
            facade.DispatchEvent(new GameEvent(Event_Enum.SceneInteraction_AnimalDead.ToString(), _data.id, _data.subId, screenPos));
            new C2S_FETCH_SCENE_OUTPUT_REQ_rqst().execute(new C2S_FETCH_SCENE_OUTPUT_REQ_rqst.FetchSceneOutputReqData()
            {
                id = _data.id,
                sub_id = _data.subId,
                parts = _data.weight,
            });
            Destroy(_data.target.gameObject);
            Destroy(gameObject);
            return true;
        }
    }
}
