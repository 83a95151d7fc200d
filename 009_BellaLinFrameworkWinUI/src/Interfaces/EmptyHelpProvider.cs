namespace BellaLin.Framework.WinUI.Interfaces
{
    /// <summary>
    /// Help provider that shows nothing.
    /// </summary>
    public class EmptyHelpProvider : IHelpProvision
    {
        /// <summary>
        /// Ignores all arguments, including a null parameter.
        /// </summary>
        public void ShowHelp(string programName, string topicId, object parameter = null)
        { }
    }
}
