/*
 * A serializable id-to-sprite pair that Unity can show in inspector lists, plus enums naming
 * screen transitions and notification icon states.
 */
using UnityEngine;
using System;

[System.Serializable]
public struct SpriteReference {
  public string id;
  public Sprite sprite;
}

public enum Transition {
  Current,
  HomeToGame,
  GameToGameOver
}

public enum UIRuntimeElement {
  NotificationIconLoader,
  NotificationIconSuccess,
  NotificationIconError
}
