/*
 * Pools instances of a single prefab. CRenderStillPool tracks handed-out items in a list and free
 * items in a queue. NewStillTip creates an instance only when the queue is empty, then dequeues
 * one, reparents it, resets its transform, activates it and records it as handed out. FreeStillTip
 * removes an item from the handed-out list, calls Free (which deactivates it by default) and
 * queues it again. Destroy destroys every tracked object. The prefab must be set through Create
 * before the first NewStillTip. StillPool is a thin wrapper around CRenderStillPool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using melbeVo;


/// <summary>
/// 静态物体的引用池，
/// 以静态物体为索引，插入，拔出
/// </summary>
public class CRenderStillPool<T>  where T:PoolItem
{
	private GameObject itemGO;

	// 已分配出去的引用SpriteBase物体
	private List<T> mAssignedOutSprite = new List<T>();
	// 已被放回没有分配的SpriteBase队列
	private Queue<T> mReturnedPoolSprite = new Queue<T>();

    int createIndex = 0;
    

	/// <summary>
	/// The prefab loads in a coroutine, so itemGO is only set once _back has fired.
	/// </summary>
	public void Create(string _bundle, string _name,Action _back = null)
	{
        AssetBundles.AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(_bundle, _name, (obj) => {
            itemGO = obj;
            if (_back != null)
                _back();
        }));		
	}
    
    public void Create(GameObject _go)
	{
		itemGO = _go;
	}

    public void FreeStillTip(T still_tip)
    {
        // A null reference, or an item whose object has already been destroyed, is ignored rather
        // than queued.
        if (still_tip == null || still_tip.gameObject == null)
            return;
      
        mAssignedOutSprite.Remove(still_tip);

        still_tip.Free();

        // The position is reset here and again when the item is handed out, with rotation and
        // scale also reset at that point.
        still_tip.transform.localPosition = Vector3.zero;

        // Items carrying UI_BattleScoreTips are returned without logging; every other item logs
        // its name.
        if(still_tip.GetComponent<UI_BattleScoreTips>()!=null)
        {
         }
        else
            DebugTool.LogGreen("FreeStillTip ---> itemGO.name : " + itemGO.name + " still_tip.name : " + still_tip.name);

        mReturnedPoolSprite.Enqueue(still_tip);
    }


	/// <summary>
	/// Destroys the objects still handed out as well as the idle ones, so callers must not use
	/// pooled items afterwards.
	/// </summary>
	public void Destroy()
	{
        foreach(T item in mAssignedOutSprite)
        {
            if (item != null && item.gameObject != null)
            {
                UnityEngine.Object.Destroy(item.gameObject);
            }
        }

		mAssignedOutSprite.Clear();

        foreach (T item in mReturnedPoolSprite)
        {
            if (item != null && item.gameObject != null)
            {
                UnityEngine.Object.Destroy(item.gameObject);
            }
        }

		mReturnedPoolSprite.Clear();    
    }

    public T NewStillTip(GameObject _parent = null)
    {
        loadIfPoolIsEmpty(_parent);
        return getOutFromPool(_parent);
    }

	/// <summary>
	///如果池子内没有，就创建新的
	/// </summary>
	private void loadIfPoolIsEmpty(GameObject _parent = null) {

        // A new instance is made only when no freed item is waiting, so the pool grows to the
        // largest number in use at one time.
        if (mReturnedPoolSprite.Count > 0)
			return;

        T sprite = UGUItools.createCompByPrefab<T>(itemGO,_parent,true,false);

		UIHelper.SetActive(true, sprite.gameObject);        
        createIndex++;

        DebugTool.LogGreen("   createIndex :  " + createIndex + "      itemGO :" + itemGO.name);

        mReturnedPoolSprite.Enqueue(sprite);
	}
	
	//从池子中拿出 SpriteSet 
	private T getOutFromPool(GameObject _parent = null) {
		// The item is recorded as handed out before its transform is reset and it is activated.
		T sprite = mReturnedPoolSprite.Dequeue ();
		mAssignedOutSprite.Add (sprite);

        if (sprite != null)
        {
            if(_parent!= null)
                 sprite.transform.SetParent(_parent.transform);
             sprite.transform.localPosition = Vector3.zero;
            sprite.transform.rotation = Quaternion.Euler(Vector3.zero);
            sprite.transform.localScale = Vector3.one;
            UIHelper.SetActive(true, sprite.gameObject);
        }
		
		return sprite;
	}

}

public class PoolItem : ViewBasic
{
    protected override void GameAwake()
    {
    }

    protected override void GameOnDestroy()
    {
    }

    protected override void GameStart()
    {
    }

    protected override void GameUpdate()
    {
    }

    /// <summary>
    /// By default, freeing an item just deactivates its object. Subclasses can override this to
    /// clear extra state before the item is reused.
    /// </summary>
    public virtual void Free()
    {
        UIHelper.SetActive(false, gameObject);
    }
}

/// <summary>
/// 静态物体的引用池，以静态物体为索引
/// </summary>
public class StillPool<T>  where T : PoolItem
{
	CRenderStillPool<T> _tipPool = new CRenderStillPool<T>();

    /// <summary>
    /// Loads the prefab by bundle and name. UseTip must wait until _back has been called.
    /// </summary>
    public StillPool(string _bundle, string _name,Action _back = null)
    {
        _tipPool.Create(_bundle, _name, _back);
    }

    /// <summary>
    /// Uses an already loaded prefab, so the pool can be used at once.
    /// </summary>
    public StillPool(GameObject _go)
	{
		_tipPool.Create(_go);
	}

    public T UseTip(GameObject _parent = null)
    {
        return _tipPool.NewStillTip(_parent);
    }

    public void FreeTip(T render_sprite)
	{
		_tipPool.FreeStillTip (render_sprite);
	}

    public void Dispose()
	{
		_tipPool.Destroy ();
	}


}
