/*
 * Shows loading progress as five image pips filled one after another. Each update, if isInit is
 * set, checkCurImage maps displayProgress (a 0–100 percentage) to the pip now filling and sets
 * every earlier pip to full, then updateProgress gives that pip a partial fill. Awake looks up the
 * Scrollbar child, and start wraps the base start so its exceptions are logged instead of thrown.
 * A helper sizes an image so it covers the screen while keeping its aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace melbeVo
{
    public class AsynLoadingScene:LoadingScene
    {

        protected override void GameAwake()
        {
            this.scroll = UGUItools.GetChild<Scrollbar>(this.gameObject, "Scrollbar");
        }
        Transform grid;

        Image[] points = new Image[5];

        protected override void GameUpdate()
        {
            base.GameUpdate();
            // Progress is drawn only while isInit is true; before that the pips keep whatever fill
            // they have.
            if (isInit)
            {
                updateProgress();
            }
        }

        private void updateProgress() {
            checkCurImage(this.displayProgress);
            // Scales the percentage within the current 20-point band to 0–1, since (p - 20*n) /
            // 100 * 5 equals (p - 20*n) / 20; for example 50 gives curNum 2 and a fill of (50 -
            // 40) / 20 = 0.5.
            curImage.fillAmount = (displayProgress - (20 * curNum)) / 100 * 5;
        }

        Image curImage;
        int curNum;
        bool isInit;

        /// <summary>
        /// Picks the pip from 20-point bands (below 20 → 0, 20–39 → 1, and so on up to 80 and above
        /// → 4) and sets every pip before it to full, so a jump in progress leaves no gap.
        /// </summary>
        private void checkCurImage(float percent) {
            if (percent < 20)
            {
                curImage = points[0];
                curNum = 0;
            }
            else if (percent < 40)
            {
                points[0].fillAmount = 1f;
                curImage = points[1];
                curNum = 1;
            }
            else if (percent < 60)
            {
                points[0].fillAmount = 1f;
                points[1].fillAmount = 1f;
                curImage = points[2];
                curNum = 2;
            }
            else if (percent < 80)
            {
                points[0].fillAmount = 1f;
                points[1].fillAmount = 1f;
                points[2].fillAmount = 1f;
                curImage = points[3];
                curNum = 3;
            }
            else
            {
                points[0].fillAmount = 1f;
                points[1].fillAmount = 1f;
                points[2].fillAmount = 1f;
                points[3].fillAmount = 1f;
                curImage = points[4];
                curNum = 4;
            }
        }

        private void UpdateProcess() {

        }

        public override void Destroy()
        {

        }

        public override IComponentBasic DropAllChildren(IComponentBasic view)
        {
            return null;
        }

        protected override void GameFixedUpdate()
        {

        }

        protected override void GameLateUpdate()
        {

        }

        protected override void GameOnApplicationFocusOff()
        {

        }

        protected override void GameOnApplicationFocusOn()
        {

        }

        protected override void GameOnApplicationPauseOff()
        {

        }

        protected override void GameOnApplicationPauseOn()
        {

        }

        protected override void GameOnApplicationQuit()
        {

        }

        protected override void GameOnDestroy()
        {

        }

        protected override void GameOnDisable()
        {
            base.GameOnDisable();
        }

        protected override void GameOnEnable()
        {
            base.GameOnEnable();
        }

        protected override void GameStart()
        {
            try
            {
                // Errors from the base start are caught and logged with the class name, so the
                // rest of startup is not interrupted.
                base.GameStart();
            }
            catch (Exception e)
            {
                DebugTool.LogError("AsynLoadingScene::" + e.ToString());
            }
        }

        /// <summary>
        /// Starts from a 1136×640 design size (640×1136 when vertical) and widens or heightens it
        /// to the screen aspect; for example a 1024×768 screen (1.333) is narrower than 1.775, so
        /// the height becomes floor(1136 / 1.333) = 852 and the image is 1136×852.
        /// </summary>
        private void FullScreenImg(Image img, bool isVertical = false)
        {
            int r_w = Screen.width;
            int r_h = Screen.height;
            int img_w = 1136;
            int img_h = 640;
            if (isVertical)
            {
                img_w = 640;
                img_h = 1136;
            }
            float img_scale = (float)img_w / (float)img_h;
            float real_scale = (float)r_w / (float)r_h;
            if (img_scale < real_scale)
                img_w = Mathf.FloorToInt(img_h * real_scale);
            else if (img_scale > real_scale)
                img_h = Mathf.FloorToInt(img_w / real_scale);
            RectTransform rect = img.transform as RectTransform;
            // Only a RectTransform has sizeDelta, so a plain Transform is left unchanged.
            if (rect != null)
                rect.sizeDelta = new Vector2(img_w, img_h);
        }

        public override void Hide()
        {

        }

        public override IComponentBasic SetChild(IComponentBasic view)
        {
            return null;
        }

        public override void Show()
        {

        }

        public override void GameOnLevelWasLoaded()
        {
            // Logs the scene name that SceneLoadMgr reports as loading.
            DebugTool.LogYellow(" AsynLoadingScene:: GameOnLevelWasLoaded:: " + SceneLoadMgr.instance.loadingSceneName);
        }
    }
}
