/*
 * Shows a system message and runs one of two callbacks when it closes. GameAwake finds or creates
 * the Content, OkBtn and CancelBtn children and hooks the buttons to the close handlers. ShowBox
 * takes the callbacks MessageBox left in static fields and clears them there, so each pair is used
 * by one box only. Type 0 hides the buttons and sets a close time TIP_TIME seconds ahead, which
 * GameUpdate checks each frame. Close clears the state and hides the panel before invoking the
 * callback, so a callback that shows another box starts clean.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 系统消息框: Content 显示消息; 提示 (MessageBox.msgType 为 0) 没有按钮, 停留一会儿后关掉并调确定的回调;
    /// 其它带确定 (OkBtn) 和取消 (CancelBtn) 按钮, 按下后关掉并调对应的回调. 预制体缺的部件自己补上
    /// </summary>
    public class SystemMessageBoxPanel : ViewBasic
    {
        const float TIP_TIME = 2f;

        Text _content;
        GameObject _okBtn;
        GameObject _cancelBtn;
        Action _okCallback;
        Action _cancelCallback;
        /// <summary>
        /// -1 means no timed close is pending.
        /// </summary>
        float _closeTime = -1f;

        protected override void GameAwake()
        {
            _content = UGUItools.addCompTo<Text>(Part("Content"));
            _okBtn = Part("OkBtn");
            _cancelBtn = Part("CancelBtn");
            UGUItools.addCompTo<Button>(_okBtn);
            UGUItools.addCompTo<Button>(_cancelBtn);
            UGUIEventListener.Get(_okBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = OnClickOk;
            UGUIEventListener.Get(_cancelBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = OnClickCancel;
        }

        GameObject Part(string path)
        {
            Transform part = transform.Find(path);
            if (part == null)
            {
                // A missing part is created as one empty child named with the whole path, so "a/b"
                // becomes a single child called "a/b" rather than nested objects.
                part = UGUItools.createObjTo(path, gameObject, true).transform;
            }
            return part.gameObject;
        }

        /// <summary>
        /// 显示消息, 接过 MessageBox 记下的回调
        /// </summary>
        public void ShowBox(string info)
        {
            _content.text = info;
            _okCallback = MessageBox.s_OKCallback;
            _cancelCallback = MessageBox.s_CancelCallback;
            MessageBox.s_OKCallback = null;
            MessageBox.s_CancelCallback = null;
            // msgType is read here, so it has to be set before ShowBox.
            bool withButtons = MessageBox.msgType != 0;
            UIHelper.SetActive(true, _content.gameObject);
            UIHelper.SetActive(withButtons, _okBtn, _cancelBtn);
            // Shown at Time.time 10, a tip closes at 12.
            _closeTime = withButtons ? -1f : Time.time + TIP_TIME;
        }

        protected override void GameUpdate()
        {
            if (_closeTime >= 0f && Time.time >= _closeTime)
            {
                // A timed close runs the OK callback.
                Close(_okCallback);
            }
        }

        void OnClickOk(GameObject go)
        {
            Close(_okCallback);
        }

        void OnClickCancel(GameObject go)
        {
            Close(_cancelCallback);
        }

        void Close(Action callback)
        {
            _closeTime = -1f;
            _okCallback = null;
            _cancelCallback = null;
            Hide();
            if (callback != null)
            {
                callback();
            }
        }
    }
}
