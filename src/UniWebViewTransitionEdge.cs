/// <summary>
/// Edge of the screen where <see cref="UniWebView"/> shows its transition.
/// </summary>
public enum UniWebViewTransitionEdge {
    /// <summary>
    /// Do not show transition.
    /// </summary>
    None,
    /// <summary>
    /// Transition from top
    /// </summary>
    Top,
    /// <summary>
    /// Transition from left
    /// </summary>
    Left,
    /// <summary>
    /// Transition from bottom
    /// </summary>
    Bottom,
    /// <summary>
    /// Transition from right
    /// </summary>
    Right
}
