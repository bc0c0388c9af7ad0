/*
 * Loads the GUI sprite bundle in Awake and returns sprites looked up by the UIRuntimeElement enum
 * name, so Awake must run before any lookup.
 */
using UnityEngine;

public class SpriteLoader : Singleton<SpriteLoader>
{
    private SpriteBundle mGUIBundle;

    protected SpriteLoader()
    {
    }

    void Awake()
    {
        mGUIBundle = Resources.Load("Bundles/GUI") as SpriteBundle;
    }

    public static Sprite GetSprite(UIRuntimeElement element)
    {
        // The enum value's name is the lookup key in the bundle.
        return Instance.mGUIBundle.GetSpriteReference(element.ToString()).sprite;
    }
}
