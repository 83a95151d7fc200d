/*
 * User control that creates its own server-channel viewmodel at construction and passes its Server
 * property straight through to that viewmodel.
 */
using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.BCS.UI.Viewmodels;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace BellaLin.BCS.UI.Controls
{
  public sealed partial class ServerChannelControl : UserControl
  {
    public ServerChannelControl()
    {
      this.InitializeComponent();
      this.Viewmodel= new ServerChannelViewodel(default(BridgemateServerType), App.AllowedChannelsForRegion);
    }


    public ServerChannelViewodel Viewmodel { get; set; }

    /// <summary>
    /// Holds no value itself: it follows whatever Viewmodel is set, so a null Viewmodel makes both
    /// accessors throw.
    /// </summary>
    public ObservableServer Server
    {
      get {  return Viewmodel.Server; }
      set {  Viewmodel.Server = value; }
    }
  }
}
