namespace BellaLin.BCS.UI.Controls;

using Microsoft.UI.Input;
using Microsoft.UI.Xaml.Controls;

/// <summary>
/// Exposes the protected cursor so outside code can change it.
/// </summary>
public class PointerButton : Button
{
    /// <summary>
    /// This method replaces the experimental "ProtectedCursor" which has "Internal Use Only" warning
    /// </summary>
    public void ChangeCursor(InputCursor cursor)
    {
        ProtectedCursor = cursor;
    }
}
