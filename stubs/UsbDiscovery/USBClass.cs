// Stands in for BM3Infrastructure.Helpers.USBClass, which finds attached USB devices in the Windows registry. Here the
// devices are those under /sys/bus/usb/devices (the serial port is the tty of one of its interfaces), plus the ones the
// setting BCS_USB_DEVICES names ("VID:PID=port;..." in hex, e.g. "04D8:FE98=bm2"), which points discovery at a stand-in device.
// WinRegID is the port the device is registered under, Driver the kernel driver bound to it (a named stand-in counts as
// its own driver), Tag the caller's tag; with findMostRecentOnly only the last device attached is given.
namespace BM3Infrastructure.Helpers;

public record DeviceProperties
{
    public string COMPort { get; set; }
    public string WinRegID { get; init; }
    public string Device { get; init; }
    public string Driver { get; init; }
    public string Tag { get; init; }
}

public static class USBClass
{
    private const string UsbDevices = "/sys/bus/usb/devices";

    public static bool GetUSBDevice(uint vid, uint pid, ref List<DeviceProperties> devices, bool findMostRecentOnly, string tag)
    {
        var id = $"{vid:X4}:{pid:X4}";
        var found = new List<DeviceProperties>();
        foreach (var entry in (Environment.GetEnvironmentVariable("BCS_USB_DEVICES") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            if (entry.Split('=', 2) is [var device, var port] && device.Trim().Equals(id, StringComparison.OrdinalIgnoreCase))
                found.Add(new DeviceProperties { COMPort = port.Trim(), WinRegID = port.Trim(), Driver = "stand-in", Tag = tag });
        if (Directory.Exists(UsbDevices))
            foreach (var dir in Directory.GetDirectories(UsbDevices).OrderBy(d => int.TryParse(ReadText(d, "devnum"), out var n) ? n : 0))
                if (ReadHex(dir, "idVendor") == vid && ReadHex(dir, "idProduct") == pid)
                    found.Add(new DeviceProperties { COMPort = FindTty(dir), WinRegID = FindTty(dir) ?? Path.GetFileName(dir),
                        Device = ReadText(dir, "serial"), Driver = FindDriver(dir), Tag = tag });
        if (findMostRecentOnly && found.Count > 1)
            found.RemoveRange(0, found.Count - 1);
        devices.AddRange(found);
        return found.Count > 0;
    }

    private static uint? ReadHex(string dir, string file)
        => File.Exists(Path.Combine(dir, file)) ? Convert.ToUInt32(File.ReadAllText(Path.Combine(dir, file)).Trim(), 16) : null;

    private static string ReadText(string dir, string file)
        => File.Exists(Path.Combine(dir, file)) ? File.ReadAllText(Path.Combine(dir, file)).Trim() : null;

    private static string FindDriver(string dir) => Directory.GetDirectories(dir, "*:*")
        .Select(i => new DirectoryInfo(Path.Combine(i, "driver")).LinkTarget).Where(t => t != null)
        .Select(Path.GetFileName).FirstOrDefault() ?? "";

    private static string FindTty(string dir) => Directory.GetDirectories(dir, "*:*")
        .Select(i => Path.Combine(i, "tty")).Where(Directory.Exists)
        .SelectMany(Directory.GetDirectories).Select(t => "/dev/" + Path.GetFileName(t)).FirstOrDefault();
}
