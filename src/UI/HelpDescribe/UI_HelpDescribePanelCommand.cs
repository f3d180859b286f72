/*
 * Opens the help panel for a requested description type. The prefab is loaded from the UI bundle
 * on first use, and the same instance is reused afterwards. CheckIsInitData rebuilds the panel's
 * cards only when the type differs from the one last shown, getting the list from the proxy
 * registered under this command's NAME.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using melbeVo;
using UnityEngine;

public class UI_HelpDescribePanelCommand : CommandBasic
{
    /// <summary>
    /// The same NAME is used to create the proxy and to look it up in describeProxy.
    /// </summary>
    public static String NAME { get { return CMD_Enum.UI_HelpDescribePanel.ToString(); } }
    private UI_HelpDescribePanel _describePanel;
    private Enum_DescribeType m_curDescribeType = Enum_DescribeType.GroupEffect;
    /// <summary>
    /// Starting at None makes the first request with a real type rebuild the list.
    /// </summary>
    private Enum_DescribeType m_lastDescribeType = Enum_DescribeType.None;
    public override void OnCreate()
    {
        proxy = new UI_HelpDescribePanelProxy(NAME);
    }

    protected override void OnDispose()
    {

    }


    protected override void OnExecute(IEvent evt)
    {
        // The event value must be an object array whose first element is a boxed
        // Enum_DescribeType.
        m_curDescribeType = (Enum_DescribeType)((object[])evt.GetValue())[0];
        if (_describePanel == null)
        {
            // _describePanel is set only in the load callback, which then runs CheckIsInitData
            // itself.
            AssetBundleManager.StartCoroutine(LoadUI());
        }
        else
        {
            UIHelper.SetActive(true, _describePanel.gameObject);
            CheckIsInitData();
        }

    }

    void CheckIsInitData()
    {
        // For the same type again, the existing card items are kept and the panel is only shown.
        if (m_curDescribeType != m_lastDescribeType)
        {
            m_lastDescribeType = m_curDescribeType;
            HelpDescribePanelDataUI _data = new HelpDescribePanelDataUI();
            _data.panelDataList = describeProxy().GetCurDescribeCardList(m_curDescribeType);
            _describePanel.InitData(_data);
        }
        else
        {
            UIHelper.SetActive(true, _describePanel.gameObject);
        }
    }

    UI_HelpDescribePanelProxy describeProxy()
    {
        return (UI_HelpDescribePanelProxy)facade.GetProxy(UI_HelpDescribePanelCommand.NAME);             
    }

    IEnumerator LoadUI()
    {                     
        string _bundle = Enum_Bundle.ui_bundle.ToString();    
       
        yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(_bundle , "UI_HelpDescribePanel" , (GameObject obj) =>
        {
            // The panel is created under the main canvas, and its rotation is reset to zero.
            UI_HelpDescribePanel _item = UGUItools.createCompByPrefab<UI_HelpDescribePanel>(obj, GameConfig.CANVAS.gameObject, true, true);
            _item.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _describePanel = _item;
            CheckIsInitData();       
        }));              
    }
}
