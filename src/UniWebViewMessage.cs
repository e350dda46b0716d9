using System;
using System.Collections.Generic;

/// <summary>
/// Represents a message sent from the web content. It is a little different with the raw message which the webpage sends.
/// UniWebView will take use of the url scheme of the raw message, and separate it into different parts for you.
/// </summary>
public struct UniWebViewMessage {

    /// <summary>
    /// Creates a new <see cref="UniWebViewMessage"/> object with the raw message string.
    /// </summary>
    /// <param name="rawMessage">Raw message in a <c>uniwebview://</c> scheme URL.</param>
    public UniWebViewMessage(string rawMessage) {
        // A struct constructor must assign every field before the property setters can run, so the
        // whole value is reset first.
        this = new UniWebViewMessage();
        this.rawMessage = rawMessage;

        string[] comp = rawMessage.Split(new string[]{"://"}, 2, StringSplitOptions.None);

        // Without "://", scheme, path and args all stay null and only an error is logged.
        if (comp.Length >= 2) {
            scheme = comp[0];

            string pathWithArg = string.Empty;
            for (int i = 1; i < comp.Length; i++) {
                pathWithArg += comp[i];
            }
            // Only the text between the first and second '?' becomes arguments. Anything after a
            // second '?' is dropped.
            string[] pathComp = pathWithArg.Split(new char[] { '?' });

            path = pathComp[0].TrimEnd(new char[] { '/' });;

            args = new Dictionary<string, string>();
            if (pathComp.Length > 1) {
                string argString = pathComp[1];
                string[] keyValues = argString.Split(new char[] { '&' });
                foreach (string keyValueString in keyValues) {
                    string[] keyValue = keyValueString.Split(new char[]{'='});
                    // Pairs without '=' are skipped, and a repeated key keeps its last value. Only
                    // the value is unescaped, and text after a second '=' is lost, so "a=b=c" maps
                    // "a" to "b".
                    if (keyValue.Length > 1) {
                        args[keyValue[0]] = UnityEngine.WWW.UnEscapeURL(keyValue[1]);
                    }
                }
            }
        } else {
            UnityEngine.Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
        }
    }

    /// <summary>
    /// Gets the raw message string.
    /// </summary>
    /// <value><c>rawMessage</c> in <c>uniwebview://path?key=value</c> format.</value>
    public string rawMessage {
        get; private set;
    }

    /// <summary>
    /// Gets the scheme of the raw message.
    /// </summary>
    /// <value>The part of <c>rawMessage</c> before <c>://</c>.</value>
    public string scheme {
        get; private set;
    }

    /// <summary>
    /// Gets the parsed path of <c>uniwebview</c> scheme.
    /// </summary>
    /// <value>In <c>rawMessage</c>, it is the copied <c>path</c> from <c>uniwebview://</c>.</value>
    public string path {
        get; private set;
    }

    /// <summary>
    /// Gets the parsed arguments in <c>uniwebview</c> scheme, as a dictionary.
    /// </summary>
    /// <value>It is the copied <c>path?key=value</c> from <c>uniwebview://</c>, and parsed into a dictionary. In the dictionary, the values are url unescaped.</value>
    public Dictionary<string, string> args {
        get; private set;
    }
}
