/*
 * Context-menu tool that sends stage-pass requests with the configured rank and score. PassStage
 * sends StageID as it is. PassNextStage first advances StageID by one, and PassCountStage runs a
 * coroutine that keeps advancing and sending. StageID is changed in place, so repeated use carries
 * on from the last stage sent.
 */
using UnityEngine;
using System.Collections;
using proto;

public class PassStage : MonoBehaviour {

    [Header("指定关卡号")]
    public uint StageID;

    [Header("关卡评分")]
    public STAGE_RANK Rank         = STAGE_RANK.RANK_B;
    public int        Score        = 50000;

    [Header("跳几关")]
    public int PassCount = 1;

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    [ContextMenu("PassStage")]
    void passStage()
    {
        C2S_STAGE_PASS_rqst rqst1 = new C2S_STAGE_PASS_rqst();
        rqst1.execute(new C2S_STAGE_PASS_rqst.StagePassData
        {
            stage_id = StageID,
            rank     = Rank,
            score    = Score,
        });
    }

    [ContextMenu("PassNextStage")]
    void passNextStage()
    {
        // Incremented before sending, so StageID = 10 sends stage 11 and leaves 11 stored.
        StageID += 1;
        C2S_STAGE_PASS_rqst rqst1 = new C2S_STAGE_PASS_rqst();
        rqst1.execute(new C2S_STAGE_PASS_rqst.StagePassData
        {
            stage_id = StageID,
            rank     = Rank,
            score    = Score,
        });
    }

    [ContextMenu("PassCountStage")]
    void PassCountStage()
    {
        StartCoroutine(WaitForPass());
    }

    IEnumerator WaitForPass()
    {
        // Counts from PassCount down to 0 inclusive. PassCount = 1 with StageID = 10 sends stages
        // 11 and 12, 0.4 seconds apart.
        for (int i = PassCount; i >= 0;--i )
        {
            uint next_stage_id = StageID + 1;
            StageID = next_stage_id;
            C2S_STAGE_PASS_rqst rqst1 = new C2S_STAGE_PASS_rqst();
            rqst1.execute(new C2S_STAGE_PASS_rqst.StagePassData
            {
                stage_id = StageID,
                rank = Rank,
                score = Score,
            });
            yield return new WaitForSeconds(0.4f);
        }
    }
}
