/*
 * Plays the opening movie full screen when the component starts, then runs the static call
 * callback if one is set. On mobile, Handheld.PlayFullScreenMovie pauses Unity until the movie
 * ends or input cancels it, so the callback follows playback.
 */
using UnityEngine;
using melbeVo;
using System.Collections;
using proto;
public class WelComeMovie : ViewBasic {
	public static CallFn<object> call =null ;

	protected override void GameAwake() {

	}
	
	protected override void GameOnDestroy() {

	}
	
	protected override void GameStart() {
		StartCoroutine(playMovice());
	}

    IEnumerator playMovice() {
        GameConfig.HideStatusBar ();
          
        Handheld.PlayFullScreenMovie("OpeningMV.mp4",Color.black,FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Debug.Log("Play Movice is Over!!!");
        if(call!=null){
            call(null);
        }
    }

	protected override void GameUpdate() {

    }
}
