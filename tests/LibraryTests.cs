/*
 * Checks the UniWebView message parser, edge insets and helper, and the IsSameOrSubclassOf
 * extension, directly and without starting the game.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void MessageGivesSchemePathAndUnescapedArgs()
    {
        // The %20 in distance comes back as a space; a URL with no scheme leaves scheme, path and
        // args all null.
        var message = new UniWebViewMessage("uniwebview://move?direction=up&distance=1%202");
        Assert.Equal("uniwebview", message.scheme);
        Assert.Equal("move", message.path);
        Assert.Equal("up", message.args["direction"]);
        Assert.Equal("1 2", message.args["distance"]);

        var bad = new UniWebViewMessage("move?direction=up");
        Assert.Null(bad.scheme);
        Assert.Null(bad.path);
        Assert.Null(bad.args);
    }

    [Fact]
    public void EdgeInsetsAreEqualByAllFourMargins()
    {
        var insets = new UniWebViewEdgeInsets(10, 20, 30, 40);
        Assert.True(insets == new UniWebViewEdgeInsets(10, 20, 30, 40));
        Assert.True(insets != new UniWebViewEdgeInsets(40, 30, 20, 10));
        // Comparing with null, on either side, gives false for == and true for !=, without
        // throwing.
        Assert.False(insets == null);
        UniWebViewEdgeInsets unset = null;
        Assert.False(unset == insets);
        Assert.True(unset != insets);
        // Reversed margins are unequal yet must give the same hash code.
        Assert.Equal(insets.GetHashCode(), new UniWebViewEdgeInsets(40, 30, 20, 10).GetHashCode());
    }

    [Fact]
    public void HelperGivesAssetUrlAndScreenSize()
    {
        Assert.Equal("file:///android_asset/web/index.html", UniWebViewHelper.streamingAssetURLForPath("web/index.html"));
        Assert.Equal(Screen.width, UniWebViewHelper.screenWidth);
        Assert.Equal(Screen.height, UniWebViewHelper.screenHeight);
    }

    [Fact]
    public void IsSameOrSubclassOfTakesTheTypeAndItsBases()
    {
        // Image derives from Behaviour but not from Button, so only the first two checks hold.
        Image image = new GameObject("image").AddComponent<Image>();
        Assert.True(image.IsSameOrSubclassOf<Image>());
        Assert.True(image.IsSameOrSubclassOf<Behaviour>());
        Assert.False(image.IsSameOrSubclassOf<Button>());
    }
}
