/*
 * Holds a settable change flag, set by the constructor, that ResetChanges clears back to false.
 */
namespace BellaLin.Framework.WinUI.Interfaces
{
    public class DefaultHasChanges : IHasChanges
    {
        public DefaultHasChanges(bool hasChanges)
        {
            HasChanges = hasChanges;
        }
        public bool HasChanges { get; set; }
        public void ResetChanges()
        {
            HasChanges = false;
        }
    }
}
