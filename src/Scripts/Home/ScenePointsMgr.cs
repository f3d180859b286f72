/*
 * Collects the yard's reference points by reading children named p0, p1 and so on under
 * "Space/Landscape/Points" and "Space/Landscape/ClickPoints". InitPoints must run before either
 * list is read; until then both lists are empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenePointsMgr
{
    //路径点
    private List<Transform> pathPointList = new List<Transform>();
    //放置萌宠的点
    private List<Vector3> clickBoundPoints = new List<Vector3>();

    public ScenePointsMgr()
    {

    }

    //必须调用这个函数完成对路径点和放置萌宠的点的初始化
    public void InitPoints()
    {
        InitPathPoints();
        InitClickBoundPoints();
    }

    public List<Transform> PathPointList
    {
        get
        {
            return pathPointList;
        }
    }

    public List<Vector3> ClickBoundPoints
    {
        get
        {
            return clickBoundPoints;
        }
    }

    /// <summary>
    /// Clears the list first, so calling InitPoints again rebuilds it rather than appending
    /// duplicates.
    /// </summary>
    private void InitPathPoints()
    {
        pathPointList.Clear();

        var scenePoints = GameObject.Find("Space/Landscape/Points");
        if (scenePoints == null) return;

        Transform t = null;
        // Reads p0 to p99 in order and stops at the first missing name, so a gap at p3 keeps only
        // p0–p2. Path transforms are moved to y = 0 in the scene itself.
        for (int i = 0; i < 100; ++i)
        {
            t = scenePoints.transform.FindChild(string.Format("p{0}", i));
            if (t == null) break;
            var position = t.position;
            position.y = 0;
            t.position = position;
            pathPointList.Add(t);
        }
    }

    private void InitClickBoundPoints()
    {
        clickBoundPoints.Clear();

        var sceneClickPoints = GameObject.Find("Space/Landscape/ClickPoints");

        if (sceneClickPoints == null) return;

        Transform t = null;
        for (int i = 0; i < 100; ++i)
        {
            t = sceneClickPoints.transform.FindChild(string.Format("p{0}", i));
            if (t == null) break;
            // Click points store only a flattened copy of the position; the scene transform is
            // left unchanged.
            Vector3 p = t.position;
            p.y = 0;
            clickBoundPoints.Add(p);
        }
    }
}
