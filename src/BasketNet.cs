/*
 * Tints a cloth net through its own copy of the material, and turns cloth collision on or off by
 * swapping the cloth's sphere collider pairs for an empty array.
 */
using UnityEngine;

public class BasketNet : MonoBehaviour
{
    public Color tintColor;

    private Cloth mCloth;
    private Material mMaterial;
    private SkinnedMeshRenderer mRenderer;

    private ClothSphereColliderPair[] mSphereColliderPairs;
    private ClothSphereColliderPair[] mEmptySphereColliderPairs;
    
    public bool EnablePhysics
    {
        set => mCloth.sphereColliders = value ? mSphereColliderPairs : mEmptySphereColliderPairs;
    }

    private void Awake()
    {
        mCloth = GetComponent<Cloth>();
        mRenderer = GetComponent<SkinnedMeshRenderer>();
        // Copying the shared material keeps tint changes on this net only, and OnDestroy destroys
        // that copy.
        mMaterial = new Material(mRenderer.sharedMaterial);
        mRenderer.material = mMaterial;
        mSphereColliderPairs = mCloth.sphereColliders;
        mEmptySphereColliderPairs = new ClothSphereColliderPair[0];
    }

    private void OnDestroy()
    {
        Destroy(mMaterial);
    }

    private void Update()
    {
        if (mMaterial.color != tintColor)
        {
            mMaterial.color = tintColor;
        }
    }

    /// <summary>
    /// The pairs are only stored here; the cloth takes them up the next time EnablePhysics is set
    /// to true.
    /// </summary>
    public void SetSphereColliderPairs(ClothSphereColliderPair[] colliderPairs)
    {
        mSphereColliderPairs = colliderPairs;
    }
}
