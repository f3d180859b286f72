/*
 * Holds the training-dance state shared with the mediator: the current stage's room data, the pet
 * data controller, and flags for whether a round is running and which check state is active.
 * InitRoomData builds room data from a DanceDrillVO row and pushes its score targets into the
 * controller. CheckIsWin compares the first pet's scores with those targets, and CheckIsCanStart
 * asks the social proxy whether the stage's action cost can be paid. Start and finish of normal
 * and check dances go out as request messages.
 */
using System;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    public class UI_TrainDanceProxy : ProxyBasic
    {



        /// <summary>
        /// Created in the constructor and disposed in OnDispose; pet operations go through it.
        /// </summary>
        private DancePetDataCtr petCtr;

        public DanceRoomData danceRoomData = new DanceRoomData();

        private Dictionary<String, DanceDrillVO> danceDrillDic = new Dictionary<string, DanceDrillVO>();

        /// <summary>
        /// Flags that the mediator reads and writes across its handlers.
        /// </summary>
        public bool isStartTrain = false;
        public bool isNextCanCheck = false;
        public Enum_ButtonState checkState = Enum_ButtonState.Normal;

        /// <summary>
        /// 标记是否从点击开始按钮发送了开始协议
        /// </summary>
        public bool isFromClickStart = false;

        public UI_TrainDanceProxy(string NAME) : base(NAME) 
        {
            danceDrillDic = DataBase.GetDataDictionary<DanceDrillVO>();

            this.petCtr = new DancePetDataCtr(Enum_PetOutType.TrainDance);
        }

        public void InitData()
        {
            // Loads a fixed default stage.
            InitRoomData(100001);
        }

        /// <summary>
        /// A displayAttributeLabel of '0' means no per-tag targets: tagIDs is null and tagScores
        /// keeps its default. Otherwise both are parsed from the row. The controller gets the new
        /// targets before danceRoomData is replaced, and UpdateTarget then runs against the new
        /// data.
        /// </summary>
        public void InitRoomData( int stage_id)
        {
            var danceDrillvo = getDanceByID(stage_id);

            var roomData = new DanceRoomData();
            roomData.danceDrillvo = danceDrillvo;
            if (danceDrillvo.displayAttributeLabel.Equals("0"))
            {
                roomData.tagIDs = null;

            }
            else
            {
                roomData.tagIDs = UIHelper.StringToTArray<int>(danceDrillvo.displayAttributeLabel);
                roomData.tagScores = UIHelper.StringToTArray<int>(danceDrillvo.LabeScore);
            }

            petCtr.UpdateDanceTarget(danceDrillvo.finishScore, roomData.tagIDs, roomData.tagScores);
            danceRoomData = roomData;

            petCtr.UpdateTarget(danceRoomData.danceDrillvo.finishScore, danceRoomData.tagIDs, danceRoomData.tagScores, petCtr.trainPetDatas, false, false, false);
        }

        /// <summary>
        /// Linear search comparing each row id with the stage id as a string; returns null when no
        /// row matches.
        /// </summary>
        private DanceDrillVO getDanceByID(int stage_id)
        {
            foreach (var pair in danceDrillDic)
            {
                if (pair.Value.id.Equals(stage_id.ToString()))
                {
                    return pair.Value;
                }

            }

            return null;
        }

        /// <summary>
        /// 检测赢
        /// </summary>
        /// <returns></returns>
        public bool CheckIsWin()
        {
            // Only the first pet (index 0) is judged. Without tags it must reach finishScore; with
            // tags, tag i must also reach tagScores[i]. With finishScore 500, tag targets 100 and
            // 200, a total of 520 and tag totals of 120 and 190, the result is false.
            bool result = false;
            var totalScore = petCtr.trainPetDatas[0].battleScoreData.GetCurTotalScore();

            bool isCheckTotal = totalScore >= danceRoomData.danceDrillvo.finishScore;

            result = isCheckTotal;

            if (danceRoomData.tagIDs == null || danceRoomData.tagIDs.Length == 0)
            {
                result = isCheckTotal;
            }
            else
            {
                for (int i = 0; i < danceRoomData.tagScores.Length; i++)
                {
                    var needScore = danceRoomData.tagScores[i];

                    bool isCheckSingle = petCtr.trainPetDatas[0].battleScoreData.StageTagScoreList[i].totalScore >= needScore;

                    result = result && isCheckSingle;
                }

                result = result && isCheckTotal;
            }

            return result;
        }

        public bool CheckIsCanStart()
        {
            bool result = true;

            // Passes the stage's actionforce cost to the social proxy; the initial true is always
            // overwritten.
            result = socialProxy().CheckIsCanStart(danceRoomData.danceDrillvo.actionforce);

            return result;
        }

        private UI_CommonSocialProxy socialProxy()
        {
            return (UI_CommonSocialProxy)facade.GetProxy(UI_CommonSocialCommand.NAME);
        }


        public DancePetDataCtr GetPetCtr()
        {
            return petCtr;
        }


        public void StartAll(bool is_first = true, int round_num = 1)
        {
            petCtr.StartAll(is_first, round_num);
        }


        public void StopAll()
        {
            petCtr.StopAll();
        }

        /// <summary>
        /// Stops all pets, plays the result with is_fail true when the win check fails, and returns
        /// true on a win.
        /// </summary>
        public bool PlayOverOneRound()
        {
            //停止全部要进入下一回合
            StopAll();
            //检测是否超出回合，并且回合开始
            bool isContinue = !CheckIsWin();
            this.PlayResult(isContinue);
            return !isContinue;
        }

        public void PlayResult(bool is_fail = true)
        {
            petCtr.PlayResult(is_fail);

        }

        public override void OnCreate()
        {

        }

        public override void OnDispose()
        {
            petCtr.Dispose();
        }

        /// <summary>
        /// Start and finish requests are sent through execute() and return nothing to the caller.
        /// </summary>
        public void StartNormalDance()
        {
            C2S_SNS_DANCE_START_REQ msg = new C2S_SNS_DANCE_START_REQ();
            msg.execute();
        }

        public void GetNormalDanceResult()
        {
            C2S_SNS_DANCE_FINISH_REQ msg = new C2S_SNS_DANCE_FINISH_REQ();
            msg.execute();
        }



        public void StartCheckDance()
        {
            C2S_SNS_DANCE_CHECK_START_REQ msg = new C2S_SNS_DANCE_CHECK_START_REQ();
            msg.execute();
        }

        public void GetCheckDanceResult()
        {
            C2S_SNS_DANCE_CHECK_FINISH_REQ msg = new C2S_SNS_DANCE_CHECK_FINISH_REQ();
            msg.execute();
        }
    }


}
