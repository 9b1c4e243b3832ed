using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Interface;

/// <summary>
/// Display settings of the device that audiometries take over; null means no setting.
/// </summary>
public interface IDeviceConfiguration
{
    bool? ShowEarSidesInterchanged { get; }

    AudiogramSymbolSetEnum? SymbolSet { get; }

    DisplayTypeEnum? DisplayType { get; }

    BCLineStyleEnum? BoneLineStyle { get; }
}
