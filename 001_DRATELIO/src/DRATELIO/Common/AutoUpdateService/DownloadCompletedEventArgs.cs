/*
 * Carries a finished download's outcome: cancellation flag, error and location.
 */
using System;

namespace DRATELIO.Common.AutoUpdateService;

public record DownloadCompletedEventArgs(bool Cancelled, Exception Error, string Location);
