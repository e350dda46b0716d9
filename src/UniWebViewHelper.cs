using UnityEngine;

/// <summary>
/// Helper class containing some UniWebView related constants and methods.
/// </summary>
/// <remarks>
/// Normally you should not use this helper directly. Using <see cref="UniWebView"/> APIs instead.
/// </remarks>
/// <example>
/// // Get the path of index.html in StreamingAssets folder for loading.
/// private string indexPath = UniWebViewHelper.streamingAssetURLForPath("index.html");
///
/// // Load a web page in all screen
/// void OnWebViewLoad(UniWebView webView) {
///     webView.frame = new Rect(0, 0, UniWebViewHelper.screenWidth, UniWebViewHelper.screenHeight);
/// }
/// </example>
public class UniWebViewHelper {
    /// <summary>
    /// The height of device screen.
    /// </summary>
    /// <value>The screen height.</value>
    public static int screenHeight {
        get {
            return Screen.height;
        }
    }

    /// <summary>
    /// The width of device screen.
    /// </summary>
    /// <value>The screen width.</value>
    public static int screenWidth {
        get {
            return Screen.width;
        }
    }

    /// <summary>
    /// Device screen scale. Always 1 here.
    /// </summary>
    /// <value>The screen scale.</value>
    public static int screenScale {
        get {
            // The scale is fixed at 1, so screenWidth and screenHeight can be used directly as
            // frame sizes.
            return 1;
        }
    }

    /// <summary>
    /// Generates the URL for a file placed in StreamingAssets folder. It should be used as a url argument for <see cref="UniWebView.Load(string)"/> method.
    /// </summary>
    /// <returns>Generated URL with <c>file:///android_asset/</c> prefix.</returns>
    /// <param name="path">The relative path to the file under StreamingAssets folder.</param>
    public static string streamingAssetURLForPath(string path) {
        return "file:///android_asset/" + path;
    }
}
