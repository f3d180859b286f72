/*
 * Context-menu tool that scans every Text under this object, inactive ones included, for the
 * string in Content. It logs each match's hierarchy path with the label as the log context.
 * GetPath builds that path relative to this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelHelper : MonoBehaviour
{
    [Header("要搜索的字符串")]
    public string Content;

    [ContextMenu("Do")]
    void Do()
    {
        Text[] array = transform.GetComponentsInChildren<Text>(true);
        foreach(Text label in array)
        {
            // An empty Content matches every label.
            if(label.text.Contains(Content))
            {
                Debug.LogWarning("find:" + GetPath(label.transform), label);
            }
        }
        Debug.LogWarning("find finish");
    }

    /// <summary>
    /// Walks up from tf, prepending each parent's name, and stops before this object's own
    /// transform or at the scene root. Example: this/Panel/Title yields "Panel/Title".
    /// </summary>
    private string GetPath(Transform tf)
    {
        if (tf == null)
            return string.Empty;

        string path = tf.name;
        while (tf.parent != null)
        {
            tf = tf.parent;
            if (tf == transform)
                break;
            if (string.IsNullOrEmpty(path))
            {
                path = tf.name;
            }
            else
            {
                path = tf.name + "/" + path;
            }
        }
        return path;
    }
}
