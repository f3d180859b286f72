/*
 * Shows a floating "+N" number near the player each time the pet-add-exp event arrives with an
 * amount. UI_PetAddExp clones a hidden template child and attaches a UI_PetExp component. It
 * passes that component the amount, a world point in front of and above the object tagged
 * "Player", and the canvas. On start, UI_PetExp converts that point to canvas-local space and
 * picks a random x. After one end-of-frame it moves up a random distance over one second with
 * iTween, then destroys itself. UI_PetAddExpCommand loads the panel prefab from the ui bundle,
 * parents it under GameConfig.CANVAS and wraps it in a mediator.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

using melbeVo;







namespace melbeVo
{
    public class UI_PetAddExp : ViewBasic
    {
        /// <summary>
        /// Hidden template whose parent receives every clone; GameAwake deactivates it so only the
        /// clones are visible.
        /// </summary>
        private Transform m_Prefab;

        private Canvas m_Canvas;

        private GameObject m_Pet;

        /// <summary>
        /// 玩家
        /// </summary>
        public GameObject Pet
        {
            get
            {
                // The lookup by tag repeats on each access while nothing is found, so Pet stays
                // null until an object tagged "Player" exists.
                if (m_Pet == null)
                {
                    m_Pet = GameObject.FindGameObjectWithTag("Player");
                }
                return m_Pet;
            }
        }

        protected override void GameAwake()
        {
            m_Prefab = transform.FindChild("Prefab");
            m_Prefab.gameObject.SetActive(false);
            m_Canvas = GameConfig.CANVAS;
            TranslateStaticLabel();
            // GameOnDestroy removes this handler with the same key and delegate, so both lines
            // must change together.
            facade.AddEvent(Event_Enum.PetAddExp_AddExp.ToString(), EventAddPetExp);
        }

        GameProxy m_GameProxy;
        GameProxy GameProxy
        {
            get
            {
                if (m_GameProxy == null) m_GameProxy = (GameProxy)facade.GetProxy(GameCommand.NAME);
                return m_GameProxy;
            }
        }
        /// <summary>
        /// 宠物增加经验
        /// </summary>
        private bool EventAddPetExp(params object[] args)
        {

            // Without an argument nothing is spawned; true is returned either way, and args[0]
            // must be a boxed int or the cast below throws.
            if (args == null || args.Length < 1)
            {
                return true;
            }
            // Moving the panel to the last sibling makes it draw above its siblings in the canvas.
            transform.SetAsLastSibling();
            var addExp = (int)args[0];

            {
                // The clone is inactive like the template, so the added UI_PetExp only wakes and
                // starts after SetActive below, which lets Init store its values before Start
                // reads them.
                var obj = Instantiate(m_Prefab.gameObject);
                obj.name = "exp";
                // SetParent keeps world position by default, so the local position, rotation and
                // scale are copied from the template afterwards.
                obj.transform.SetParent(m_Prefab.parent);
                obj.transform.localPosition = m_Prefab.localPosition;
                obj.transform.localRotation = m_Prefab.localRotation;
                obj.transform.localScale = m_Prefab.localScale;
                UI_PetExp comp = obj.AddComponent<UI_PetExp>();
                comp.Init(addExp, GetPosOnPetHead(), m_Canvas);
                obj.gameObject.SetActive(true);
            }


            return true;
        }

        private Vector3 GetPosOnPetHead()
        {
            // Returns Vector3.zero when no pet exists; for a pet at the origin facing +z the
            // result is (0, 0.4308, 0.19).
            Vector3 pos = Vector3.zero;
            if (Pet != null)
            {
                pos = Pet.transform.position;
                pos += Pet.transform.forward * (0.095f * 2f);
                pos.y += 0.21540f * 2.0f;
            }
            return pos;
        }

        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {

        }
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.PetAddExp_AddExp.ToString(), EventAddPetExp);
        }

        private void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(transform, "243", string.Empty, "Prefab/Text");
        }
    }
    public class UI_PetAddExpCommand : CommandBasic
    {
        public static string NAME { get { return CMD_Enum.UI_PetAddExp.ToString(); } }
        public override void OnCreate()
        {
            proxy = new UI_PetAddExpProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // Without a canvas the command only logs an error and creates no panel.
            var parentGo = GameConfig.CANVAS;
            if (parentGo != null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_PetAddExp", (obj) =>
                {
                    GameObject loadingGo = UGUItools.CreateCompByPrefab(obj, parentGo.gameObject);
                    var loadingPanel = UGUItools.addCompTo<UI_PetAddExp>(loadingGo);
                    loadingGo.gameObject.SetActive(true);
                    // The mediator is assigned inside the load callback, so it exists only after
                    // the bundle asset has loaded.
                    mediator = new UI_PetAddExpMediator(loadingPanel, NAME);
                });
            }
            else
            {
                DebugTool.LogError("Canvas 未找到　");
            }
        }

        protected override void OnDispose()
        {
        }
    }
    public class UI_PetAddExpProxy : ProxyBasic
    {



        public UI_PetAddExpProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {

        }

        public override void OnDispose()
        {
        }
    }
    public class UI_PetExp : ViewBasic
    {
        private Transform m_Num;
        private NumImageCtr _numImageCtr;
        private int m_Val;
        private Vector3 m_PetPos;
        private Vector3 m_Scale;
        private Canvas m_Canvas;

        /// <summary>
        /// Range of the random canvas-local x that replaces the converted x, so only y and z follow
        /// the pet's head.
        /// </summary>
        private float m_BornXMin = -90;
        private float m_BornXMax = 90;
        /// <summary>
        /// Range of the upward distance; a number spawned at y 100 ends between 180 and 190.
        /// </summary>
        private float m_DeadYMin = 80;
        private float m_DeadYMax = 90;

        protected override void GameAwake()
        {

            m_Num = transform.FindChild("num");

            _numImageCtr = m_Num.gameObject.AddComponent<NumImageCtr>();
            _numImageCtr.InitImageList(5, 1f);

        }

        public void Init(int val, Vector3 pos, Canvas canvas)
        {
            m_Val = val;
            m_PetPos = pos;
            m_Canvas = canvas;
        }



        protected override void GameStart()
        {
         
            _numImageCtr.ShowNum(string.Format("+{0}", m_Val));
         

            // Needs Camera.main; m_PetPos is overwritten with the screen-space point.
            m_PetPos = Camera.main.WorldToScreenPoint(m_PetPos);
            Vector3 localPos = UIHelper.PosScreen2Canvas(m_Canvas, m_PetPos, transform);
            localPos.x = UnityEngine.Random.Range(m_BornXMin, m_BornXMax);
            transform.localPosition = localPos;
            m_Scale = transform.localScale;
            // Zero scale hides the number until StartFly restores the saved scale after the end of
            // the frame.
            transform.localScale = Vector3.zero;
            // The coroutine is started by name, so this string must match the method name.
            this.StartCoroutine("StartFly");
        }

        IEnumerator StartFly()
        {
            yield return new WaitForEndOfFrame();
            transform.localScale = m_Scale;
            Vector3 pos = transform.localPosition;
            Vector3 toPos = pos;
            toPos.y += UnityEngine.Random.Range(m_DeadYMin, m_DeadYMax);
            // iTween calls "AnimationEnd" by name when the one-second linear move finishes, so
            // renaming that method stops the cleanup.
            iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "position", toPos, "time", 1f, "easeType", iTween.EaseType.linear, "oncomplete", "AnimationEnd"));
        }

        void AnimationEnd()
        {
            iTween.Stop(gameObject);
            Destroy(gameObject);
        }

        protected override void GameUpdate()
        {

        }
        protected override void GameOnDestroy()
        {

        }
    }


}
