// Stands in for the USB identity of the Bridgemate 3 server device (its vendor and product id, first and second
// generation) and for its bar menu and orders. The stand-in answers to the one id the main program's device probing
// names itself (04C0:08FE); it keeps the bar menu it was last given, and the bar orders a test gives it until they are
// deleted.
namespace BellaLin.Bridgemate3.Client;

public partial class Bm3USBDotNetService
{
    public const int USB_VIDv1 = 0x04C0, USB_PIDv1 = 0x08FE;
    public const int USB_VIDv2 = 0x04C0, USB_PIDv2 = 0x08FE;

    private List<(string Category, string ItemName, decimal Price)> _barMenu = new();

    /// <summary>The bar orders the tables placed, each processed or not by the bar.</summary>
    public List<(string ItemName, bool Processed)> BarOrders { get; } = new();
}
