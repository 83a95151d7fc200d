using BM3Infrastructure.Enums;
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using DispatcherQueueHandler = Microsoft.UI.Dispatching.DispatcherQueueHandler;
using Page = Microsoft.UI.Xaml.Controls.Page;
using Point = System.Drawing.Point;
using UIElement = Microsoft.UI.Xaml.UIElement;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI : UserControl
{
}
