/*
 * Source of the raw user identifier, which the collector hashes before sending.
 */
namespace DRATELIO.Common.Tracking
{
	public interface IUserInformationProvider
	{
		string UserId { get; }
	}
}
