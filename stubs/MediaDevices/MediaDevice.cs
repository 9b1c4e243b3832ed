// Stand-in for the MediaDevices package off Windows: each subfolder of the folder named by the environment
// variable MEDIADEVICES_ROOT is one connected device; its file "device.info" (Key=Value lines: Manufacturer,
// Model, SerialNumber) describes it and the folder is its storage, addressed with MTP's backslash paths.
namespace MediaDevices;

public sealed class MediaDevice
{
    public const string RootVariable = "MEDIADEVICES_ROOT";
    public const string InfoFileName = "device.info";

    private readonly string m_folder;

    private MediaDevice(string folder)
    {
        m_folder = folder;
    }

    public bool IsConnected { get; private set; }

    public string Manufacturer => ReadInfo(nameof(Manufacturer));

    public string Model => ReadInfo(nameof(Model));

    public string SerialNumber => ReadInfo(nameof(SerialNumber));

    public static IEnumerable<MediaDevice> GetDevices()
    {
        var root = Environment.GetEnvironmentVariable(RootVariable);
        if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
        {
            return [];
        }

        return Directory.GetDirectories(root).Order().Select(folder => new MediaDevice(folder)).ToArray();
    }

    /// <summary>
    /// Only checks that the folder still exists, whereas the library opens the device through
    /// Windows Portable Devices.
    /// </summary>
    public void Connect() => IsConnected = Directory.Exists(m_folder);

    public void Disconnect() => IsConnected = false;

    /// <summary>
    /// Always a single drive whose root is the device folder, whereas the library lists one drive
    /// for each storage the device reports.
    /// </summary>
    public MediaDriveInfo[] GetDrives() => [new MediaDriveInfo(new MediaDirectoryInfo(this, @"\"))];

    public void UploadFile(Stream source, string path)
    {
        using var target = File.Create(Map(path));
        source.CopyTo(target);
    }

    public void DownloadFile(string path, Stream target)
    {
        using var source = File.OpenRead(Map(path));
        source.CopyTo(target);
    }

    public void DeleteFile(string path)
    {
        var file = Map(path);
        if (!File.Exists(file))
        {
            throw new FileNotFoundException(path);
        }

        File.Delete(file);
    }

    internal string Map(string path)
    {
        if (!IsConnected)
        {
            throw new InvalidOperationException("Device not connected");
        }

        return Path.Combine([m_folder, .. path.Split('\\', '/', StringSplitOptions.RemoveEmptyEntries)]);
    }

    private string ReadInfo(string key)
    {
        var file = Path.Combine(m_folder, InfoFileName);
        var prefix = key + "=";
        return File.Exists(file)
            ? File.ReadLines(file).FirstOrDefault(line => line.StartsWith(prefix))?[prefix.Length..].Trim() ?? string.Empty
            : string.Empty;
    }
}

public sealed class MediaDriveInfo(MediaDirectoryInfo rootDirectory)
{
    public MediaDirectoryInfo RootDirectory { get; } = rootDirectory;
}

public sealed class MediaDirectoryInfo(MediaDevice device, string fullName)
{
    public string FullName { get; } = fullName;

    public MediaDirectoryInfo CreateSubdirectory(string path)
    {
        var fullName = FullName.TrimEnd('\\') + @"\" + path.Trim('\\');
        Directory.CreateDirectory(device.Map(fullName));
        return new MediaDirectoryInfo(device, fullName);
    }

    public IEnumerable<MediaFileInfo> EnumerateFiles() =>
        Directory.EnumerateFiles(device.Map(FullName)).Select(file => new MediaFileInfo(Path.GetFileName(file)));
}

public sealed class MediaFileInfo(string name)
{
    public string Name { get; } = name;
}
