/*
 * Keeps a 50-slot ring cache of loaded prefab assets, keyed by prefab name, and clones UI objects
 * from it. LoadRes is the entry point. It looks the name up with GetCacheGo and clones a cached
 * asset at once. On a miss it loads the asset from its bundle, clones it, then stores the loaded
 * asset through CacheGo. CacheGo never picks a permanent entry for replacement. m_CurType holds
 * which yard-cloth view is current and starts at Info.
 */
namespace melbeVo
{
    using System;
    using UnityEngine;

    public class UI_YardClothProxy : ProxyBasic
    {
        private const int m_CacheCnt = 50;
        /// <summary>
        /// Slot most recently written; CacheGo moves forward from here before it writes.
        /// </summary>
        private int m_CacheIdx;
        private CacheData[] m_CacheData = new CacheData[50];
        public UI_YardCloth.YardClothType m_CurType = UI_YardCloth.YardClothType.Info;

        public UI_YardClothProxy( string NAME ) : base( NAME )
        {
        }

        /// <summary>
        /// Steps m_CacheIdx forward, wrapping at 50 (49 goes to 0), until it lands on an empty or
        /// non-permanent slot. It then reuses or creates that slot's CacheData, so an existing
        /// non-permanent entry is overwritten in place. When the probe counter reaches 50, for
        /// example because every slot is permanent, it returns without storing anything.
        /// </summary>
        private void CacheGo( GameObject go, string name, bool permanent = false )
        {
            bool flag = false;
            int num = 0;
            do
            {
                flag = true;
                this.m_CacheIdx = ( this.m_CacheIdx + 1 ) % m_CacheCnt;
                if( this.m_CacheData[this.m_CacheIdx] != null )
                {
                    if( this.m_CacheData[this.m_CacheIdx].permanent )
                    {
                        flag = false;
                    }
                }
                if( ++num >= m_CacheCnt )
                {
                    return;
                }
            }
            while( !flag );
            if( this.m_CacheData[this.m_CacheIdx] == null )
            {
                this.m_CacheData[this.m_CacheIdx] = new CacheData();
            }
            this.m_CacheData[this.m_CacheIdx].name = name;
            this.m_CacheData[this.m_CacheIdx].go = go;
            this.m_CacheData[this.m_CacheIdx].permanent = permanent;
        }

        /// <summary>
        /// Linear scan that returns the first slot whose name matches, or -1 when none does.
        /// </summary>
        private int GetCacheIdx( string name )
        {
            for( int i = 0; i < m_CacheCnt; i++ )
            {
                if( ( this.m_CacheData[i] != null ) && this.m_CacheData[i].name.Equals( name ) )
                {
                    return i;
                }
            }
            return -1;
        }

        private GameObject GetCacheGo( string name )
        {
            int cacheIdx = this.GetCacheIdx( name );
            if( cacheIdx >= 0 )
            {
                this.m_CacheData[( this.m_CacheIdx + 1 ) % m_CacheCnt] = this.m_CacheData[cacheIdx];
                return this.m_CacheData[cacheIdx].go;
            }
            return null;
        }

        /// <summary>
        /// Does nothing when father is null. A cache hit clones before returning. A miss clones
        /// inside the bundle-load callback, so act may run later. The loaded asset itself, not the
        /// clone, is cached, and the key is the prefab name only.
        /// </summary>
        public void LoadRes( Transform father, string bundle, string prefab, Action<GameObject> act = null, bool permanent = false )
        {
            if( father != null )
            {
                GameObject cacheGo = this.GetCacheGo( prefab );
                if( cacheGo != null )
                {
                    if( act != null )
                    {
                        act( UIHelper.CloneGo( father, cacheGo, 1f, true, false, true ) );
                    }
                    else
                    {
                        UIHelper.CloneGo( father, cacheGo, 1f, true, false, true );
                    }
                }
                else
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>( bundle, prefab, delegate ( GameObject obj )
                    {
                        GameObject clone = UIHelper.CloneGo( father, obj, 1f, true, false, true );
                        if( act != null )
                        {
                            act( clone );
                        }
                        this.CacheGo( obj, prefab, permanent );
                    } );
                }
            }
        }

        public override void OnCreate()
        {
        }

        public override void OnDispose()
        {
        }

        public class CacheData
        {
            public string name;
            public GameObject go;
            public bool permanent;
        }
    }
}
