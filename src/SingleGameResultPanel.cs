/*
 * Shows the single-player end-of-stage panel and updates stage progress in CData.
 * checkSingleGameOver calls init once the stage is decided, and goNextMission loads the stage
 * after the current one.
 */
using UnityEngine;

public class SingleGameResultPanel : MonoBehaviour {

    public UISprite complete_sprite;
    public UISprite failed_sprite;
    public UISprite nextStage_sprite;

    /// <summary>
    /// Shows the single-player result; a win on the furthest opened stage unlocks the next one, up
    /// to Expert.
    /// </summary>
    public void init(bool isComplete)
    {
        // Uses the same every-third-game interstitial rule as the multiplayer result.
        if (CData.playGameCnt > 0 && CData.playGameCnt % 3 == 0)
        {
            GameManager.instance.gameObject.GetComponent<ADSetter>().showInterstitial();
        }
        
        GetComponent<UIPanel>().alpha = 1f;

        // The enum's integer values order the stages, so unlocking is a matter of adding 1.
        int curStage_int = (int)CData.curStage;
        int openedStage_int = (int)CData.openedStage;
        int max_stage = (int)CData.SingleStages.Expert;

        if (isComplete)
        {

            complete_sprite.gameObject.SetActive(true);
            failed_sprite.gameObject.SetActive(false);


            GameManager.instance.playSFX(CData.GameClip.Complete, GameManager.instance.main_camera.transform.position, 0.5f);
            // Only a win on the furthest opened stage unlocks another. For example, winning stage
            // 3 with opened 3 sets opened to 4, while replaying stage 1 with opened 4 changes
            // nothing.
            if (curStage_int == openedStage_int && curStage_int < max_stage)
            {
                CData.openedStage = (CData.SingleStages)(curStage_int + 1);
                openedStage_int = curStage_int + 1;
            }
        }
        else
        {
            complete_sprite.gameObject.SetActive(false);
            failed_sprite.gameObject.SetActive(true);
        }

        // The next-stage button shows whenever a later stage is open, even after a failure.
        if (curStage_int < openedStage_int)
        {
            nextStage_sprite.gameObject.SetActive(true);
        }
        else
        {
            nextStage_sprite.gameObject.SetActive(false);
        }



    }

    public void goNextMission()
    {
        // Adds 1 to the current stage; the button for this only shows when that stage is already
        // open.
        CData.curStage = (CData.SingleStages)((int)CData.curStage + 1);
        Application.LoadLevel("single");
    }
}
