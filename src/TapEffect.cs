/*
 * Ends a tap effect by returning it to its object pool when it carries an ObjectPoolLink, and
 * otherwise destroys it.
 */
using TeltaVio.Utilities;
using UnityEngine;

public class TapEffect : MonoBehaviour
{
    private void AnimationActivateDidFinish()
    {
        AutoDestroy();
    }

    private void AutoDestroy()
    {
        var poolLink = GetComponent<ObjectPoolLink>();
        if (poolLink != null)
        {
            poolLink.relatedPool.Release(gameObject, false);
        }
        else
        {
            Destroy(gameObject);
        }    
    }
}
