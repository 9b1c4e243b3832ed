/*
 * Supplies the current operating-system account name as the user id, read once at construction.
 */
using System;

namespace DRATELIO.Common.Tracking
{
	public class DefaultUserInformationProvider : IUserInformationProvider
	{
		public DefaultUserInformationProvider()
		{
			UserId = Environment.UserName;
		}

		public string UserId { get; }

	}
}
