namespace Valdatix.Companion.Declarations.Interfaces;

/// <summary>
/// Collection serializer.
/// </summary>
/// <typeparam name="T">The data type.</typeparam>
public interface ICollectionSerializer<T>
{
    /// <summary>
    /// Occurs when an error occurs during the serialization or deserialization of the collection.
    /// </summary>
    event ErrorEventHandler? ErrorOccurred;

    /// <summary>
    /// Serializes a collection.
    /// </summary>
    /// <param name="data">The collection.</param>
    /// <returns>The serialized data.</returns>
    Task<byte[]> Serialize(IEnumerable<T> data);

    /// <summary>
    /// Deserializes a byte array containing the serialized collection.
    /// </summary>
    /// <param name="content">The byte array.</param>
    /// <returns>The deserialized collection.</returns>
    Task<IEnumerable<T>> Deserialize(byte[] content);
}
