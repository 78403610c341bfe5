using System.Collections.Generic;
using UnityEngine;

//Caches GetComponent results per GameObject so repeated lookups don't call GetComponent every frame.
public class ComponentCache<T1> where T1 : class
{
    private Dictionary<GameObject, T1> _objectCache = new Dictionary<GameObject, T1>();
    public T1 Get(GameObject key)
    {
        T1 result = null;
        if (_objectCache.TryGetValue(key, out result))
        {

        }
        else
        {
            // Misses are cached too. A null result stays cached even if the component is added
            // later, until Remove is called. Destroyed objects also stay as keys until removed.
            result = key.GetComponent<T1>();
            _objectCache.Add(key, result);
        }
        return result;
    }
    public void Remove(GameObject key)
    {
        _objectCache.Remove(key);
    }
}
