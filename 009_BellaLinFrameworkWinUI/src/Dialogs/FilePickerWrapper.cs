using System;
using System.Threading.Tasks;
using Windows.Storage.Pickers;

namespace BellaLin.Framework.WinUI.Dialogs
{

    /// <summary>
    /// Wrapper class that provides functionality to select a file through a supplied file picker.
    /// </summary>
    public class FilePickerWrapper
    {
        private readonly Func<Func<Task<string>>> _getFilePicker;

        /// <summary>
        /// Initializes an instance of <see cref="FilePickerWrapper"/>class.
        /// </summary>
        /// <param name="getFilePicker">A delegate to a method which returns an awaitable 
        /// method to pick a file.</param>
        public FilePickerWrapper(
            Func<Func<Task<string>>> getFilePicker)
        {
            _getFilePicker = getFilePicker ?? throw new ArgumentNullException(nameof(getFilePicker));
        }

        public async Task<string> GetFile()
        {
            // The outer delegate is called on every GetFile, so a new picker can be built each
            // time.
            var filePicker = _getFilePicker();

            if (filePicker == null)
            {
                // A factory that returns no picker is reported as an argument error rather than a
                // NullReferenceException.
                throw new ArgumentNullException(nameof(filePicker));
            }
            return await filePicker();
        }
    }
}
