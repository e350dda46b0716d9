/// <summary>
/// Preferred screen orientation for <see cref="UniWebView"/>.
/// </summary>
public enum UniWebViewOrientation {
    /// <summary>
    /// Portrait orientation.
    /// </summary>
    Portrait,
    /// <summary>
    /// LandScape orientation.
    /// </summary>
    LandScape
}
