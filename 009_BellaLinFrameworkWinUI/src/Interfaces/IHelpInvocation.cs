/*
 * Contract for showing help, optionally for an alternative topic id.
 */
namespace BellaLin.Framework.WinUI.Interfaces;

public interface IHelpInvocation
{
    void ShowHelp(string alternativeHelpTopicId = null);
}
