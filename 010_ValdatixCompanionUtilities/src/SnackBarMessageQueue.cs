namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Queue for storing messages to be shown in snackbar
    /// </summary>
    public class SnackBarMessageQueue : Queue<SnackBarMessage>
    {
    }

    /// <summary>
    /// Message to be shown in snackbar
    /// </summary>
    public class SnackBarMessage
    {
        /// <summary>
        /// Message to be shown
        /// </summary>
        public string? Message { get; set; }

        /// <summary>
        /// If message contains some option which can be done, hten it's text goes in this property
        /// </summary>
        public string? ActionContent { get; set; }

        /// <summary>
        /// Action to be executed if user clicks to button with <see cref="ActionContent"/>
        /// </summary>
        public Action? Action { get; set; }
    }
}
