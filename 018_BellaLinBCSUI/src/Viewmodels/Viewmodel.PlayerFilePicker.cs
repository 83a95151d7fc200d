/*
 * Part of the shared Viewmodel that asks the user to choose an external player data file through
 * the PickFile delegate. The dialog offers two file types, a text export and a database, and the
 * method always returns a string, empty when nothing was picked.
 */
using BellaLin.BCS.UI.Pickers;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.EntityFrameworkCore;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.UI.Support;
using Microsoft.UI.Xaml;
using System.Text;
using QRCoder;
using System.Runtime.InteropServices.Marshalling;
using Microsoft.UI.Xaml.Controls;
using BM3Infrastructure.Enums;


namespace BellaLin.BCS.UI.Viewmodels
{
    /// <summary>
    /// Defines the <see cref="Viewmodel" />.
    /// </summary>
    public partial class Viewmodel : BellaLin.Framework.WinUI.Viewmodels.NotifyingObject, System.IDisposable, IStoreBoardResultInDatabase, ITableManagement, BellaLin.Framework.WinUI.Interfaces.INotify
    {
        private async Task<string> GetPlayerPickerFile()
        {
            // Without a picker delegate there is no way to prompt, so an empty string stands for
            // no file chosen.
            if (PickFile is null)
            {
                return "";
            }

            // The picker gets a fixed SettingsIdentifier and two FileTypeChoices that map labels
            // loaded through SafeResourceLoader to single-extension lists taken from
            // _playerDataTextFileExtension and _playerDataDatabaseExtension.
            string filename = await PickFile(new PickFileOptions
                                              {
                                                  Title = SafeResourceLoader.Instance.GetString("Players_Picker_ExternalFile"),
                                                  SettingsIdentifier = "BCS.ExternalPlayerData",
                                                  FileTypeChoices =
                                                  new Dictionary<string, IList<string>>
                                                  {
                                                      [SafeResourceLoader.Instance.GetString("Players_Picker_TextExport")] = 
                                                          new[] { _playerDataTextFileExtension },
                                                      [SafeResourceLoader.Instance.GetString("Players_Picker_Database")] = 
                                                          new[] { _playerDataDatabaseExtension, }
                                                  }

                                              });

            // A null result from the picker becomes an empty string, so callers only need to check
            // for empty and never for null.
            return filename ?? "";
        }

    }
}
