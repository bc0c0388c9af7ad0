/*
 * Keeps a shadow on a fixed baseline under a followed object and shrinks the shadow as the object
 * moves away.
 */
using TeltaVio.Utilities;
using UnityEngine;

public class FollowingShadow : MonoBehaviour
{
    public Transform followedObject;
    public Transform baseline;

    public float minimumScale;

    // Update is called once per frame
    void Update()
    {
        if (followedObject == null)
            return;
        
        transform.position = new Vector3(followedObject.position.x, baseline.position.y, transform.position.z);

        var distance = Vector3.Distance(followedObject.position, transform.position);
        // Scale falls linearly from 1; a distance of a quarter of Device.Height gives 0.75, and
        // scale never drops below minimumScale.
        var scale = Mathf.Max(minimumScale, Mathf.Lerp(1f, 0f, distance / Device.Height));
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
