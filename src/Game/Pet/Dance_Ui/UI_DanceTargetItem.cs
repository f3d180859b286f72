/*
 * One row of a score-target list: a caption, a numeric score, and a Scrollbar used as a progress
 * bar whose handle switches between green, red, blue and gray variants. GameAwake caches the child
 * widgets and a shifted caption position. InitData then lays out the row from a
 * DanceTargetItemDataUI as hidden, completed or in progress. ChangeProgressHandle leaves exactly
 * one handle object active. DanceTargetItemDataUI carries those values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_DanceTargetItem : ViewBasic
    {
        #region 组件

        private Text m_targetNameTex;

        private Text m_progressTex;

        private Scrollbar m_progressBar;

        private RectTransform m_green;

        private RectTransform m_red;

        private RectTransform m_blue;

        private RectTransform m_gray;

        private DanceTargetItemDataUI m_danceItemData;

        /// <summary>
        /// Caption position 183 units to the right of its prefab position, used for completed
        /// (isRight) rows; it is computed once, in GameAwake, from the original position.
        /// </summary>
        private Vector3 afterPos;
  
        #endregion
        #region 基础方法

        protected override void GameAwake()
        {
            m_targetNameTex = transform.FindChild("targetName").GetComponent<Text>();
            m_progressTex = transform.FindChild("score").GetComponent<Text>();
            m_progressBar = transform.FindChild("progress").GetComponent<Scrollbar>();
            m_green = m_progressBar.transform.FindChild("Sliding Area/HandleGreen").GetComponent<RectTransform>();
            m_red = m_progressBar.transform.FindChild("Sliding Area/HandleRed").GetComponent<RectTransform>();
            m_blue = m_progressBar.transform.FindChild("Sliding Area/HandleBlue").GetComponent<RectTransform>();
            m_gray = m_progressBar.transform.FindChild("Sliding Area/HandleGray").GetComponent<RectTransform>();
            // Starts at "0" so the first animated update has a number for Convert.ToInt32 to parse
            // as the roll's start value.
            m_progressTex.text ="0";
            afterPos = m_targetNameTex.transform.localPosition + new Vector3(183,0,0);
        }

        public override void InitData(IData data)
        {
            m_danceItemData = data as DanceTargetItemDataUI;

            // This only ever moves the caption right; a reused row that later gets isRight false
            // keeps the shifted position.
            if (m_danceItemData.isRight)
            {
                m_targetNameTex.transform.localPosition = afterPos;
            }
            float progress = 0f;
            // A hidden row shows text 144 and "????". ChangeProgressHandle(Gray) sets size 1, but
            // progress stays 0 in this branch, so the bar size is reset to 0 and the gray handle
            // is hidden further down.
            if (!m_danceItemData.isShow)
            {
                 m_targetNameTex.text = ConvertDataMgr.GetTextByID("144");
                 m_progressTex.text = "????";
                 ChangeProgressHandle(Enum_ColorType.Gray);
             
            }
            else
            {
                m_targetNameTex.text =m_danceItemData.name;
           

                // A completed row shows the target score and a full bar, whatever its actual score
                // is.
                if (m_danceItemData.isRight)
                {
                    ChangeImageByIndex();
                    m_progressTex.text = m_danceItemData.targetScore.ToString();
                    progress = 1f;
                }
                else
                {
                    // A zero score is written directly. A nonzero score rolls linearly over 1
                    // second from the number currently shown, so repeated updates animate on from
                    // the previous value.
                    if (m_danceItemData.score == 0)
                    {
                        m_progressTex.text = m_danceItemData.score.ToString();
                        progress = 0f;
                        ChangeImageByIndex();
                    }
                    else
                    {
                        ChangeImageByIndex();
                        // Parses the displayed text as the roll's start value; the label must
                        // contain an integer string at this point.
                        int start = Convert.ToInt32(m_progressTex.text);
                        RollNumber.Get(m_progressTex.gameObject).DoRoll(start, m_danceItemData.score, 1f, iTween.EaseType.linear, false, "{0}");
                    }

                    // Fraction of the target reached: for example, 30 of 120 gives 0.25. With a
                    // targetScore of 0, the float division yields infinity or NaN rather than
                    // throwing.
                    progress = (float)m_danceItemData.score / (float)m_danceItemData.targetScore;
                }

           
            }
            m_progressBar.size = progress;

            // Whichever handle is active is hidden whenever progress is 0, so an empty bar shows
            // no handle at all.
            UIHelper.SetActive(progress>0?true:false, m_progressBar.handleRect.gameObject);
        }

        void  ChangeImageByIndex()
        {
            // Maps the data's index to a handle: 0 is green, 1 is red, and any other value is
            // blue.
            if (m_danceItemData.index == 0)
            {
                ChangeProgressHandle(Enum_ColorType.Green);
            }
            else if (m_danceItemData.index == 1)
            {
                ChangeProgressHandle(Enum_ColorType.Red);
            }
            else
            {
                ChangeProgressHandle(Enum_ColorType.Blue);
            }
        }

        /// <summary>
        /// Points the Scrollbar at the chosen handle, sets the caption to a fixed colour for that
        /// case, and activates only that handle's object while deactivating the other three.
        /// </summary>
        void ChangeProgressHandle(Enum_ColorType _type)
        {
            switch (_type)
            {
                case Enum_ColorType.Green:
                    m_progressBar.handleRect = m_green;
                    m_targetNameTex.color = new Color32(31, 195, 74, 255);
                    UIHelper.SetActive(true, m_green.gameObject);
                    UIHelper.SetActive(false, m_red.gameObject, m_blue.gameObject,m_gray.gameObject);
                    break;
                case Enum_ColorType.Red:
                    m_progressBar.handleRect = m_red;
                    m_targetNameTex.color = new Color32(60, 114, 236, 255);
                    UIHelper.SetActive(true, m_red.gameObject);
                    UIHelper.SetActive(false, m_green.gameObject, m_blue.gameObject, m_gray.gameObject);
                    break;
                case Enum_ColorType.Blue:
                    m_progressBar.handleRect = m_blue;
                    m_targetNameTex.color = new Color32(224, 57, 219, 255);
                    UIHelper.SetActive(true, m_blue.gameObject.gameObject);
                    UIHelper.SetActive(false, m_green.gameObject, m_red.gameObject, m_gray.gameObject);
                    break;

                case Enum_ColorType.Gray:
                    m_progressBar.handleRect = m_gray;
                    m_targetNameTex.color = Color.black;
                    // Gray also forces a full bar, though InitData overwrites the size after this
                    // returns.
                    m_progressBar.size = 1;
                    UIHelper.SetActive(true, m_gray.gameObject);
                    UIHelper.SetActive(false, m_red.gameObject, m_green.gameObject, m_blue.gameObject);
                    break;
            
            }
        }
        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {

        }
        #endregion
    }

    /// <summary>
    /// Values for one row. index picks the handle colour, isRight marks a completed target drawn
    /// full with its caption shifted right, and isShow false hides the content behind placeholders.
    /// </summary>
    public class DanceTargetItemDataUI:IData
    {
        public bool isShow;
        public string name;

        public int score;

        public int targetScore;

        public bool isRight = false;
        /// <summary>
        /// 0绿 1红 2紫
        /// </summary>
        public int index;

        /// <summary>
        /// Leaves isShow false, so an item built with this constructor renders as hidden unless the
        /// field is set afterwards.
        /// </summary>
        public DanceTargetItemDataUI()
        {

        }

        public DanceTargetItemDataUI(bool is_show,string _name,int _score,int _target,bool is_right,int _index)
        {
            isShow = is_show;
            name = _name;
            score = _score;
            targetScore = _target;
            isRight = is_right;
            index = _index;
        }
    }
}
