/*
 * Pet view component. On start it sets up an optional character controller and leaves it disabled,
 * requests a shadow, and dresses the model through a ClothMgr built from m_clothData. It also
 * drives Animator integer parameters and playback speed. The shadow arrives through a callback and
 * is deleted when the component is destroyed.
 */
using UnityEngine;
using proto;
using melbeVo;

public class ClientPet : ViewBasic {

    public string NAME;
    public object createPar;

    private Animator anim;
    protected CharacterController m_CharacterCtr;
    /// <summary>
    /// When this is true and no CharacterController exists, GameStart adds one with small fixed
    /// dimensions.
    /// </summary>
    public bool m_CheckCharacterCtr = false;

    protected Shadow       _shadow;
    public Shadow.ShadowData m_shadowData;

    public ClothMgr.ClothMgrData m_clothData;
    protected ClothMgr _clothMgr;

    protected Animator GetAnimator
    {
        get
        {
            // The Animator is fetched on first use. If the object has none, one is added.
            if (anim == null)
            {
                anim = gameObject.GetComponent<Animator>();
                if (anim == null)
                {
                    anim = gameObject.AddComponent<Animator>();
                }
            }

            return anim;
        }
    }

    protected ClothMgr GetClothMgr
    {
        get
        {
            if (_clothMgr == null)
            {
                // With no cloth data, the manager defaults to no cloth and the LikeAnimal pose, so
                // nothing is worn when it is created.
                if (m_clothData == null)
                {
                    m_clothData = new ClothMgr.ClothMgrData()
                    {
                        clothIDs = null,
                        poseType = ClothMgr.PoseType.LikeAnimal,
                    };
                }
                _clothMgr = new ClothMgr(gameObject, m_clothData);
            }
            return _clothMgr;
        }
    }

    #region ViewBasic
    protected override void GameAwake()
    {

    }

    protected override void GameStart()
    {
        GameObject go = gameObject;
        if (go != null)
        {
            m_CharacterCtr = go.GetComponent<CharacterController>();
            if (m_CharacterCtr == null && m_CheckCharacterCtr)
            {
                m_CharacterCtr = go.AddComponent<CharacterController>();
                m_CharacterCtr.slopeLimit = 35;
                m_CharacterCtr.stepOffset = 0.3f;
                m_CharacterCtr.skinWidth = 0.0001f;
                m_CharacterCtr.center = Vector3.up * 0.15f;
                m_CharacterCtr.radius = 0.1f;
                m_CharacterCtr.height = 0.3f;
            }

            if (m_CharacterCtr != null)
            {
                // The controller is disabled right after setup, whether it was found or added.
                m_CharacterCtr.enabled = false;
            }

            Shadow.AddShadow(m_shadowData, (x) =>
            {
                if (x != null)
                {
                    _shadow        = x;
                }
            });    

            

            // If m_clothData is null here, the ClothMgr returns early in its constructor and later
            // requests do nothing.
            _clothMgr = new ClothMgr(go, m_clothData);
        }
    }

    protected override void GameUpdate()
    {

    }

    protected override void GameOnDestroy()
    {
        if (_shadow != null)
        {
            _shadow.DeleteShadow();
        }
    }
    #endregion

    //设动作
    public void SetAnim(int actID)
    {
        if (GetAnimator != null)
        {
            // Setting the speed to 1 first resumes playback in case StopAnim froze it.
            GetAnimator.speed = 1;
            GetAnimator.SetInteger("ActID", actID);
        }
    }

    //设置表情动作
    public void SetEmotionAnim(int emotion_id)
    {
        if (GetAnimator != null)
        {
            GetAnimator.speed = 1;
            GetAnimator.SetInteger("EmotionID", emotion_id);
        }
    }

    public void StopAnim()
    {
        if (GetAnimator != null)
        {
            // Speed 0 freezes the Animator on its current frame. StartAnim, SetAnim and
            // SetEmotionAnim each set the speed back to 1.
            GetAnimator.speed = 0;
        }
    }

    public void StartAnim()
    {
        if (GetAnimator != null)
        {
            GetAnimator.speed = 1;
        }
    }
}
