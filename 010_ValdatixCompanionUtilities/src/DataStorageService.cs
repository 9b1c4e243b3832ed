/*
 * Base for services that keep one typed object under EntryKey in the shared DataStore. Load falls
 * back to GetDefaultData when the entry is missing or cannot be read.
 */
using DRATELIO.Common.Logging.Interface;

namespace Valdatix.Companion.Utilities;

public abstract class DataStorageService<T> where T : class, new()
{
    private readonly DataStore m_dataStore;

    protected abstract string EntryKey { get; }
    
    protected abstract T GetDefaultData();
    protected DataStorageService(DataStoreConfiguration configuration, ILogger logger)
    {
        m_dataStore = DataStore.GetOrCreateInstance(configuration, logger);
    }

    protected T Load()
    {
        // GetDefaultData runs on every Load, even when the entry exists.
        return m_dataStore.Read(EntryKey, GetDefaultData());
    }

    protected void Save(T content)
    {
        m_dataStore.Write(EntryKey, content);
    }
}
