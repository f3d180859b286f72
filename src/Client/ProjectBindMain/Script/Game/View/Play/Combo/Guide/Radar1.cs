/*
 * Moves the object along an arc from From to Target, one step per frame, using the data passed to
 * InitData.
 */
using melbeVo;
using UnityEngine;

public class Radar1 :ViewBasic
{
    bool move;
    Radar1Data radarData;
    float i;
    public override void InitData(IData data)
    {
        radarData = data as Radar1Data;
        move = true;
    }
    protected override void GameAwake()
    {
    }
    protected override void GameOnDestroy()
    {
    }
    protected override void GameStart()
    {
    }

    protected override void GameUpdate()
    {
        if (move)
        {
            // The arc centre is the midpoint shifted by the random offsets, and adding it back
            // after slerping bends the path; for example, From (0,0,0), Target (4,0,0) and randomY
            // 1 give a centre of (2,-1,0).
            Vector3 Center = (radarData.From + radarData.Target) * 0.5f;
            Center -= new Vector3(radarData.randomX, radarData.randomY, 0);
            Vector3 v0 = radarData.From - Center;
            Vector3 v1 = radarData.Target - Center;
            i = i + 1;
            // t is i divided by Rate, so Target is reached after Rate frames, and since Slerp
            // clamps t the object then stays there.
            this.transform.position = Vector3.Slerp(v0, v1, i / radarData.Rate);
            this.transform.position += Center;
        }
    }

    public class Radar1Data:IData
    {
        public Vector3 From;
        public Vector3 Target;
        public float Rate;
        public float randomX;
        public float randomY;
    }
}
