/*
 * Carries the file path that DataStore opens for every read and write.
 */
namespace Valdatix.Companion.Utilities;

public class DataStoreConfiguration
{
    public DataStoreConfiguration(string path)
    {
        Path = path;
    }

    public string Path { get; }
}
