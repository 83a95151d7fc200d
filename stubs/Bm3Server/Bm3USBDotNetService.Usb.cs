// Stands in for the USB identity of the Bridgemate 3 server device (its vendor and product id, first and second
// generation). The stand-in answers to the one id the main program's device probing names itself (04C0:08FE).
namespace BellaLin.Bridgemate3.Client;

public partial class Bm3USBDotNetService
{
    public const int USB_VIDv1 = 0x04C0, USB_PIDv1 = 0x08FE;
    public const int USB_VIDv2 = 0x04C0, USB_PIDv2 = 0x08FE;
}
