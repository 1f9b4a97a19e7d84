using System;

/// <summary>
/// The plain clip table row, as CustomAnimator names it.
/// </summary>
[Serializable()]
public class Transition : Assets.game.component.animation.Transition {
}
