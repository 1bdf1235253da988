using Race;
using UnityEngine.UI;

/// <summary>
/// A Text that can raise link clicks and fit its height to its content; views find it with
/// GetComponent&lt;IText&gt;() and InlieText is the one kind there is.
/// </summary>
public abstract class IText : Text
{
    /// <summary>
    /// Registers a handler for clicks on the text's links.
    /// </summary>
    public abstract void addListener(HrefClickEvent callback);

    /// <summary>
    /// Lays the current text out again and resizes the rect to it.
    /// </summary>
    public abstract void Refresh();
}
