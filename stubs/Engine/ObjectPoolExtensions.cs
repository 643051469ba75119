// Stand-in for the ObjectPool extensions: a pool per prefab; Spawn gives a pooled or new copy, made active; Recycle
// deactivates a spawned copy and gives it back, leaving it where it is in the hierarchy.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ObjectPoolExtensions
{
    static readonly Dictionary<Component, List<GameObject>> pooled = new Dictionary<Component, List<GameObject>>();
    static readonly Dictionary<GameObject, Component> spawned = new Dictionary<GameObject, Component>();

    public static void CreatePool<T>(this T prefab) where T : Component
    {
        if (!pooled.ContainsKey(prefab)) pooled[prefab] = new List<GameObject>();
    }

    public static T Spawn<T>(this T prefab) where T : Component
    {
        List<GameObject> pool = pooled[prefab];
        T obj;
        if (pool.Count > 0)
        {
            obj = pool[0].GetComponent<T>();
            pool.RemoveAt(0);
        }
        else
        {
            obj = Object.Instantiate(prefab);
        }
        spawned[obj.gameObject] = prefab;
        obj.gameObject.SetActive(true);
        return obj;
    }

    /// <summary>
    /// A copy already back in its pool stays there; an object that no pool spawned is destroyed.
    /// </summary>
    public static void Recycle<T>(this T obj) where T : Component
    {
        Component prefab;
        if (spawned.TryGetValue(obj.gameObject, out prefab))
        {
            spawned.Remove(obj.gameObject);
            pooled[prefab].Add(obj.gameObject);
            obj.gameObject.SetActive(false);
        }
        else if (!pooled.Values.Any(pool => pool.Contains(obj.gameObject)))
        {
            Object.Destroy(obj.gameObject);
        }
    }
}
