using UnityEngine;

public class BasketNet : MonoBehaviour
{
    public Color tintColor;

    private Cloth mCloth;
    private Material mSharedMaterial;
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
        // Private material copy, so tint changes affect only this net.
        mSharedMaterial = new Material(mRenderer.sharedMaterial);
        mRenderer.material = mSharedMaterial;
        // Keeps the authored sphere colliders so physics can be turned back on after it is
        // disabled.
        mSphereColliderPairs = mCloth.sphereColliders;
        mEmptySphereColliderPairs = new ClothSphereColliderPair[0];
    }

    private void OnDestroy()
    {
        Destroy(mSharedMaterial);
    }

    private void Update()
    {
        // tintColor is reapplied whenever it differs, so it can be changed at any time.
        if (mSharedMaterial.color != tintColor)
        {
            mSharedMaterial.color = tintColor;
        }
    }

    /// <summary>
    /// The new pairs take effect only at the next EnablePhysics = true.
    /// </summary>
    public void SetSphereColliderPairs(ClothSphereColliderPair[] colliderPair)
    {
        mSphereColliderPairs = colliderPair;
    }
}
