// Stands in for the Windows registry (Microsoft.Win32.Registry, RegistryKey, RegistryValueKind) off Windows, with the
// members the code calls. A hive's keys and values are kept in one JSON file under the user's config folder
// (Environment.SpecialFolder.ApplicationData: $XDG_CONFIG_HOME, or ~/.config): registry/HKEY_CURRENT_USER.json.
// Key paths are case-insensitive, as in the registry; every operation reads the file, and every change writes it anew.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Microsoft.Win32;

public enum RegistryValueKind
{
    String = 1,
    DWord = 4,
    QWord = 11,
}

public static class Registry
{
    public static readonly RegistryKey CurrentUser = new(new Hive("HKEY_CURRENT_USER"), "", writable: true);
    public static readonly RegistryKey LocalMachine = new(new Hive("HKEY_LOCAL_MACHINE"), "", writable: true);
}

public sealed class RegistryKey : IDisposable
{
    private readonly Hive _hive;
    private readonly string _path;
    private readonly bool _writable;

    internal RegistryKey(Hive hive, string path, bool writable)
    {
        _hive = hive;
        _path = path;
        _writable = writable;
    }

    public RegistryKey OpenSubKey(string name) => OpenSubKey(name, false);

    public RegistryKey OpenSubKey(string name, bool writable)
    {
        var path = Combine(name);
        return _hive.Read(keys => keys.ContainsKey(path)) ? new RegistryKey(_hive, path, writable) : null;
    }

    /// <summary>Opens the subkey for writing, creating it and the keys above it where they are missing.</summary>
    public RegistryKey CreateSubKey(string subkey)
    {
        EnsureWritable();
        var path = Combine(subkey);
        _hive.Change(keys =>
        {
            for (var key = path; key.Length > 0; key = Parent(key))
                keys.TryAdd(key, new Dictionary<string, StoredValue>(StringComparer.OrdinalIgnoreCase));
        });
        return new RegistryKey(_hive, path, true);
    }

    public object GetValue(string name)
        => _hive.Read(keys => keys.TryGetValue(_path, out var values) && values.TryGetValue(name ?? "", out var value) ? value.ToObject() : null);

    public RegistryValueKind GetValueKind(string name)
        => _hive.Read(keys => keys.TryGetValue(_path, out var values) && values.TryGetValue(name ?? "", out var value)
            ? value.Kind
            : throw new IOException($"The value '{name}' does not exist."));

    public void SetValue(string name, object value, RegistryValueKind valueKind)
    {
        ArgumentNullException.ThrowIfNull(value);
        EnsureWritable();
        StoredValue stored;
        try
        {
            stored = valueKind switch
            {
                RegistryValueKind.DWord => new StoredValue(valueKind, Convert.ToInt32(value, CultureInfo.InvariantCulture)),
                RegistryValueKind.QWord => new StoredValue(valueKind, Convert.ToInt64(value, CultureInfo.InvariantCulture)),
                _ => new StoredValue(RegistryValueKind.String, value.ToString()),
            };
        }
        catch (Exception ex) when (ex is OverflowException or InvalidCastException or FormatException)
        {
            throw new ArgumentException($"The type of the value object did not match the specified RegistryValueKind.", ex);
        }
        _hive.Change(keys =>
        {
            for (var key = _path; key.Length > 0; key = Parent(key))
                keys.TryAdd(key, new Dictionary<string, StoredValue>(StringComparer.OrdinalIgnoreCase));
            if (!keys.TryGetValue(_path, out var values))
                keys[_path] = values = new Dictionary<string, StoredValue>(StringComparer.OrdinalIgnoreCase);
            values[name ?? ""] = stored;
        });
    }

    public string[] GetValueNames()
        => _hive.Read(keys => keys.TryGetValue(_path, out var values) ? values.Keys.ToArray() : []);

    public string[] GetSubKeyNames()
        => _hive.Read(keys => keys.Keys
            .Where(key => Parent(key).Equals(_path, StringComparison.OrdinalIgnoreCase))
            .Select(key => key[(key.LastIndexOf('\\') + 1)..])
            .ToArray());

    /// <summary>Deletes the subkey with all its subkeys and values.</summary>
    public void DeleteSubKeyTree(string subkey)
    {
        EnsureWritable();
        var path = Combine(subkey);
        _hive.Change(keys =>
        {
            if (!keys.ContainsKey(path))
                throw new ArgumentException("Cannot delete a subkey tree because the subkey does not exist.");
            foreach (var key in keys.Keys.Where(key => key.Equals(path, StringComparison.OrdinalIgnoreCase)
                         || key.StartsWith(path + "\\", StringComparison.OrdinalIgnoreCase)).ToList())
                keys.Remove(key);
        });
    }

    public void Dispose()
    {
    }

    private void EnsureWritable()
    {
        if (!_writable)
            throw new UnauthorizedAccessException("Cannot write to the registry key.");
    }

    private string Combine(string name)
    {
        var relative = string.Join('\\', name.Split('\\', StringSplitOptions.RemoveEmptyEntries));
        return _path.Length == 0 ? relative : relative.Length == 0 ? _path : _path + "\\" + relative;
    }

    private static string Parent(string path) => path.LastIndexOf('\\') is var i and >= 0 ? path[..i] : "";
}

/// <summary>A value as stored in the file: its kind and its data (int, long or string).</summary>
internal sealed record StoredValue([property: JsonConverter(typeof(JsonStringEnumConverter))] RegistryValueKind Kind, object Data)
{
    public object ToObject() => Data switch
    {
        JsonElement element => Kind switch
        {
            RegistryValueKind.DWord => element.GetInt32(),
            RegistryValueKind.QWord => element.GetInt64(),
            _ => element.GetString(),
        },
        _ => Data,
    };
}

/// <summary>The keys of one hive (path to values), kept in a file of the user's config folder.</summary>
internal sealed class Hive(string name)
{
    private static readonly object Gate = new();

    private string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify),
        "registry", name + ".json");

    public T Read<T>(Func<Dictionary<string, Dictionary<string, StoredValue>>, T> read)
    {
        lock (Gate)
            return read(Load());
    }

    public void Change(Action<Dictionary<string, Dictionary<string, StoredValue>>> change)
    {
        lock (Gate)
        {
            var keys = Load();
            change(keys);
            var file = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(file)!);
            var temporary = file + "." + Environment.ProcessId + ".tmp";
            File.WriteAllText(temporary, JsonSerializer.Serialize(keys, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temporary, file, overwrite: true);
        }
    }

    private Dictionary<string, Dictionary<string, StoredValue>> Load()
    {
        var keys = new Dictionary<string, Dictionary<string, StoredValue>>(StringComparer.OrdinalIgnoreCase);
        if (!File.Exists(FilePath))
            return keys;
        var stored = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, StoredValue>>>(File.ReadAllText(FilePath)) ?? [];
        foreach (var (path, values) in stored)
            keys[path] = new Dictionary<string, StoredValue>(values, StringComparer.OrdinalIgnoreCase);
        return keys;
    }
}
