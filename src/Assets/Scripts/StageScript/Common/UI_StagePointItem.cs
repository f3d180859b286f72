/*
 * Draws one stage node on the stage map and reports clicks on it. InitData stores the
 * StageItemData, finds the child objects on the first call, shows the level number, and then
 * InitState turns on one sprite (gray, yellow or red) under either the boss or the normal root,
 * using isBoss, isOped and isPlayed. Hovering and pressing scale the node relative to the scale
 * saved at first init. The mouse handlers do nothing when the data marks a normal node as played
 * or any node as not opened, or when a pointer ray is over certain UI canvases. A click resets the
 * scale, calls the guider check and dispatches ClickOneStagePoint with the item data through the
 * facade.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_StagePointItem : ViewBasic
    {
        int stageID;
        public StageItemData stageItemData;
        public Enum_StageDiffcult diffType;

        Canvas numberCanvas;
        Text levelNumTex;
        GameObject playerIcon;
        Transform normalTrans;
        Transform bossTrans;

        GameObject bossNotOpenGO;
        GameObject bossOpenGO;
        GameObject bossPlayedGO;
        GameObject notbossNotOpenGO;
        GameObject notbossOpenGO;
        GameObject notBossPlayedGO;
        /// <summary>
        /// Saved the first time initUI runs, and every hover or click scale is a multiple of it, so
        /// InitData has to run before any mouse event.
        /// </summary>
        Vector3 _originalScale;
        bool _isScaled;
        /// <summary>
        /// These multiply _originalScale, not the current scale: with an original of (1,1,1), hover
        /// gives 1.05 and press gives 0.95, not 1.05 × 0.95.
        /// </summary>
        public float OverScale = 1.05f;
        public float ClickScale = 0.95f;
        protected override void GameAwake()
        {
         
        }

        void handleDown(GameObject go)
        {
        }

    protected override void GameStart()
        {           
        }
        StageProxy stageProxy()
        {
            // Fetched from the facade on each call; a click can call this up to three times.
            return (StageProxy)facade.GetProxy(StageCommand.NAME);
        }
        public void OnMouseEnter()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            // When no data has been assigned, this check is skipped and only the ray test below
            // can stop the effect.
            if (stageItemData != null )
            {
                // Normal nodes that are already played, and nodes not yet opened, get no hover
                // effect; played boss nodes still do.
                if ((!stageItemData.isBoss && stageItemData.isPlayed) || (!stageItemData.isOped))
                {
                    return;
                }
            }
            
          
            if(UIHelper.RayOverUI(Enum_Canvas.RootCanvas.ToString(),Enum_Canvas.Canvas.ToString(),Enum_Canvas.MessageBoxCanvas_2d.ToString(),
                Enum_Canvas.UI_GameGuiderCanvas.ToString(),Enum_Canvas.CanvasFront.ToString()))
            {
                return;
            }

            Scale(OverScale);

        }
        public void OnMouseDown()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            if (stageItemData != null)
            {
                if ((!stageItemData.isBoss && stageItemData.isPlayed) || (!stageItemData.isOped))
                {
                    return;
                }
            }
            // Unlike OnMouseEnter, CanvasFront is not in this list, so a ray over that canvas does
            // not stop the press scale.
            if (UIHelper.RayOverUI(Enum_Canvas.RootCanvas.ToString(), Enum_Canvas.Canvas.ToString(), Enum_Canvas.MessageBoxCanvas_2d.ToString(),
               Enum_Canvas.UI_GameGuiderCanvas.ToString()))
            {
                return;
            }

            Scale(ClickScale);
        }

        public void OnMouseExit()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            if (stageItemData != null)
            {
                if ((!stageItemData.isBoss && stageItemData.isPlayed) || (!stageItemData.isOped))
                {
                    return;
                }
            }
            // CanvasFront is also left out here, so a ray over it does not stop the reset on exit.
            if (UIHelper.RayOverUI(Enum_Canvas.RootCanvas.ToString(), Enum_Canvas.Canvas.ToString(), Enum_Canvas.MessageBoxCanvas_2d.ToString(),
                Enum_Canvas.UI_GameGuiderCanvas.ToString()))
            {
                return;
            }

            ResetScale();           
        }



        void Scale(float scaleValue)
        {
            // Always computed from _originalScale, so repeated calls replace the scale rather than
            // compound it.
            transform.localScale = _originalScale * scaleValue;
            _isScaled = true;
        }
        public void OnDisable()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
        }

        public void OnMouseUpAsButton()
        {
            // In guide mode only the node whose stage id equals m_guidePointID reacts.
            // UI_GameGuiderCanvas is not in this ray list, so the guider overlay does not block
            // that node. stageItemData must be set for the id lookup.
            if (stageProxy().m_isGuide && stageProxy().m_guidePointID.Equals(stageItemData.stageVoData.id) && !UIHelper.RayOverUI(
                Enum_Canvas.Canvas.ToString(), Enum_Canvas.RootCanvas.ToString(), Enum_Canvas.MessageBoxCanvas_2d.ToString(),
                Enum_Canvas.CanvasFront.ToString())) {

                ResetScale();
                UI_GameGuider.CheckUIGameGuider("10003");
                ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.ClickOneStagePoint.ToString(), new object[] { stageItemData }));
            }
            else if (!stageProxy().m_isGuide && !UIHelper.RayOverUI(Enum_Canvas.RootCanvas.ToString(), Enum_Canvas.Canvas.ToString(), Enum_Canvas.MessageBoxCanvas_2d.ToString(),
                Enum_Canvas.UI_GameGuiderCanvas.ToString(),Enum_Canvas.CanvasFront.ToString()))
            {
                // Outside guide mode any node reacts, unless the ray hits one of the five listed
                // canvases, including the guider canvas.
                ResetScale();
                UI_GameGuider.CheckUIGameGuider("10003");
                ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.ClickOneStagePoint.ToString(), new object[] { stageItemData }));

            }



        }
        void ResetScale()
        {if (_isScaled)
            {
                // Restores the saved scale, but only after Scale has run at least once.
                transform.localScale = _originalScale;
            }
            
        }

        void initUI()
        {
            // numberCanvas serves as the cache flag: children are found and the scale is saved
            // only on the first InitData, so a later call made while the node is hovered does not
            // save the enlarged scale as the original.
            if (null == numberCanvas)
            {
                _originalScale = transform.localScale;
                numberCanvas = transform.FindChild("Number").GetComponent<Canvas>();
                levelNumTex = transform.FindChild("Number/Text").GetComponent<Text>();
                normalTrans = transform.FindChild("StageMap_level_normal");
                bossTrans = transform.FindChild("StageMap_level_boss");
                // The boss root and the normal root must each have gray, yellow and red children.
                bossNotOpenGO = bossTrans.transform.FindChild("StageMap_level_gray").gameObject;
                bossOpenGO = bossTrans.transform.FindChild("StageMap_level_yellow").gameObject;
                bossPlayedGO = bossTrans.transform.FindChild("StageMap_level_red").gameObject;
                notbossNotOpenGO = normalTrans.transform.FindChild("StageMap_level_gray").gameObject;
                notbossOpenGO = normalTrans.transform.FindChild("StageMap_level_yellow").gameObject;
                notBossPlayedGO = normalTrans.transform.FindChild("StageMap_level_red").gameObject;
            }
        }
        public void InitData(StageItemData data)
        {
            stageItemData = data;
            initUI();
            // The label shows lvlId, not the stage id used for guide matching.
            levelNumTex.text = data.stageVoData.lvlId.ToString();
            InitState();
        }
        void InitState()
        {
            // Sets the label to white first; the branches below may then turn it grey
            // (145,145,145).
            levelNumTex.color = new Color32(255, 255, 255, 255);
            if (stageItemData.isPlayed)
            {
                // Played nodes lift the label to y 6.8 within its parent.
                levelNumTex.transform.localPosition = new Vector3(0, 6.8f, 0);
            }
            // Only one root is active, and the branches below also turn off the other root's three
            // state sprites.
            UIHelper.SetActive(!stageItemData.isBoss, normalTrans.gameObject);
            UIHelper.SetActive(stageItemData.isBoss, bossTrans.gameObject);

            if (stageItemData.isBoss)
            {
                UIHelper.SetActive(false, notbossNotOpenGO, notbossOpenGO, notBossPlayedGO);
                if (!stageItemData.isOped)
                {
                    UIHelper.SetActive(true, bossNotOpenGO);
                    UIHelper.SetActive(false, bossOpenGO, bossPlayedGO);
                }
                else
                {
                    // Boss states: not opened shows gray with white text, played shows red with
                    // white text, and open but unplayed shows yellow with grey text.
                    if (stageItemData.isPlayed)
                    {
                        UIHelper.SetActive(true, bossPlayedGO);
                        UIHelper.SetActive(false, bossNotOpenGO, bossOpenGO);
                        levelNumTex.color = new Color32(255, 255, 255, 255);
                    }
                    else
                    {
                        UIHelper.SetActive(true, bossOpenGO);
                        UIHelper.SetActive(false, bossNotOpenGO, bossPlayedGO);
                        levelNumTex.color = new Color32(145, 145, 145, 255);
                    }
                }
            }
            else
            {
                UIHelper.SetActive(false, bossNotOpenGO, bossOpenGO, bossPlayedGO);
                if (!stageItemData.isOped)
                {
                    UIHelper.SetActive(true, notbossNotOpenGO);
                    UIHelper.SetActive(false, notbossOpenGO, notBossPlayedGO);
                }
                else
                {
                    if (stageItemData.isPlayed)
                    {
                        // A played normal node hides all three sprites, so only its grey number
                        // shows; the mouse handlers also ignore this state.
                        UIHelper.SetActive(false, notbossNotOpenGO, notbossOpenGO, notBossPlayedGO);
                        levelNumTex.color = new Color32(145, 145, 145, 255);
                    }
                    else
                    {
                        UIHelper.SetActive(true, notbossOpenGO);
                        UIHelper.SetActive(false, notbossNotOpenGO, notBossPlayedGO);
                        levelNumTex.color = new Color32(145, 145, 145, 255);
                    }
                }
            }
        }
        public StageItemData GetStageData()
        {
            return stageItemData;
        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        { 
        }
    }
}
