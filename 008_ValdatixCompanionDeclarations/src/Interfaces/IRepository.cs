namespace Valdatix.Companion.Declarations.Interfaces;

/// <summary>
/// Base repository interface.
/// </summary>
/// <typeparam name="TKey">The key type.</typeparam>
/// <typeparam name="TValue">The value type.</typeparam>
public interface IRepository<in TKey, TValue>
    where TKey : IEquatable<TKey>
    where TValue : class
{
    /// <summary>
    /// Returns all items.
    /// </summary>
    /// <returns>The items.</returns>
    IEnumerable<TValue> GetAll();

    /// <summary>
    /// Returns a single item by its unique identification key.
    /// </summary>
    /// <param name="id">The unique key by which the value is identified.</param>
    /// <returns>A value.</returns>
    TValue? Get(TKey id);

    /// <summary>
    /// Adds the passed value to the repository.
    /// </summary>
    /// <param name="entity">The value to add.</param>
    void Add(TValue entity);

    /// <summary>
    /// Updates the passed value.
    /// </summary>
    /// <param name="entity">The value to update.</param>
    /// <returns>The updated value or null if not updated.</returns>
    TValue? Update(TValue entity);

    /// <summary>
    /// Deletes the specified item by its key.
    /// </summary>
    /// <param name="id">The key by which the item can be identified.</param>
    /// <returns>True if item was found and deleted.</returns>
    bool Delete(TKey id);

    /// <summary>
    /// Deletes all items.
    /// </summary>
    void DeleteAll();
}
