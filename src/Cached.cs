/*
 * Global registry from name to GameObject. Each enabled object with this component registers under
 * its name, replacing any earlier holder of that name. On disable it removes the entry only if it
 * is still the holder, so a newer duplicate is kept. Find and FindTransform return null for
 * unknown names.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cached : MonoBehaviour
{

    public static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

    public void OnEnable()
    {
        if(cache.ContainsKey( this.gameObject.name ))
            cache[this.gameObject.name] = this.gameObject;
        else
            cache.Add(this.gameObject.name, this.gameObject);

    }

    public void OnDisable()
    {
        if (cache.ContainsKey(this.gameObject.name) && cache[this.gameObject.name] == this.gameObject)
            cache.Remove(this.gameObject.name);
    }

    public static GameObject Find( string key )
    {
        if( cache.ContainsKey(key) )
        {
            return cache[key];
        }

        return null;
    }

    /// <summary>
    /// Lets callers such as Appendage parent directly under a registered object, or get null when
    /// it is absent.
    /// </summary>
    public static Transform FindTransform (string key)
    {
        GameObject gob = Find (key);
        return gob == null ? null : gob.transform;
    }
}
