/*
 * Applies the inspector-set sorting layer and order to the attached renderer once, in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class RendererSortOrdering : MonoBehaviour
{
    public string sortingLayerName;

    public int orderInLayer;

    void Awake()
    {
        var r = GetComponent<Renderer>();
        r.sortingOrder = orderInLayer;
        r.sortingLayerName = sortingLayerName;
    }
}
