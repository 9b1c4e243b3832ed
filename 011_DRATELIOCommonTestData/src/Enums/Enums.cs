/*
 * Value sets for ear side, outcome, audiogram display, threshold method, conduction and similar
 * record settings. Most of them start with Undefined or None, so an unset field, whose default is
 * zero, reads as no choice made.
 */
namespace DRATELIO.Common.TestData.Enums;

public enum EarSide { Undefined, Right, Left, Both, Binaural }

public enum MeasurementStatus { Undefined, Pass, Fail, Incomplete }

/// <summary>
/// None and Undefined are separate values here; None is zero and therefore the default.
/// </summary>
public enum ToneAudiometryStatus { None, Undefined, Heard, NotHeard }

public enum DisplayTypeEnum { Undefined, OneAudiogram, TwoAudiograms, Table, Screening, Threshold }

public enum AudiogramSymbolSetEnum { Undefined, Standard, International, US }

public enum BCLineStyleEnum { Undefined, None, Solid, Dashed }

public enum ThresholdMethodEnum { Undefined, Manual, Screening, HughsonWestlake, SecondaryManual }

public enum SubMeasurementTypesEnum { Undefined, HL }

public enum InputTypesEnum { Undefined }

public enum ConductionTypes { Undefined, AC, IP, BC }

public enum TransducerType { Undefined }

/// <summary>
/// ConditionEnum, LevelUnit and StimulusType have a real value at zero, so an unset field reads as
/// Unaided, HL or PureTone.
/// </summary>
public enum ConditionEnum { Unaided }

public enum LevelUnit { HL }

public enum PulseTypeEnum { Undefined }

public enum SinScoringMethod { Undefined }

public enum SinResult { Undefined }

public enum StimulusType { PureTone }

public enum ReflexMode { Undefined }

public enum AbrStimulusType { Undefined }

public enum ReasonForIncompleteOutcome { Undefined }

public enum DeviceEnum { Undefined }

public enum CalibrationStandard { None }

public enum ReasonNotScreened { Undefined, Absent, Refused, Other }
