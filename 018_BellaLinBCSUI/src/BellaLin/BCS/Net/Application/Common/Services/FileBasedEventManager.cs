/*
 * Deletes the file behind an event and, if that fails, shows the user a localized error naming the
 * file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;

namespace BellaLin.BCS.Net.Application.Common.Services
{
    // Handles the file-based event storage.
    public class FileBasedEventManager : IEventManagement
    {
        private readonly INotify _notifier;

        public FileBasedEventManager(INotify notifier)
        {
            // A notifier is required because failures are reported only through it.
            _notifier = notifier ?? throw new ArgumentNullException(nameof(notifier));
        }

        public async Task<bool> DeleteEvent(string eventGuid, string fullPath)
        {
            // An empty path counts as success, and nothing is deleted.
            if (fullPath.IsNullOrEmpty())
            {
                return true;
            }

            try
            {
                // File.Delete does not throw when the file is already gone, so a missing file also
                // returns true.
                File.Delete(fullPath);
                return true;
            }
            catch (Exception)
            {
                // The notification is awaited before false is returned; the resource string
                // receives the path as its format argument.
                await _notifier.Notify(
                    string.Format(SafeResourceLoader.Instance.GetString("Events_Text_FileNotDeleted"), fullPath), "",
                    InfoLevel.Error);
                return false;
            }
        }
    }
}
