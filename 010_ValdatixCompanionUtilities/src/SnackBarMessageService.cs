namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Holds queue of messages to be shown in snackbar
    /// </summary>
    public class SnackBarMessageService
    {
        /// <summary>
        /// Message queue
        /// </summary>
        private readonly SnackBarMessageQueue m_queue;

        /// <summary>
        /// Initializes a new instance of the <see cref="SnackBarMessageService" /> class.
        /// </summary>
        /// <param name="queue">The queue.</param>
        public SnackBarMessageService(SnackBarMessageQueue queue)
        {
            m_queue = queue;
        }

        /// <summary>
        /// Occurs when snack bar message added.
        /// </summary>
        public event Action? SnackBarMessageAdded;

        /// <summary>
        /// Adds simple message
        /// </summary>
        /// <param name="message">Message to be shown</param>
        public void Add(string message)
        {
            // A plain message has no action, so no button is shown with it.
            Add(message, null, null);
        }

        /// <summary>
        /// Adds a new message to the queue, which will be shown to user
        /// </summary>
        /// <param name="message">Message to be shown</param>
        /// <param name="actionContent">Action content. If null then undo button will not be shown</param>
        /// <param name="action">Action to be performed</param>
        public void Add(string message, string? actionContent, Action? action)
        {
            // The message is queued before the event fires, so handlers can dequeue it straight
            // away. The queue is not locked; adding from several threads needs outside
            // synchronisation.
            m_queue.Enqueue(new SnackBarMessage
            {
                Message = message,
                ActionContent = actionContent,
                Action = action
            });

            // The event carries no data; handlers read the shared queue passed to the constructor.
            SnackBarMessageAdded?.Invoke();
        }
    }
}
