using System;

/// <summary>
/// Insets from the edges of the area of the <see cref="UniWebView"/> within its bounds.
/// </summary>
/// <remarks>
/// It can be used to created a web view in a sub area of its scene.
/// </remarks>
/// <example>
/// // Set edge insets to an <code>UniWebView</code>.
/// void OnWebViewLoad(UniWebView webView) {
///     webView.insets = new UniWebViewEdgeInsets(100, 10, 10, 10);
/// }
/// </example>
[Serializable]
public class UniWebViewEdgeInsets {

    /// <summary>
    /// Top margin.
    /// </summary>
    public int top;
    /// <summary>
    /// Left margin.
    /// </summary>
    public int left;
    /// <summary>
    /// Bottom margin.
    /// </summary>
    public int bottom;
    /// <summary>
    /// Right margin.
    /// </summary>
    public int right;

    /// <summary>
    /// Initializes a new instance of the <see cref="T:UniWebViewEdgeInsets"/> class.
    /// </summary>
    /// <param name="aTop">Top margin.</param>
    /// <param name="aLeft">Left margin.</param>
    /// <param name="aBottom">Bottom margin.</param>
    /// <param name="aRight">Right margin.</param>
    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }

    /// <summary>
    /// Both operators compare through object.Equals, so two nulls are equal and a null never equals
    /// set insets.
    /// </summary>
    public static bool operator ==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        return Equals(inset1, inset2);
    }

    public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        return !Equals(inset1, inset2);
    }

    public override int GetHashCode() {
        // Equal insets always hash alike. Insets with the same sum, such as (10,0,0,0) and
        // (0,10,0,0), share a hash yet are not Equal.
        return (top + left + bottom + right).GetHashCode();
    }

    public override bool Equals(object obj) {
        // The types must match exactly, so a subclass instance never equals a base instance.
        if (obj == null || GetType() != obj.GetType()) {
            return false;
        }

        UniWebViewEdgeInsets f = (UniWebViewEdgeInsets)obj;
        return (top == f.top && left == f.left && bottom == f.bottom && right == f.right);
    }
}
