/*
 * Command that opens the map picker. The first execution loads the UI_SelectMap prefab under the
 * canvas and creates its mediator; later executions only re-check. In both cases the SNS count
 * request is sent only while UI_SelectMapProxy._isEnter is set. The view stays hidden here until
 * its InitData activates it.
 */
using AssetBundles;
using proto;
using melbeVo;
using System.Collections;
using UnityEngine;

public class UI_SelectMapCommand : CommandBasic
{
    public static string NAME { get { return CMD_Enum.UI_SelectMap.ToString(); } }
    private GameObject _Canvas;
    private UI_SelectMap _map;

    public override void OnCreate()
    {
        proxy = new UI_SelectMapProxy(NAME);
    }

    protected override void OnDispose()
    {
    }

    protected override void OnExecute( IEvent evt )
    {
        if ( _map == null )
            AssetBundleManager.StartCoroutine( LoadUI() );
        else
            isShowMap();
    }

    private IEnumerator LoadUI()
    {
        // The UI camera must be ready before the canvas is read.
        yield return BundleKit.NeedUI_camera();
        _Canvas = GameConfig.CANVAS.gameObject;
        string ui_bundle = Enum_Bundle.ui_bundle.ToString();
        yield return AssetBundleManager.
            StartCoroutine
            (UIHelper.LoadPrefab
                 (ui_bundle,
                  "UI_SelectMap",
                  delegate(GameObject obj)
                  {
                      _map = UGUItools.createCompByPrefab<UI_SelectMap>( obj, _Canvas, true, true );
                      _map.transform.localRotation = Quaternion.Euler(Vector3.zero);
                      mediator = new UI_SelectMapMediator(_map, NAME);
                      UIHelper.SetActive(false, _map.gameObject);
                      isShowMap();
                  }));
    }

    private void isShowMap()
    {
        if (UI_SelectMapProxy._isEnter)
        {
            new C2S_SNS_SHOW_QUERY_COUNT_REQ().execute();
        }
    }
}
