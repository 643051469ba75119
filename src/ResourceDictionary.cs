/*
 * Caches Resources.Load results by path, so each path loads once. A missing asset's null is cached
 * as well, and later calls cast the entry to T.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class ResourceDictionary
{
    static Dictionary<string, Object> resourceCache = new Dictionary<string, Object>();

    public static T Load<T>(String path) where T : Object
    {
        if (!resourceCache.ContainsKey(path))
        {
            resourceCache[path] = Resources.Load<T>(path);
        }
        return (T)resourceCache[path];

    }
}
