/*
 * Moves one farm pet along a fixed waypoint route and plays idle and click reactions. GameStart
 * takes a FarmPetData from createPar, and InitRoad picks the route for its cmd and places the pet
 * at a random waypoint. StartPetAI then runs two endless coroutines, one playing a random action
 * and one walking toward the next waypoint, each every 6 to 9 seconds. A click on the pet's own
 * collider stops both, turns it, plays an action and restarts them. The walking and inClickAct
 * flags keep these from overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace melbeVo
{
    public class FarmPet : ClientPet
    {
        /// <summary>
        /// Input to IE_RotateTo: the target yaw in degrees, an optional callback run after the
        /// turn, and whether local or world euler angles are used.
        /// </summary>
        public class RotateToData
        {
            public float rotTar;
            public Action callBack;
            public bool isLocal = true;
        }

        /// <summary>
        /// Used two ways: in a route, pos is a local waypoint and rotY the yaw to face when leaving
        /// it; from Cal2Next, pos is a unit step along one axis and rotY the distance left to walk.
        /// </summary>
        [Serializable]
        public class WalkPoint
        {
            public Vector3 pos;
            public float rotY;
        }

        public class FarmPetData
        {
            public CMD_Enum cmd;
        }

        /// <summary>
        /// walking is true for the whole of IE_WalkOnRoad and inClickAct for the whole of
        /// IE_DoClickAct; the random loops skip their turn while either is set.
        /// </summary>
        private bool walking = false;
        private bool inClickAct = false;
        private FarmPetData data = null;

        /// <summary>
        /// Walking speed in local units per second; LerpRotFactor below is turning speed in degrees
        /// per second.
        /// </summary>
        public float LerpPosFactor = 0.5f;
        public float LerpRotFactor = 180f;
        private List<WalkPoint> _walkData = new List<WalkPoint>();
        /// <summary>
        /// Index of the waypoint whose segment the pet is on; Cal2Next advances it once the pet
        /// reaches the next waypoint.
        /// </summary>
        private int _walkIdx = 0;

        protected override void GameAwake()
        {
            base.GameAwake();
            // Every pet receives this click event; it is removed again in GameOnDestroy.
            facade.AddEvent(Event_Enum.Farm_Click3DObj.ToString(), EventClick3DObj);
        }
        protected override void GameStart()
        {
            base.GameStart();
            if (createPar != null)
            {
                data = (FarmPetData)createPar;
            }
            InitRoad();
            StartPetAI();
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.Farm_Click3DObj.ToString(), EventClick3DObj);
        }

        private void StartPetAI()
        {
            if (data == null)
            {
                return;
            }
            // Stopping first keeps a single copy of each loop, and the flags are reset because a
            // coroutine stopped mid-walk or mid-action never clears its own flag.
            StopAllCoroutines();
            walking = false;
            inClickAct = false;
            StartCoroutine("IE_RandomAct");
            StartCoroutine("IE_RandomWalk");
        }

        private bool EventClick3DObj(params object[] args)
        {
            if (data == null || inClickAct)
            {
                return true;
            }
            if (args == null || args.Length != 1)
            {
                return true;
            }
            FarmClick.Click3DInfo info = (FarmClick.Click3DInfo)args[0];
            // Only the pet whose collider was hit reacts.
            if (info.col.gameObject != gameObject)
            {
                return true;
            }
            // Interrupts any turn or walk in place; walking later resumes from the pet's current
            // position.
            StopAllCoroutines();
            StartCoroutine("IE_DoClickAct");
            return true;
        }

        private IEnumerator IE_DoClickAct()
        {
            inClickAct = true;
            // With isLocal false the pet turns to world yaw 180, whatever its parent's rotation.
            yield return StartCoroutine("IE_RotateTo", new RotateToData()
            {
                rotTar = 180f,
                callBack = null,
                isLocal = false,
            });
            // 2 + Range(0, 3) gives 2, 3 or 4; the value is held for one frame so the animator
            // sees it before it is replaced by 5.
            GetAnimator.SetInteger("id", 2 + UnityEngine.Random.Range(0, 3));
            yield return new WaitForEndOfFrame();
            GetAnimator.SetInteger("id", 5);
            yield return new WaitForSeconds(2.1f);
            inClickAct = false;
            StartPetAI();
            yield break;
        }

        private IEnumerator IE_RotateTo(RotateToData data)
        {
            if (data == null)
            {
                yield break;
            }
            GetAnimator.SetInteger("id", 0);
            float rotCur = data.isLocal ? transform.localEulerAngles.y : transform.eulerAngles.y;
            // Takes the shorter way round: with rotCur 350 and a target of 10 the gap is 340, so
            // the target becomes 370 and the pet turns +20 instead of -340. This edits the passed
            // RotateToData.
            if (Mathf.Abs(data.rotTar - rotCur) > 180)
            {
                data.rotTar += rotCur > data.rotTar ? 360 : -360;
            }
            float factor = data.rotTar > rotCur ? 1 : -1;
            // Stops within 0.5 degrees without a final snap, so the end yaw can differ from the
            // target by up to that much; a gap already under 0.5 turns nothing.
            while (Mathf.Abs(rotCur - data.rotTar) > 0.5f)
            {
                // At the default 180 degrees per second and 60 frames per second each step is 3
                // degrees.
                rotCur += Time.deltaTime * LerpRotFactor * factor;
                // An overshooting step is clamped to the target, so the turn ends exactly there.
                if ((factor > 0 && rotCur > data.rotTar) || (factor < 0 && rotCur < data.rotTar))
                {
                    rotCur = data.rotTar;
                    SetRot(rotCur, data.isLocal);
                    break;
                }
                else
                {
                    SetRot(rotCur, data.isLocal);
                }
                yield return new WaitForEndOfFrame();
            }
            if (data.callBack != null)
            {
                data.callBack();
            }
        }

        private void SetPos(Vector3 off)
        {
            transform.localPosition += off;
        }
        /// <summary>
        /// Only the y angle is replaced; x and z keep their current values.
        /// </summary>
        private void SetRot(float y, bool isLocal = true)
        {
            Vector3 rot = isLocal ? transform.localEulerAngles : transform.eulerAngles;
            rot.y = y;
            if (isLocal)
            {
                transform.localEulerAngles = rot;
            }
            else
            {
                transform.eulerAngles = rot;
            }
        }

        private IEnumerator IE_RandomAct()
        {
            while (true)
            {
                // The integer Range(6, 10) excludes 10, so the wait is 6, 7, 8 or 9 seconds.
                yield return new WaitForSeconds((float)UnityEngine.Random.Range(6, 10));
                if (!walking && !inClickAct)
                {
                    GetAnimator.SetInteger("id", 2 + UnityEngine.Random.Range(0, 3));
                    yield return new WaitForEndOfFrame();
                    // Checked again because IE_RandomWalk may have started a walk during the frame
                    // wait; in that case its walk value 1 is left in place.
                    if (!walking)
                    {
                        GetAnimator.SetInteger("id", 5);
                    }
                }
            }
        }

        /// <summary>
        /// In each route, consecutive waypoints, including the wrap from last to first, differ
        /// along one axis only, which Cal2Next relies on.
        /// </summary>
        private void InitRoad()
        {
            switch (data.cmd)
            {
                case CMD_Enum.FarmPet0:
                    _walkData = new List<WalkPoint>()
                    {
                        new WalkPoint()
                        {
                            pos = new Vector3(-5.663f, 0.05f, -0.17f),
                            rotY = 90f,
                        },
                        new WalkPoint()
                        {
                            pos = new Vector3(-0.876f, 0.05f, -0.17f),
                            rotY = 180f,
                        },
                        new WalkPoint()
                        {
                            pos = new Vector3(-0.876f, 0.05f, -0.784f),
                            rotY = 90f,
                        },
                        new WalkPoint()
                        {
                            pos = new Vector3(0.822f, 0.05f, -0.784f),
                            rotY = 0f,
                        },
                        new WalkPoint()
                        {
                            pos = new Vector3(0.822f, 0.05f, -0.135f),
                            rotY = 90f,
                        },
                        new WalkPoint()
                        {
                            pos = new Vector3(6.56f, 0.05f, -0.135f),
                            rotY = 270f,
                        },
                        new WalkPoint()
                        {
                            pos = new Vector3(0.864f, 0.05f, -0.135f),
                            rotY = 0f,
                        },
                        new WalkPoint()
                        {
                            pos = new Vector3(0.864f, 0.05f, 0.781f),
                            rotY = 270f,
                        },
                        new WalkPoint()
                        {
                            pos = new Vector3(-0.77f, 0.05f, 0.781f),
                            rotY = 180f,
                        },
                        new WalkPoint()
                        {
                            pos = new Vector3(-0.77f, 0.05f, -0.17f),
                            rotY = 270f,
                        },
                    };
                    break;
                case CMD_Enum.FarmPet1:
                    _walkData = new List<WalkPoint>()
                    {
                        new WalkPoint() { pos = new Vector3(5.92f, 0.05f, -5.151f), rotY = 270f},
                        new WalkPoint() { pos = new Vector3(0.023f, 0.05f, -5.151f), rotY = 180f},
                        new WalkPoint() { pos = new Vector3(0.023f, 0.05f, -6.703f), rotY = 0f},
                        new WalkPoint() { pos = new Vector3(0.023f, 0.05f, -5.151f), rotY = 270f},
                        new WalkPoint() { pos = new Vector3(-5.521f, 0.05f, -5.151f), rotY = 90f},
                    };
                    break;
                case CMD_Enum.FarmPet2:
                    _walkData = new List<WalkPoint>()
                    {
                        new WalkPoint() { pos = new Vector3(-0.77f, 0.05f, 0.8f), rotY = 270f},
                        new WalkPoint() { pos = new Vector3(-4.9f, 0.05f, 0.8f), rotY = 0f},
                        new WalkPoint() { pos = new Vector3(-4.9f, 0.05f, 4.739f), rotY = 90f },
                        new WalkPoint() { pos = new Vector3(-0.77f, 0.05f, 4.739f), rotY = 0f},
                        new WalkPoint() { pos = new Vector3(-0.77f, 0.05f, 5.98f), rotY = 180f },
                    };
                    break;
                case CMD_Enum.FarmPet3:
                    _walkData = new List<WalkPoint>()
                    {
                        new WalkPoint() { pos = new Vector3(-0.91f, 0.05f, -0.802f), rotY = 180f},
                        new WalkPoint() { pos = new Vector3(-0.91f, 0.05f, -4.89f), rotY = 270f},
                        new WalkPoint() { pos = new Vector3(-5.162f, 0.05f, -4.89f), rotY = 0f},
                        new WalkPoint() { pos = new Vector3(-5.162f, 0.05f, -0.802f), rotY = 90f},
                    };
                    break;
                case CMD_Enum.FarmPet4:
                    _walkData = new List<WalkPoint>()
                    {
                        new WalkPoint() { pos = new Vector3(0.96f, 0.05f, -4.867f), rotY = 90f},
                        new WalkPoint() { pos = new Vector3(5.118f, 0.05f, -4.867f), rotY = 0f},
                        new WalkPoint() { pos = new Vector3(5.118f, 0.05f, -0.842f), rotY = 270f },
                        new WalkPoint() { pos = new Vector3(0.96f, 0.05f, -0.842f), rotY = 180f},
                    };
                    break;
                default:
                    break;
            }
            // Range(0, Count) excludes Count, so any waypoint can be the start; the heading is a
            // random whole degree from 0 to 359.
            _walkIdx = UnityEngine.Random.Range(0, _walkData.Count);
            transform.localPosition = _walkData[_walkIdx].pos;
            SetRot(UnityEngine.Random.Range(0, 360));
        }

        private bool IsInIdx(int idx)
        {
            Vector3 off = _walkData[idx].pos - transform.localPosition;
            // The pet counts as at the waypoint when RoomMap.Vector3Equal accepts the offset with
            // tolerance 0.05.
            if (RoomMap.Vector3Equal(off, Vector3.zero, 0.05f))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Advances the index if the pet has reached the next waypoint, snaps drifted axes onto the
        /// current waypoint, then returns an axis direction and a distance toward the next
        /// waypoint. Example: at x 0 with the next waypoint at x 5, pos.x is +1 and the distance 5
        /// is cut to a random 1 to 4; a later call with 2 left walks the full 2 and arrives.
        /// </summary>
        private WalkPoint Cal2Next()
        {
            if (IsInIdx((_walkIdx + 1) % _walkData.Count))
            {
                _walkIdx = (_walkIdx + 1) % _walkData.Count;
            }
            int nextIdx = (_walkIdx + 1) % _walkData.Count;
            WalkPoint info = new WalkPoint();
            Vector3 nextPos = _walkData[_walkIdx].pos - transform.localPosition;
            #region Check Posiable
            // An axis already within 0.01 of the current waypoint is set exactly to it, removing
            // drift from frame steps; the other axes keep the pet's position.
            if (Mathf.Abs(nextPos.x) <= 0.01f)
            {
                nextPos.x = _walkData[_walkIdx].pos.x;
            }
            else
            {
                nextPos.x = transform.localPosition.x;
            }
            if (Mathf.Abs(nextPos.y) <= 0.01f)
            {
                nextPos.y = _walkData[_walkIdx].pos.y;
            }
            else
            {
                nextPos.y = transform.localPosition.y;
            }
            if (Mathf.Abs(nextPos.z) <= 0.01f)
            {
                nextPos.z = _walkData[_walkIdx].pos.z;
            }
            else
            {
                nextPos.z = transform.localPosition.z;
            }
            transform.localPosition = nextPos;
            #endregion
            info.pos = _walkData[nextIdx].pos - nextPos;
            if (Mathf.Abs(info.pos.x) <= 0.01f)
            {
                info.pos.x = 0;
                nextPos.x = _walkData[nextIdx].pos.x;
            }
            else
            {
                // Because each segment changes one axis, only one of these three branches sets
                // rotY; if several did, the last one would win.
                info.rotY = Mathf.Abs(info.pos.x);
                info.pos.x = Mathf.Sign(info.pos.x);
            }
            if (Mathf.Abs(info.pos.y) <= 0.01f)
            {
                info.pos.y = 0;
                nextPos.y = _walkData[nextIdx].pos.y;
            }
            else
            {
                info.rotY = Mathf.Abs(info.pos.y);
                info.pos.y = Mathf.Sign(info.pos.y);
            }
            if (Mathf.Abs(info.pos.z) <= 0.01f)
            {
                info.pos.z = 0;
                nextPos.z = _walkData[nextIdx].pos.z;
            }
            else
            {
                info.rotY = Mathf.Abs(info.pos.z);
                info.pos.z = Mathf.Sign(info.pos.z);
            }
            // Distances over 2.5 are shortened to a random length between 1 and the distance minus
            // 1, so the pet stops at least 1 short of the waypoint; shorter ones are walked in
            // full.
            if (info.rotY > 2.5f)
            {
                info.rotY = UnityEngine.Random.Range(1f, info.rotY - 1f);
            }
            return info;
        }

        private IEnumerator IE_RandomWalk()
        {
            while (true)
            {
                yield return new WaitForSeconds((float)UnityEngine.Random.Range(6, 10));
                if (!walking && !inClickAct)
                {
                    WalkPoint info = Cal2Next();
                    // Waits for the whole walk, so this loop never starts a second one.
                    yield return StartCoroutine("IE_WalkOnRoad", info);
                }
            }
        }

        private IEnumerator IE_WalkOnRoad(WalkPoint info)
        {
            walking = true;
            // Faces the leaving yaw stored on the current waypoint, in local angles.
            yield return StartCoroutine("IE_RotateTo", new RotateToData()
            {
                rotTar = _walkData[_walkIdx].rotY,
                callBack = null,
            });
            GetAnimator.SetInteger("id", 1);
            float tmp = 0;
            // rotY counts down the distance left; each step is clamped to it, so the total moved
            // equals the distance exactly. At 0.5 units per second and 30 frames per second a step
            // is about 0.017.
            while (info.rotY > 0)
            {
                tmp = Time.deltaTime * LerpPosFactor;
                if (tmp > info.rotY)
                {
                    tmp = info.rotY;
                }
                info.rotY -= tmp;
                SetPos(tmp * info.pos);
                yield return new WaitForEndOfFrame();
            }
            // After arriving, the pet turns to a random heading before walking is cleared.
            yield return StartCoroutine("IE_RotateTo", new RotateToData()
            {
                rotTar = UnityEngine.Random.Range(0f, 360f),
                callBack = null,
            });
            walking = false;
        }

        /// <summary>
        /// Editor context-menu entry that logs the current local position.
        /// </summary>
        [ContextMenu("LocalPos")]
        private void Print()
        {
            DebugTool.LogOrange(RoomMap.Vector3String(transform.localPosition));
        }
    }
}
