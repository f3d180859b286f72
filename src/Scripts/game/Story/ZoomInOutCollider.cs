/*
 * Reacts to trigger contacts. Entering a skyChange trigger makes every frame fade the _SkyAlpha of
 * two sky boards toward targets chosen by that trigger's name. Entering or leaving a ZoomAble
 * trigger registers a timer that scales the object toward full size or 0.3 size.
 */
using UnityEngine;
public class ZoomInOutCollider : melbeVo.ViewBasic
{
    GameObject skyb;
    GameObject skyb1;
    /// <summary>
    /// Current alpha values for SkyBoard and SkyBoard1; both lerps start from 0.
    /// </summary>
    float vv = 0f;
    float vv1 = 0f;
    GameObject _other;


    protected override void GameAwake()
    {
       
    }

    protected override void GameOnDestroy()
    {
    
    }

    protected override void GameStart()
    {
        skyb = GameObject.Find("SkyBoard");

        skyb1 = GameObject.Find("SkyBoard1");
    }

    protected override void GameUpdate()
    {
        // _other keeps the last skyChange trigger entered, so the fade goes on after leaving it.
        if (_other == null) return;
        switch (_other.name)
        {
            case "changeSky0":
                // Lerp by 0.1 each frame covers 10% of the remaining gap: 0 moving toward 1 gives
                // 0.1, 0.19, 0.271, approaching the target without exactly reaching it.
                vv = Mathf.Lerp(vv, 0f, 0.1f);
                vv1 = Mathf.Lerp(vv1, 1f, 0.1f);
                // sharedMaterial edits the material asset itself, so every renderer using it
                // changes.
                skyb.GetComponent<Renderer>().sharedMaterial.SetFloat("_SkyAlpha", vv);
                skyb1.GetComponent<Renderer>().sharedMaterial.SetFloat("_SkyAlpha", vv1);
                break;
            case "changeSky1":
                vv = Mathf.Lerp(vv, 1f, 0.1f);
                vv1 = Mathf.Lerp(vv1, 0f, 0.1f);
                skyb.GetComponent<Renderer>().sharedMaterial.SetFloat("_SkyAlpha", vv);
                skyb1.GetComponent<Renderer>().sharedMaterial.SetFloat("_SkyAlpha", vv1);
                break;
            case "changeSky2":
                vv = Mathf.Lerp(vv, 0f, 0.1f);
                vv1 = Mathf.Lerp(vv1, 1f, 0.1f);
                skyb.GetComponent<Renderer>().sharedMaterial.SetFloat("_SkyAlpha", vv);
                skyb1.GetComponent<Renderer>().sharedMaterial.SetFloat("_SkyAlpha", vv1);
                break;
            default:
                break;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("skyChange"))
            _other = other.gameObject;
        if (!other.CompareTag("ZoomAble") || other == null) return;
        // TimerMgr gets 0.3 and a callback that moves the scale a Time.deltaTime*5 fraction toward
        // 1 on each call.
        TimerMgr.Register("frameZoomOut" + other.name, 0.3f, null, () =>
        {
            other.transform.localScale = Vector3.Lerp(other.transform.localScale, Vector3.one, Time.deltaTime * 5);
        }, null);
    }

    void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("ZoomAble") || other == null) return;
        TimerMgr.Register("frameZoomIn" + other.name, 0.3f, null, () =>
        {
            other.transform.localScale = Vector3.Lerp(other.transform.localScale, Vector3.one * 0.3f, Time.deltaTime * 5);
        }, null);
    }
}
