using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace DRATELIO.Common.Packaging
{
    /// <summary>
    /// Creates an empty package; with createDirectory the folder of the file is created when missing.
    /// </summary>
    public class FluentPackageCreator
    {
        private readonly bool m_createDirectory;

        private FluentPackageCreator(bool createDirectory)
        {
            m_createDirectory = createDirectory;
        }

        public static FluentPackageCreator Initialize(bool createDirectory, JsonSerializerOptions options) =>
            new FluentPackageCreator(createDirectory);

        public void Save(string path)
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(path));
            if (m_createDirectory)
                Directory.CreateDirectory(directory);

            Package.Write(path, new Dictionary<string, string>());
        }
    }
}
