namespace Valdatix.Companion.Declarations.Interfaces;

/// <summary>
/// Tracking interface.
/// </summary>
public interface ITracker : IDisposable
{
    /// <summary>
    /// Gets the user identifier.
    /// </summary>
    string UserId { get; }

    /// <summary>
    /// Gets the session identifier.
    /// </summary>
    string? SessionId { get; }

    /// <summary>
    /// Tracks a regular event.
    /// </summary>
    /// <param name="action">The action.</param>
    /// <param name="category">The category.</param>
    /// <param name="label">The label.</param>
    /// <param name="value">The value.</param>
    /// <param name="nonInteraction">A value indicating whether actions should be reported as non-interaction events.</param>
    /// <param name="customProperties">The custom properties.</param>
    void TrackEvent(
        string action,
        string category,
        string label,
        int? value = null,
        bool nonInteraction = false,
        IEnumerable<(string Key, string Value)>? customProperties = null);

    /// <summary>
    /// Tracks a trace event.
    /// </summary>
    /// <param name="message">The message.</param>
    void TrackTrace(string message);

    /// <summary>
    /// Tracks an exception.
    /// </summary>
    /// <param name="exception">The exception.</param>
    /// <param name="isFatal">A value indicating whether the exception is fatal.</param>
    void TrackException(Exception exception, bool isFatal = false);

    /// <summary>
    /// Tracks the application exit.
    /// </summary>
    void TrackApplicationExit();

    /// <summary>
    /// Flushes the telemetry client.
    /// </summary>
    void Flush();
}
