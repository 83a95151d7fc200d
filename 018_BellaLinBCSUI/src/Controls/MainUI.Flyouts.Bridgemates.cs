using BCS.UI.Viewmodels;
using BM3Infrastructure.Enums;
using BellaLin.BCS.UI.Models;
using BellaLin.BCS.UI.Output;
using BellaLin.BCS.UI.Pairs.Models;
using BellaLin.BCS.UI.Session.Viewmodels;
using BellaLin.BCS.UI.Settings.Viewmodels;
using BellaLin.BCS.UI.Team.Models;
using BellaLin.BCS.UI.Team.Viewmodels;
using BellaLin.BCS.UI.Windows.NetBridgemate2;
using Microsoft.UI.Xaml;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI
{

}
