/*
 * Drives the weekly-card auto-feed settings screen, where the player picks which pets are fed
 * automatically. The command loads the prefab once, creates the view under the canvas and attaches
 * the mediator. The mediator's Show sends the query request, and the QueryOK response fills the
 * view from the proxy's pet list, options and feed items. The OK button sends the options held by
 * the view back to the server and hides the screen. Hiding removes the command.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    /// <summary>
    /// 自动喂养设置 (周卡特权): 选择离开时自动喂养的宠物
    /// </summary>
    public class UI_AutoFeedCommand : CommandBasic
    {
        /// <summary>
        /// Cached after the first load. While it is null, each execute starts a new asset load;
        /// once it is set, later executes only re-initialise the existing view.
        /// </summary>
        private UI_AutoFeed _view;

        public static string NAME { get { return CMD_Enum.UI_AutoFeed.ToString(); } }

        public override void OnCreate()
        {
            proxy = new UI_AutoFeedProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                // On the first execute the prefab is loaded asynchronously from the UI bundle, so
                // the view, the mediator and InitData are all set up inside the callback.
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_AutoFeed", (obj) =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject, false, false);
                    _view = UGUItools.addCompTo<UI_AutoFeed>(go, null, true, false);
                    // The clone starts inactive. It is shown later through InitData's TryShow
                    // rather than on creation.
                    go.gameObject.SetActive(false);
                    mediator = new UI_AutoFeedMediator(_view, NAME);
                    _view.InitData(null);
                });
            }
            else
            {
                _view.InitData(null);
            }
        }

        protected override void OnDispose()
        {
        }
    }

    public class UI_AutoFeedMediator : MediatorBasic
    {
        private UI_AutoFeed _view;

        public UI_AutoFeedMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
            _view = view as UI_AutoFeed;
        }

        protected override void OnCreate()
        {
            facade.AddEvent(Event_Enum.AutoFeed_QueryOK.ToString(), EventQueryOK);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.AutoFeed_QueryOK.ToString(), EventQueryOK);
            if (view != null)
            {
                GameObject.Destroy(view.gameObject);
            }
        }

        /// <summary>
        /// Showing does not fill the view directly. It sends the query request, and the data arrive
        /// later through the AutoFeed_QueryOK event.
        /// </summary>
        public override void Show()
        {
            new C2S_QUERY_AUTO_FEED_OPTS_REQ().execute();
        }

        private bool EventQueryOK(object[] args)
        {
            // The proxy is looked up by the command's name because the command created it under
            // that name.
            UI_AutoFeedProxy autoFeedProxy = (UI_AutoFeedProxy)facade.GetProxy(UI_AutoFeedCommand.NAME);
            _view.FillData(autoFeedProxy._petList, autoFeedProxy._opts, autoFeedProxy._feedItemList);
            return true;
        }
    }

    /// <summary>
    /// 自动喂养界面: 可选宠物 (点选开关), 现有的喂养道具, 确定保存
    /// </summary>
    public class UI_AutoFeed : UI_AniView
    {
        private Transform _petGrid;
        private GameObject _petPrefab;
        private Transform _itemGrid;
        private GameObject _itemPrefab;

        private AutoFeedOpts _opts;

        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            _petGrid = _ui.FindChild("PetScroll/Viewport/Grid");
            _petPrefab = _ui.FindChild("PetItem").gameObject;
            // The pet and feed templates are kept hidden; FillData clones them into the grids.
            _petPrefab.SetActive(false);
            _itemGrid = _ui.FindChild("ItemGrid");
            _itemPrefab = _ui.FindChild("FeedItem").gameObject;
            _itemPrefab.SetActive(false);

            PrefabInPrefab.GetChild(_ui.FindChild("CloseBtn"), x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() { clickEvent = go => TryHide() });
            });
            PrefabInPrefab.GetChild(_ui.FindChild("OkBtn"), x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() { text = ConvertDataMgr.GetTextByID("178"), clickEvent = OnClickOk });
            });
            TryShow();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            TryShow();
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            // Each hide unregisters the command by name, so reopening the screen needs the command
            // registered and executed again.
            facade.RemoveCmd(UI_AutoFeedCommand.NAME);
        }

        public void FillData(List<uint> pets, AutoFeedOpts opts, List<Item> items)
        {
            // A null options object is replaced by an empty one, so the Contains check below and
            // the save in OnClickOk always have options to use. For example, a pet whose ID is in
            // opts.pet_list starts switched on, and the other pets start off.
            _opts = opts ?? new AutoFeedOpts();
            // Old rows are cleared first so that a second FillData does not double the lists.
            UIHelper.DestroyAllChildren(_petGrid);
            foreach (uint petID in pets)
            {
                UI_AutoFeedPetItem item = _petPrefab.createCompByPrefab<UI_AutoFeedPetItem>(_petGrid.gameObject, true, true);
                item.InitData(new UI_AutoFeedPetItem.AutoFeedPetItemInitData() { pet_id = petID, isOn = _opts.pet_list.Contains(petID) });
            }
            UIHelper.DestroyAllChildren(_itemGrid);
            foreach (Item feed in items)
            {
                // Items with no feed data are skipped, so the item grid can show fewer rows than
                // the list holds.
                ResVO vo = DataBase.HasData<FeedVO>(feed.id.ToString()) ? DataBase.GetData<ResVO>(feed.id.ToString()) : null;
                if (vo == null)
                {
                    continue;
                }
                GameObject go = _itemPrefab.CreateCompByPrefab(_itemGrid.gameObject, true, true);
                CommonDataMgr.createPrefab(go.transform.FindChild("Icon").gameObject, vo.bundle, vo.prefab1);
                go.transform.FindChild("Num").GetComponent<Text>().text = feed.amount.ToString();
            }
        }

        private void OnClickOk(GameObject go)
        {
            // _opts is null until FillData has run, so pressing OK before the data arrive only
            // hides the screen without saving.
            if (_opts != null)
            {
                new C2S_SET_AUTO_FEED_OPTS_REQ().execute(new C2S_SET_AUTO_FEED_OPTS_REQ.SetAutoFeedOptsReqData() { opts = _opts });
            }
            TryHide();
        }
    }
}
