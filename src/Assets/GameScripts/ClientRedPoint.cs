/*
 * Drives a badge node whose Red, Green and Text children are shown one at a time. The constructor
 * caches and hides the children. SetState stores new data only when it differs and marks it dirty,
 * and UpdateUI shows the child that matches the stored type. Callers can pass updateUI false,
 * check IsUIDirty and draw later.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace melbeVo
{
    public class ClientRedPoint
    {
        /// <summary>
        /// Declaration order is the priority CombineData uses: None &lt; Red &lt; Green &lt; Text.
        /// </summary>
        public enum RedPointType
        {
            None = 0,   //隐藏
            Red,        //红色
            Green,      //绿色
            Text,       //文字
        }

        public class RedPointData
        {
            public RedPointType type = RedPointType.None;
            public string       text = null;
        }

        private Transform _red      = null;
        private Transform _green    = null;
        private Transform _text     = null;
        private Text      _textTip  = null;

        private bool _normal = false;
        private bool _dirty  = false;

        private RedPointData _curData = new RedPointData();

        /// <summary>
        /// Looks up the children in the order Red, Green, Text and returns at the first one not
        /// found. That leaves _normal false, so SetState and UpdateUI do nothing. The label comes
        /// from a child named Text inside the Text child.
        /// </summary>
        public ClientRedPoint(Transform node)
        {
            this._normal    = false;
            this._dirty     = false;

            if (node == null)
                return;

            this._red = node.FindChild("Red");
            if(_red != null)
            {
                _red.gameObject.SetActive(false);
            }
            else
            {
                return;
            }

            this._green = node.FindChild("Green");
            if(_green != null)
            {
                _green.gameObject.SetActive(false);
            }
            else
            {
                return;
            }

            this._text = node.FindChild("Text");
            if(_text != null)
            {
                _text.gameObject.SetActive(false);
                _textTip = _text.FindChild("Text").GetComponent<Text>();
            }
            else
            {
                return;
            }

            _normal = true;
        }

        public bool SetState(RedPointData data, bool updateUI = true)
        {
            if (!_normal)
                return false;

            // For Text states only the string is compared, so a new count replaces the old one.
            // Other types are rejected when the type is unchanged, and a rejected call returns
            // false.
            if (data.type == RedPointType.Text)
            {
                if (data.text == null)
                    return false;

                if (_curData.text != null && _curData.text.Equals(data.text))
                    return false;
            }
            else if (_curData.type == data.type)
            {
                return false;
            }

            // The caller's object is kept by reference, so later edits to it change the stored
            // state without marking it dirty.
            this._curData = data;
            this._dirty   = true;
            if (updateUI)
                UpdateUI();
            return true;
        }

        public bool IsUIDirty()
        {
            return this._dirty;
        }

        public void UpdateUI(bool force = false)
        {
            if (_normal == false)
                return;
            // force redraws even when nothing changed. A None state leaves all three children
            // hidden.
            if (_dirty == false && !force)
                return;

            //clean
            if (_red.gameObject != null)
                _red.gameObject.SetActive(false);
            if (_green.gameObject != null)
                _green.gameObject.SetActive(false);
            if (_text.gameObject != null)
                _text.gameObject.SetActive(false);

            switch(_curData.type)
            {
            case RedPointType.Green:
                _green.gameObject.SetActive(true);
                break;
            case RedPointType.Red:
                _red.gameObject.SetActive(true);
                break;
            case RedPointType.Text:
                _text.gameObject.SetActive(true);
                _textTip.text = this._curData.text;
                break;
            }

            _dirty = false;
        }

        public RedPointData GetState()
        {
            return this._curData;
        }

        /// <summary>
        /// Keeps the first element with the highest type and copies its text. Example: Red, Text
        /// "5", Green gives Text "5"; no arguments give None.
        /// </summary>
        public static RedPointData CombineData(params RedPointData[] datas)
        {
            RedPointData result = new RedPointData();
            if(datas != null)
            {
                foreach(var d in datas)
                {
                    if (d.type.GetHashCode() > result.type.GetHashCode())
                    {
                        result.type = d.type;
                        result.text = d.text;
                    }
                }
            }
            return result;
        }
    }
}
