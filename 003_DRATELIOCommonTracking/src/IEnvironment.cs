/*
 * Describes the host device, operating system and display; the collector copies the device type,
 * OS name and version, and screen size into its context.
 */
namespace DRATELIO.Common.Tracking
{
	public interface IEnvironment
	{
		string DeviceType { get; }
		string Name { get; }
		string Version { get; }
		string CharacterSet { get; }
		string LanguageCode { get; }
		uint ScreenColorDepth { get; }
		uint ScreenHeight { get; }
		uint ScreenWidth { get; }
		uint ViewportHeight { get; }
		uint ViewportWidth { get; }
	}
}
