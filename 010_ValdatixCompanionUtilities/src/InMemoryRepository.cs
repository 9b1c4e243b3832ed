using Valdatix.Companion.Declarations.Interfaces;
namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Generic in-memory repository
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class InMemoryRepository<T> : IRepository<Guid, T>
        where T : class
    {
        /// <summary>
        /// Holds the dictionary
        /// </summary>
        private readonly Dictionary<Guid, T> m_dictionary = new();

        /// <summary>
        /// Holds the key functioin which converts value to keys
        /// </summary>
        private readonly Func<T, Guid> m_keyFunc;

        /// <summary>
        /// Initializes a new instance of the <see cref="InMemoryRepository{T}" /> class.
        /// </summary>
        /// <param name="keyFunc">The function that returns key of entity</param>
        public InMemoryRepository(Func<T, Guid> keyFunc)
        {
            // The key function is applied on every Add and Update, so it must return the same Guid
            // for the same entity each time.
            m_keyFunc = keyFunc;
        }

        /// <inheritdoc />
        public IEnumerable<T> GetAll()
        {
            // This returns the live value collection; changing the repository while a caller
            // enumerates it throws.
            return m_dictionary.Values;
        }

        /// <inheritdoc />
        public T? Get(Guid id)
        {
            return m_dictionary.GetValueOrDefault(id);
        }

        /// <inheritdoc />
        public void Add(T entity)
        {
            // Add throws if an entity with the same key is already stored; use Update to replace.
            m_dictionary.Add(m_keyFunc(entity), entity);
        }

        /// <inheritdoc />
        public T Update(T entity)
        {
            var key = m_keyFunc(entity);
            // Update inserts when the key is absent, so it also works as an upsert.
            m_dictionary[key] = entity;
            return entity;
        }

        /// <inheritdoc />
        public bool Delete(Guid id)
        {
            return m_dictionary.Remove(id);
        }

        /// <inheritdoc />
        public void DeleteAll()
        {
            m_dictionary.Clear();
        }
    }
}
