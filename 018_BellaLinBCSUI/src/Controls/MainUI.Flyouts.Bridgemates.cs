using BM3Infrastructure.Enums;
using Microsoft.UI.Xaml;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI
{

}
