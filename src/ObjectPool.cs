/*
 * Reuses instances of one prefab. Get pops a stored inactive instance, or else makes a new one
 * tagged with an ObjectPoolLink naming this pool. Release parents the object back under the pool,
 * deactivates it and stores it for the next Get. An object linked to another pool, or to none, is
 * destroyed instead of stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ObjectPool : MonoBehaviour
{
    public GameObject prefab;

    private Stack<GameObject> mInactiveObjects = new Stack<GameObject>();

    public GameObject Get(bool worldPositionStays)
    {
        GameObject obj;
        if (mInactiveObjects.Count > 0)
        {
            obj = mInactiveObjects.Pop();
        }
        else
        {
            obj = Instantiate(prefab);
            ObjectPoolLink link = obj.AddComponent<ObjectPoolLink>();
            link.relatedPool = this;
        }

        // Every object is detached to the scene root and activated on each Get, whether it is new
        // or reused.
        obj.transform.SetParent(null, worldPositionStays);
        obj.SetActive(true);

        return obj;
    }

    public void Release(GameObject obj, bool worldPositionStays)
    {
        ObjectPoolLink link = obj.GetComponent<ObjectPoolLink>();
        if (link != null && link.relatedPool == this)
        {
            obj.transform.SetParent(transform, worldPositionStays);
            obj.SetActive(false);
            mInactiveObjects.Push(obj);
        }
        else
        {
            Debug.LogWarning(obj.name + " was returned to a pool it wasn't spawned from! Destroying.");
            Destroy(obj);
        }
    }
}
