/*
 * Defines the inspector-editable data for one ball skin, and an asset that holds an ordered list
 * of those skins and can be created from the Unity Create menu.
 */
using System.Collections.Generic;
using TeltaVio.Utilities;
using UnityEngine;

[System.Serializable]
public class BallSkin
{
    public enum AlternativeDelivery
    {
        None,
        IAP,
    }
    public string identifier;
    public string displayName;
    public Color tintColor;
    public AlternativeDelivery alternativeDelivery;
    public Sprite ballNormal;
    public Sprite ballLarge;
    public GameObject ballPrefab;
    public int xpThreshold;
}

[CreateAssetMenu(fileName = "NewBallSkinList")]
public class BallSkinList : ScriptableObject
{
    public List<BallSkin> list;
}
