/*
 * Process-wide store that keeps entries as JSON inside a package file at the configured path,
 * creating an empty package when no file exists. Each Read or Write opens the package anew under
 * one lock, so calls from several threads run one at a time. Failures are logged and then turned
 * into defaults or dropped rather than thrown.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.Packaging;

namespace Valdatix.Companion.Utilities;

internal class DataStore
{
    private readonly DataStoreConfiguration m_configuration;
    private readonly ILogger m_logger;
    private readonly object m_lock = new();
    private readonly JsonSerializerOptions m_jsonSerializerOptions;

    private DataStore(DataStoreConfiguration configuration, ILogger logger)
    {
        m_jsonSerializerOptions = new JsonSerializerOptions();
        // The Version converter lets entries with System.Version values round-trip through JSON.
        m_jsonSerializerOptions.Converters.Add(new VersionJsonConverter());
        
        m_configuration = configuration;
        m_logger = logger;

        EnsureFile();
    }

    private static DataStore Instance { get; set; }

    public static DataStore GetOrCreateInstance(DataStoreConfiguration configuration, ILogger logger)
    {
        // Only the first call's configuration and logger are used; later calls return that same
        // instance whatever they pass.
        return Instance ?? (Instance = new DataStore(configuration, logger));
    }

    public T Read<T>(string entryKey, T defaultContent) where T : class, new()
    {
        try
        {
            lock (m_lock)
            {
                using var package = PackageFactory.OpenPackage(m_configuration.Path, m_jsonSerializerOptions);

                if (!package.ContainsEntry(entryKey))
                    return defaultContent;

                return package.GetEntry<T>(entryKey);
            }
        }
        catch (Exception exception)
        {
            // Any exception while opening or reading is logged and answered with the caller's
            // default.
            m_logger.LogError(GetType(), $"An error occured trying to read entry from package with key = '{entryKey}'", exception);

            return defaultContent;
        }
    }

    public void Write<T>(string entryKey, T content) where T : class, new()
    {
        try
        {
            lock (m_lock)
            {
                using var package = PackageFactory.OpenPackage(m_configuration.Path, m_jsonSerializerOptions);

                // Null content removes the entry, so writing null is how an entry is cleared.
                if (content == null)
                {
                    package.RemoveEntry(entryKey);
                }
                else
                {
                    package.AddOrUpdateEntry(entryKey, content);
                }
            }
        }
        catch (Exception exception)
        {
            m_logger.LogError(GetType(), $"Could not store entry to package with key = '{entryKey}'", exception);
        }
    }

    private void EnsureFile()
    {
        if (File.Exists(m_configuration.Path))
        {
            return;
        }

        // This runs only when no file exists, so an existing file is never overwritten when the
        // store is created.
        FluentPackageCreator.Initialize(true, m_jsonSerializerOptions).Save(m_configuration.Path);
    }
}
