using Valdatix.Companion.Declarations.Exceptions;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// JSON serializer for subject collection
    /// </summary>
    /// <seealso cref="ICollectionSerializer{TData}" />
    public class JsonCollectionSerializer : ICollectionSerializer<Subject>
    {
        /// <summary>
        /// Session password. It can be changed at anytime, which in this case encrypted and serialized data will not be loaded further on, since password will be different key is different too.
        /// </summary>
        private const string m_password = "<data-encryption-password>";

        /// <summary>
        /// Holds the cryptography provider
        /// </summary>
        private readonly Cryptography m_cryptography;

        /// <summary>
        /// Options for serializer
        /// </summary>
        private readonly JsonSerializerOptions m_options = new() { WriteIndented = true };

        /// <summary>
        /// Holds the serializer current version
        /// </summary>
        private const int m_currentJsonRootVersion = 2;

        /// <summary>
        /// Initializes a new instance of the <see cref="JsonCollectionSerializer" /> class.
        /// </summary>
        public JsonCollectionSerializer()
        {
            m_cryptography = new Cryptography();
        }

        /// <inheritdoc />
        public event ErrorEventHandler? ErrorOccurred;

        /// <inheritdoc />
        public Task<byte[]> Serialize(IEnumerable<Subject> data)
        {
            // Failures are reported through ErrorOccurred and an empty byte array is returned
            // instead of a faulted task, so callers must treat an empty result as a failed save.
            return Task.Run(() =>
            {
                try
                {
                    // Version is not set here, so the saved root carries the default version of 0.
                    var content = JsonSerializer.SerializeToUtf8Bytes(new JsonRoot
                    {
                        SubjectList = data.ToList()
                    }, m_options);
                    return m_cryptography.Encrypt(content, m_password);
                }
                catch (Exception ex)
                {
                    RaiseErrorOccurred(ex);
                    return Array.Empty<byte>();
                }
            });
        }

        /// <inheritdoc />
        public Task<IEnumerable<Subject>> Deserialize(byte[] content)
        {
            return Task.Run(() =>
            {
                JsonRoot? root;
                try
                {
                    // Data encrypted under a different password fails here and is reported as an
                    // error with an empty list, not thrown.
                    var decryptedData = m_cryptography.Decrypt(content, m_password);
                    root = JsonSerializer.Deserialize<JsonRoot>(decryptedData, m_options);
                }
                catch (Exception ex)
                {
                    RaiseErrorOccurred(ex);
                    return Enumerable.Empty<Subject>();
                }

                // Only a file written with a newer version than this code knows is rejected; this
                // exception is thrown rather than reported through ErrorOccurred, so it faults the
                // returned task.
                if (root?.Version > m_currentJsonRootVersion)
                {
                    throw new OutdatedVersionException();
                }

                // A JSON literal null deserializes to a null root and yields an empty list.
                return root?.SubjectList ?? Enumerable.Empty<Subject>();
            });
        }

        /// <summary>
        /// Raises the <see cref="ErrorOccurred"/> event.
        /// </summary>
        /// <param name="exception">The exception.</param>
        private void RaiseErrorOccurred(Exception exception)
        {
            ErrorOccurred?.Invoke(this, new ErrorEventArgs(exception));
        }

        /// <summary>
        /// Json root class
        /// </summary>
        private class JsonRoot
        {
            /// <summary>
            /// Gets or sets the version.
            /// </summary>
            [JsonInclude]
            public int Version { get; set; }

            /// <summary>
            /// Gets or sets the subject list
            /// </summary>
            [JsonInclude]
            public IEnumerable<Subject> SubjectList { get; set; } = Enumerable.Empty<Subject>();

            /// <summary>
            /// Gets or sets the create date.
            /// </summary>
            [JsonInclude]
            public DateTime CreateDate { get; set; } = DateTime.Now;

            /// <summary>
            /// Gets or sets the name of the device.
            /// </summary>
            [JsonInclude]
            public string? DeviceName { get; set; } = Environment.MachineName;
        }
    }
}
