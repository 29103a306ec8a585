/*
 * Copies JSON objects whose property names are numbers into int-keyed dictionaries, and builds
 * patch objects from the differences between two such dictionaries. UDic only updates entries that
 * already exist. SCDic builds a new item for every key it reads. ToPatch asks each matching item
 * for its own diff and keeps only the non-null results. Both readers skip properties whose names
 * do not parse as int.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Newtonsoft.Json;

public class ConvertHelper
{
    //Update Local User Data
    public static void UDic<T>(JToken json, ref Dictionary<int, T> targetDic) where T : IUDic
    {
        if (json != null)
        {
            // json must be a JObject: the as-cast yields null for arrays or plain values, and
            // Properties() is then called on null.
            List<JProperty> propertys = (json as JObject).Properties().ToList();
            foreach (var property in propertys)
            {
                int index;
                if (int.TryParse(property.Name, out index))
                {
                    T item = default(T);
                    // Keys missing from targetDic are logged and skipped, so this method never
                    // adds entries and only updates existing ones.
                    if (targetDic.ContainsKey(index))
                        item = targetDic[index];
                    else
                    {
                        Debug.Log("Local data has not inits");
                        continue;
                    }
                    item.UDic(property.Value as JObject);
                    // Writing item back stores the result even when T is a struct, because then
                    // item is only a copy.
                    targetDic[index] = item;
                }
            }
        }
    }
    //Init Serverconfig Data
    public static void SCDic<T>(JToken json, ref Dictionary<int, T> targetDic) where T : ISCDic, new()
    {
        if (json != null)
        {
            List<JProperty> propertys = (json as JObject).Properties().ToList();
            foreach (var property in propertys)
            {
                int index;
                if (int.TryParse(property.Name, out index))
                {
                    // Every key gets a brand-new item that replaces any existing entry, while
                    // entries whose keys are absent from json stay as they were.
                    T item = new T();
                    item.SCDic(property.Value as JObject);
                    targetDic[index] = item;
                }
            }
        }
    }
    //For Serverconfig to PatchData
    public static JObject ToPatch<T, K>(Dictionary<int, T> sc, Dictionary<int, K> user) where T : IToPatch<K>
    {
        JObject pj = new JObject();
        // Only keys present in both dictionaries are compared. For example, sc with keys {1,2} and
        // user with keys {2,3} compares only key 2.
        foreach (KeyValuePair<int, K> item in user)
        {
            if (sc.ContainsKey(item.Key))
            {
                JObject jtoken = sc[item.Key].ToPatch(item.Value);
                if (jtoken != null)
                    pj[item.Key.ToString()] = jtoken;
            }
        }
        // Returning null when nothing differs lets callers skip adding an empty nested object.
        if (!pj.HasValues)
            return null;
        return pj;
    }
}
