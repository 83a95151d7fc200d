using Microsoft.UI.Dispatching;
using Windows.System;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI
{
}
