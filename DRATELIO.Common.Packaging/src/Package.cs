/*
 * Holds a zip archive in memory as a map from entry name to JSON text. Read loads every entry, the
 * public methods query and change the map, and Dispose writes the map back only if something
 * changed. Write always creates a new archive, so Dispose writes to a temporary file and then
 * swaps it in for the original.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.Json;

namespace DRATELIO.Common.Packaging
{
    /// <summary>
    /// A zip file holding one JSON entry per key; changes are written back when it is disposed.
    /// </summary>
    public class Package : IDisposable
    {
        private readonly Dictionary<string, string> m_entries;
        private readonly JsonSerializerOptions m_options;
        private bool m_changed;

        internal Package(string path, Dictionary<string, string> entries, JsonSerializerOptions options)
        {
            Path = path;
            m_entries = entries;
            m_options = options ?? new JsonSerializerOptions();
        }

        public string Path { get; }

        public bool ContainsEntry(string key) => m_entries.ContainsKey(key);

        /// <summary>
        /// Throws KeyNotFoundException for a missing key, so check ContainsEntry first.
        /// </summary>
        public T GetEntry<T>(string key) => JsonSerializer.Deserialize<T>(m_entries[key], m_options);

        public void AddOrUpdateEntry<T>(string key, T value)
        {
            m_entries[key] = JsonSerializer.Serialize(value, m_options);
            m_changed = true;
        }

        /// <summary>
        /// Remove returns false for an absent key, and |= keeps any earlier change, so removing a
        /// missing key neither clears nor sets the flag.
        /// </summary>
        public void RemoveEntry(string key) => m_changed |= m_entries.Remove(key);

        internal static Dictionary<string, string> Read(string path)
        {
            var entries = new Dictionary<string, string>();
            using (var archive = ZipFile.OpenRead(path))
            {
                foreach (var entry in archive.Entries)
                {
                    using (var reader = new StreamReader(entry.Open()))
                        entries[entry.FullName] = reader.ReadToEnd();
                }
            }

            return entries;
        }

        internal static void Write(string path, Dictionary<string, string> entries)
        {
            using (var archive = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                foreach (var entry in entries)
                {
                    using (var writer = new StreamWriter(archive.CreateEntry(entry.Key).Open()))
                        writer.Write(entry.Value);
                }
            }
        }

        public void Dispose()
        {
            if (!m_changed)
                return;

            // Any existing .tmp file is deleted first because ZipFile.Open in Create mode fails on
            // an existing file. The original file is replaced only after the new archive is
            // complete.
            var temporaryPath = Path + ".tmp";
            File.Delete(temporaryPath);
            Write(temporaryPath, m_entries);
            File.Delete(Path);
            File.Move(temporaryPath, Path);
            m_changed = false;
        }
    }
}
