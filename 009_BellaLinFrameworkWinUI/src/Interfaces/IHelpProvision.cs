/*
 * Contract for showing a help topic of a named program, optionally with a parameter.
 */
namespace BellaLin.Framework.WinUI.Interfaces;

public interface IHelpProvision
{

    void ShowHelp(string programName, string topicId, object parameter = null);
}
