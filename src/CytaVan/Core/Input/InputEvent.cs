namespace CytaVan.Core.Input
{
    /// <summary>
    /// What the player did: a button of a keyboard or remote (Up, Down, Left, Right, Enter), or a
    /// kind of event that InputManager can silence (movement, touches, taps, swipes, zoom, attack,
    /// targets, items).
    /// </summary>
    public enum InputEvent
    {
        None,
        Up,
        Down,
        Left,
        Right,
        Enter,
        OnMove,
        OnMoveEnd,
        Touch,
        Tap,
        DoubleTap,
        Swipe,
        Zoom,
        Attack,
        Target,
        UseItem
    }
}
