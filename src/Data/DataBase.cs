/*
 * Keeps configuration tables in memory, one per row type. Each table is read once from a JSON text
 * asset under Resources, deserialized into a list of rows and indexed by each row's id. LoadData
 * and LoadLocalData both go through Load. GetData, HasData and GetDataDictionary read the shared
 * map keyed by row type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace CoreGameLib
{
    /// <summary>
    /// 配置表的一行，id为主键
    /// </summary>
    public abstract class DbBaseData
    {
        public abstract string id { get; set; }
    }

    /// <summary>
    /// 配置表：每张表从Resources下的json文件（对象数组，键为VO的字段名）读一次，按id存放
    /// </summary>
    public static class DataBase
    {
        /// <summary>
        /// json数据目录
        /// </summary>
        public static string JsonFilaPath = "JsonDatas/";

        /// <summary>
        /// Each value is a Dictionary&lt;string, T&gt; for its key type T, which is what lets
        /// GetDataDictionary cast it back.
        /// </summary>
        private static Dictionary<Type, IDictionary> tables = new Dictionary<Type, IDictionary>();

        /// <summary>
        /// 读入一张表：JsonFilaPath + name
        /// </summary>
        public static IEnumerator LoadData<T>(string bundle, string name) where T : DbBaseData
        {
            // Loading is synchronous, so the coroutine is already done after its first step.
            Load<T>(JsonFilaPath + name);
            yield break;
        }

        /// <summary>
        /// 读入一张随包的本地表（Resources下的路径）
        /// </summary>
        public static void LoadLocalData<T>(string path) where T : DbBaseData
        {
            Load<T>(path);
        }

        public static Dictionary<string, T> GetDataDictionary<T>() where T : DbBaseData
        {
            IDictionary table;
            if (!tables.TryGetValue(typeof(T), out table))
            {
                Debug.LogError("DataBase: table " + typeof(T).Name + " is not loaded");
                // Callers get a fresh empty dictionary, so they can iterate without a null check,
                // but adding to it does not fill the table.
                return new Dictionary<string, T>();
            }
            return (Dictionary<string, T>)table;
        }

        public static T GetData<T>(string id) where T : DbBaseData
        {
            T data;
            // A null id, an unloaded table and a missing row all give null.
            return id != null && GetDataDictionary<T>().TryGetValue(id, out data) ? data : null;
        }

        public static bool HasData<T>(string id) where T : DbBaseData
        {
            IDictionary table;
            // Unlike GetDataDictionary, this logs nothing when the table is not loaded.
            return id != null && tables.TryGetValue(typeof(T), out table) && table.Contains(id);
        }

        private static void Load<T>(string path) where T : DbBaseData
        {
            // A type that is already loaded is skipped, so loading it again from a different path
            // has no effect.
            if (tables.ContainsKey(typeof(T)))
            {
                return;
            }
            TextAsset json = Resources.Load(path) as TextAsset;
            if (json == null)
            {
                Debug.LogError("DataBase: no table at Resources/" + path);
                return;
            }
            Dictionary<string, T> table = new Dictionary<string, T>();
            foreach (T row in JsonSerializer.Deserialize<List<T>>(json.text))
            {
                // Indexer assignment means a later row with a duplicate id replaces the earlier
                // one. A row whose id is null makes the Dictionary throw.
                table[row.id] = row;
            }
            tables[typeof(T)] = table;
        }
    }
}
