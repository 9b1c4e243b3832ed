/*
 * Device transfer exceptions, each with a fixed localized message read from Strings when the
 * exception is constructed; only FetchFilesException can wrap an inner exception.
 */
using Valdatix.Companion.Translations;

namespace Valdatix.Companion.Declarations.Exceptions;

public class DeviceIsLockedException() : Exception(Strings.DeviceTransfer_ErrorMessage_DeviceIsInUse);

public class DeviceDataException() : Exception(Strings.DeviceUpload_ErrorMessage_DataOnDevice);

public class FetchFilesException(Exception? innerException = null) : Exception(Strings.DeviceService_Error_ReadingFilesFailed, innerException);

public class OutdatedVersionException() : Exception(Strings.Message_OutdatedVersion);
