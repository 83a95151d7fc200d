// Stands in for the Windows Script Host object model (COM, IWshRuntimeLibrary): WshShell.CreateShortcut and
// IWshShortcut.Save, which write a shell link (.lnk). Here Save writes the link file itself: a shell-link header, a
// LinkInfo with the target as local base path, and the description and working directory as string data.
using System.Text;

namespace IWshRuntimeLibrary;

public interface IWshShortcut
{
    string TargetPath { get; set; }
    string WorkingDirectory { get; set; }
    string Description { get; set; }
    void Save();
}

public class WshShell
{
    public object CreateShortcut(string pathLink)
    {
        var ext = Path.GetExtension(pathLink ?? "").ToLowerInvariant();
        if (ext != ".lnk") throw new ArgumentException("The shortcut pathname must end with .lnk.", nameof(pathLink));
        return new WshShortcut(pathLink);
    }

    private sealed class WshShortcut(string fullName) : IWshShortcut
    {
        public string TargetPath { get; set; } = "";
        public string WorkingDirectory { get; set; } = "";
        public string Description { get; set; } = "";

        public void Save()
        {
            var w = new BinaryWriter(File.Create(fullName));
            using (w)
            {
                // ShellLinkHeader: HasLinkInfo | HasName | HasWorkingDir | IsUnicode; SW_SHOWNORMAL.
                w.Write(0x4C); w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                w.Write(0x02 | 0x04 | 0x10 | 0x80); w.Write(0); w.Write(new byte[24]); w.Write(0); w.Write(0); w.Write(1);
                w.Write(new byte[12]);
                // LinkInfo: header (0x1C), VolumeID (0x11, empty label), LocalBasePath, empty CommonPathSuffix.
                var basePath = Encoding.Latin1.GetBytes(TargetPath + "\0");
                w.Write(0x1C + 0x11 + basePath.Length + 1); w.Write(0x1C); w.Write(1);
                w.Write(0x1C); w.Write(0x1C + 0x11); w.Write(0); w.Write(0x1C + 0x11 + basePath.Length);
                w.Write(0x11); w.Write(3); w.Write(0); w.Write(0x10); w.Write((byte)0);
                w.Write(basePath); w.Write((byte)0);
                foreach (var s in new[] { Description ?? "", WorkingDirectory ?? "" })
                {
                    w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s));
                }
                w.Write(0); // TerminalBlock
            }
        }
    }
}
