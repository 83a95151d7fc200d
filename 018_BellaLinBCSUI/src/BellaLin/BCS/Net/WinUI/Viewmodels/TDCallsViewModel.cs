/*
 * Adds no members of its own to the NotifyingObject base class.
 */
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.Net.WinUI.Viewmodels;

public class TDCallsViewModel : NotifyingObject
{
    public TDCallsViewModel()
    {
    }
}
