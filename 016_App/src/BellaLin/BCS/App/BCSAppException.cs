namespace BellaLin.BCS.App
{
    /// <summary>An error of the app server client itself.</summary>
    public class BCSAppException : Exception
    {
        public BCSAppException(string message) : base(message) { }
    }
}
