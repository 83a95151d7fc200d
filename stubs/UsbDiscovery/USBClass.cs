// Stands in for BM3Infrastructure.Helpers.USBClass, which finds attached USB devices in the Windows registry. Here the
// devices are those under /sys/bus/usb/devices (the serial port is the tty of one of its interfaces), plus the ones the
// setting BCS_USB_DEVICES names ("VID:PID=port;..." in hex, e.g. "04D8:FE98=bm2"), which points discovery at a stand-in device.
namespace BM3Infrastructure.Helpers;

public record DeviceProperties
{
    public string COMPort { get; init; }
    public string WinRegID { get; init; }
    public string Device { get; init; }
}

public static class USBClass
{
    private const string UsbDevices = "/sys/bus/usb/devices";

    public static bool GetUSBDevice(uint vid, uint pid, ref List<DeviceProperties> devices, bool getCOMPort, string tag)
    {
        var id = $"{vid:X4}:{pid:X4}";
        var found = new List<DeviceProperties>();
        foreach (var entry in (Environment.GetEnvironmentVariable("BCS_USB_DEVICES") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            if (entry.Split('=', 2) is [var device, var port] && device.Trim().Equals(id, StringComparison.OrdinalIgnoreCase))
                found.Add(new DeviceProperties { COMPort = port.Trim(), WinRegID = id, Device = tag });
        if (Directory.Exists(UsbDevices))
            foreach (var dir in Directory.GetDirectories(UsbDevices))
                if (ReadHex(dir, "idVendor") == vid && ReadHex(dir, "idProduct") == pid)
                    found.Add(new DeviceProperties { COMPort = getCOMPort ? FindTty(dir) : null, WinRegID = Path.GetFileName(dir), Device = tag });
        devices.AddRange(found);
        return found.Count > 0;
    }

    private static uint? ReadHex(string dir, string file)
        => File.Exists(Path.Combine(dir, file)) ? Convert.ToUInt32(File.ReadAllText(Path.Combine(dir, file)).Trim(), 16) : null;

    private static string FindTty(string dir) => Directory.GetDirectories(dir, "*:*")
        .Select(i => Path.Combine(i, "tty")).Where(Directory.Exists)
        .SelectMany(Directory.GetDirectories).Select(t => "/dev/" + Path.GetFileName(t)).FirstOrDefault();
}
