/*
 * Marks an instance with the pool that created it, for ObjectPool.Release to check.
 */
using UnityEngine;

public class ObjectPoolLink : MonoBehaviour
{
    public ObjectPool relatedPool;
}
