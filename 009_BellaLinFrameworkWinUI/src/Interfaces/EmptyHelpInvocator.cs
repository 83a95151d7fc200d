/*
 * A help invocation that does nothing, whatever topic id is passed.
 */
namespace BellaLin.Framework.WinUI.Interfaces
{
    public class EmptyHelpInvocator : IHelpInvocation
    {
        public void ShowHelp(string alternativeHelpTopicId = null)
        {
            return;
        }
    }
}
