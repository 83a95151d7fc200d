using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Collections.Concurrent;

using Page = Microsoft.UI.Xaml.Controls.Page;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI
{
}
