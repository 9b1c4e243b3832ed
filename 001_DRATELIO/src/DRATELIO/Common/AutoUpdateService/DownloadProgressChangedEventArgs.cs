/*
 * Reports download progress as byte counts.
 */
namespace DRATELIO.Common.AutoUpdateService;

public record DownloadProgressChangedEventArgs(long BytesReceived, long TotalBytesToReceive)
{
	/// <summary>
	/// A negative total gives 0 and a zero total gives 100; otherwise the result is truncated, so 1
	/// of 3 bytes gives 33.
	/// </summary>
	public int ProgressPercentage => TotalBytesToReceive switch
	{
		< 0 => 0,
		0 => 100,
		_ => (int)(100 * BytesReceived / TotalBytesToReceive)
	};
}
