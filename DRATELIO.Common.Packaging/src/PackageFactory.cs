/*
 * Opens an existing package by reading its whole archive at once; without options, the package
 * uses default JSON options.
 */
using System.Text.Json;

namespace DRATELIO.Common.Packaging
{
    public static class PackageFactory
    {
        public static Package OpenPackage(string path) => OpenPackage(path, null);

        public static Package OpenPackage(string path, JsonSerializerOptions options) =>
            new Package(path, Package.Read(path), options);
    }
}
