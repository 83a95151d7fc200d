/*
 * Contract for objects that track unsaved changes and can clear them.
 */
namespace BellaLin.Framework.WinUI.Interfaces;

public interface IHasChanges
{
    bool HasChanges { get; set; }

    void ResetChanges();
}
