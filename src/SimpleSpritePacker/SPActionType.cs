/*
 * Serializable enum with two sprite actions: Sprite_Add (0) and Sprite_Remove (1).
 */
using System;

namespace SimpleSpritePacker
{
  [Serializable]
  public enum SPActionType
  {
    Sprite_Add,
    Sprite_Remove
  }
}
