/*
 * A MonoBehaviour whose Start and Update are both empty, so it does nothing at runtime.
 */
using melbeVo;
using UnityEngine;


public class UI_PopTipForMatchProxy : MonoBehaviour
{
	void Start () {
		
	}
	
	void Update () {
		
	}
}
