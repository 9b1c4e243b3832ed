/*
 * A single object stands in for every measurement-kind builder interface and passes each call to
 * one inner builder that Initialize picks by the measurement interface type. Initialize must run
 * first. It reuses the inner builder when it already has the matching class and otherwise creates
 * one that shares the name provider and logger. The Add methods cast the inner builder to the
 * requested interface through GetBuilder, which throws InvalidOperationException when no builder
 * is set or the interface is not implemented. AddDeviceInformation and the explicit Laerm tone and
 * average methods instead probe several interfaces in a fixed order with TryGetBuilder.
 * GetTestData returns the record of whichever inner builder is current.
 */
using System;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Abr;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.Laerm;
using DRATELIO.Common.TestData.Oae;
using DRATELIO.Common.TestData.XML;
using DRATELIO.Common.TestData.XML.Structure;

namespace DRATELIO.Common.TestData.Class
{
  [Serializable]
  public class TestDataBuilder : ITestDataBuilder, IImpedanceBuilder, ITestDataProvider, IAudiometryBuilder, ILaermBuilder, IOaeBuilder, IAbrBuilder
  {
    /// <summary>
    /// The current inner builder. It is null until Initialize succeeds and is reset to null when
    /// Initialize gets an unknown type. The expression-bodied Add methods return whatever the inner
    /// builder returns, not this object, so a fluent chain continues on the inner builder.
    /// </summary>
    private ITestDataProvider m_builderObject;
    /// <summary>
    /// Handed to each inner builder that Initialize creates.
    /// </summary>
    private readonly INameProvider m_nameProvider;
    private readonly ILogger m_logger;

    ///<inheritdoc />
    public IAbrBuilder AddAbrItems(AuditoryBrainstemResponse[] abrItems) => this.GetBuilder<IAbrBuilder>().AddAbrItems(abrItems);

    ///<inheritdoc />
    public IAudiometryBuilder AddToneAudiometryItems(Tone[] toneAudiometryItems) => this.GetBuilder<IAudiometryBuilder>().AddToneAudiometryItems(toneAudiometryItems);

    ///<inheritdoc />
    public IAudiometryBuilder AddSpeechAudiometryItems(Speech[] speechAudiometryItems) => this.GetBuilder<IAudiometryBuilder>().AddSpeechAudiometryItems(speechAudiometryItems);

    ///<inheritdoc />
    public IAudiometryBuilder AddSinAudiometryItems(Sin[] sinAudiometryItems) => this.GetBuilder<IAudiometryBuilder>().AddSinAudiometryItems(sinAudiometryItems);

    ///<inheritdoc />
    public IAudiometryBuilder AddQuickSinAudiometryItems(QuickSin[] quickSinAudiometryItems) => this.GetBuilder<IAudiometryBuilder>().AddQuickSinAudiometryItems(quickSinAudiometryItems);

    ///<inheritdoc />
    public IAudiometryBuilder AddSisiAudiometryItems(Sisi[] sisiAudiometryItems) => this.GetBuilder<IAudiometryBuilder>().AddSisiAudiometryItems(sisiAudiometryItems);

    ///<inheritdoc />
    public IAudiometryBuilder AddAblbAudiometryItems(Ablb[] ablbAudiometryItems) => this.GetBuilder<IAudiometryBuilder>().AddAblbAudiometryItems(ablbAudiometryItems);

    ///<inheritdoc />
    public IAudiometryBuilder AddMlbAudiometryItems(Mlb[] mlbAudiometryItems) => this.GetBuilder<IAudiometryBuilder>().AddMlbAudiometryItems(mlbAudiometryItems);

    ///<inheritdoc />
    public IAudiometryBuilder AddToneDecayAudiometryItems(ToneDecay[] toneDecayAudiometryItems) => this.GetBuilder<IAudiometryBuilder>().AddToneDecayAudiometryItems(toneDecayAudiometryItems);

    ///<inheritdoc />
    public IAudiometryBuilder AddLangenbeckAudiometryItems(Langenbeck[] langenbeckAudiometryItems) => this.GetBuilder<IAudiometryBuilder>().AddLangenbeckAudiometryItems(langenbeckAudiometryItems);

    ///<inheritdoc />
    public IAudiometryBuilder AddPureToneAverages(PureToneAverages pureToneAverages) => this.GetBuilder<IAudiometryBuilder>().AddPureToneAverages(pureToneAverages);

    ///<inheritdoc />
    public IAudiometryBuilder AddHearingProtection(HearingProtection hearingProtection) => this.GetBuilder<IAudiometryBuilder>().AddHearingProtection(hearingProtection);

    ///<inheritdoc />
    IAbrBuilder IAbrBuilder.AddDeviceInformation(DeviceInformation deviceInformation) => this.AddDeviceInformation(deviceInformation);

    ///<inheritdoc />
    IAudiometryBuilder IAudiometryBuilder.AddDeviceInformation(DeviceInformation deviceInformation) => this.AddDeviceInformation(deviceInformation);

    ///<inheritdoc />
    IImpedanceBuilder IImpedanceBuilder.AddDeviceInformation(DeviceInformation deviceInformation) => this.AddDeviceInformation(deviceInformation);

    ///<inheritdoc />
    public IImpedanceBuilder AddETF1Items(ETF1[] etf1Items) => this.GetBuilder<IImpedanceBuilder>().AddETF1Items(etf1Items);

    ///<inheritdoc />
    public IImpedanceBuilder AddETF2Items(ETF2[] etf2Items) => this.GetBuilder<IImpedanceBuilder>().AddETF2Items(etf2Items);

    ///<inheritdoc />
    public IImpedanceBuilder AddReflexDecayItems(ReflexDecay[] reflexDecay) => this.GetBuilder<IImpedanceBuilder>().AddReflexDecayItems(reflexDecay);

    ///<inheritdoc />
    public IImpedanceBuilder AddReflexItems(Reflex[] reflexItems) => this.GetBuilder<IImpedanceBuilder>().AddReflexItems(reflexItems);

    ///<inheritdoc />
    public IImpedanceBuilder AddTympanogramItems(Tympanogram[] tympanogramItems) => this.GetBuilder<IImpedanceBuilder>().AddTympanogramItems(tympanogramItems);

    ///<inheritdoc />
    ILaermBuilder ILaermBuilder.AddDeviceInformation(DeviceInformation deviceInformation) => this.AddDeviceInformation(deviceInformation);

    ///<inheritdoc />
    public ILaermBuilder AddLaerm(LaermBase laerm) => this.GetBuilder<ILaermBuilder>().AddLaerm(laerm);

    ///<inheritdoc />
    public IOaeBuilder AddOaeItems(OtoacousticEmission[] oaeItems) => this.GetBuilder<IOaeBuilder>().AddOaeItems(oaeItems);

    ///<inheritdoc />
    IOaeBuilder IOaeBuilder.AddDeviceInformation(DeviceInformation deviceInformation) => this.AddDeviceInformation(deviceInformation);

    /// <summary>
    /// Constructor of the test data builder.
    /// </summary>
    /// <param name="nameFunc">Function to get a file name for a test data instance.</param>
    /// <param name="logger">Logger instance to log.</param>
    public TestDataBuilder(Func<ITestData, string> nameFunc, ILogger logger = null) : this(new NameProvider(nameFunc), logger) { }

    /// <summary>
    /// Constructor of the test data builder.
    /// </summary>
    /// <param name="nameProvider">Nameprovider to generate unique file names.</param>
    /// <param name="logger">Logger instance to log.</param>
    public TestDataBuilder(INameProvider nameProvider, ILogger logger = null)
    {
      // Both values are only stored; they reach an inner builder only when Initialize creates one.
      this.m_nameProvider = nameProvider;
      this.m_logger = logger;
    }

    ///<inheritdoc cref="ITestDataBuilder.Initialize{T}(DateTimeOffset)"/>
    public ITestDataBuilder Initialize<T>(DateTimeOffset createDate = default) where T : IMeasurements
    {
      // T is compared with the exact interface types, so a derived interface or a class that
      // implements one of them does not match and ends in the throw branch.
      if (typeof(T) == typeof(IImpedanceMeasurements))
      {
        // If the current builder is already an ImpedanceBuilder, Initialize runs again on that
        // same instance; a builder of another kind is replaced. The value Initialize returns
        // becomes the stored builder.
        this.m_builderObject = (this.m_builderObject as ImpedanceBuilder ?? new ImpedanceBuilder(this.m_nameProvider, this.m_logger)).Initialize(createDate);
      }
      else if (typeof(T) == typeof(ILaermMeasurements))
      {
        this.m_builderObject = (this.m_builderObject as LaermBuilder ?? new LaermBuilder(this.m_nameProvider, this.m_logger)).Initialize(createDate);
      }
      else if (typeof(T) == typeof(IAudiometryMeasurements))
      {
        this.m_builderObject = (this.m_builderObject as AudiometryBuilder ?? new AudiometryBuilder(this.m_nameProvider, this.m_logger)).Initialize(createDate);
      }
      else if (typeof(T) == typeof(IOaeMeasurements))
      {
        this.m_builderObject = (this.m_builderObject as OaeBuilder ?? new OaeBuilder(this.m_nameProvider, this.m_logger)).Initialize(createDate);
      }
      else if (typeof(T) == typeof(IAbrMeasurements))
      {
        this.m_builderObject = (this.m_builderObject as AbrBuilder ?? new AbrBuilder(this.m_nameProvider, this.m_logger)).Initialize(createDate);
      }
      else
      {
        // The builder is cleared before throwing, so later Add calls fail with "No valid test data
        // instance" instead of writing into the previous record.
        this.m_builderObject = null;
        throw new InvalidOperationException($"Unknown test data class type: {typeof(T)}");
      }
      return this;
    }

    ///<inheritdoc/>
    public ITestDataBuilder AddDeviceInformation(DeviceInformation deviceInformation)
    {
      // This guard is needed before the probes: with no builder every probe fails, and the final
      // throw would call GetType on null.
      if (this.m_builderObject == null)
      {
        throw new InvalidOperationException("No valid test data instance.");
      }

      // Probes run in the order impedance, Laerm, audiometry, OAE, ABR. The first interface the
      // inner builder implements wins, so a builder implementing several receives only that one
      // call.
      if (this.TryGetBuilder(out IImpedanceBuilder impedanceBuilder))
      {
        // The inner builder's return value is ignored and this object is returned, unlike the
        // forwarding Add methods.
        impedanceBuilder.AddDeviceInformation(deviceInformation);
      }
      else if (this.TryGetBuilder(out ILaermBuilder laermBuilder))
      {
        laermBuilder.AddDeviceInformation(deviceInformation);
      }
      else if (this.TryGetBuilder(out IAudiometryBuilder audioBuilder))
      {
        audioBuilder.AddDeviceInformation(deviceInformation);
      }
      else if (this.TryGetBuilder(out IOaeBuilder oaeBuilder))
      {
        oaeBuilder.AddDeviceInformation(deviceInformation);
      }
      else if (this.TryGetBuilder(out IAbrBuilder abrBuilder))
      {
        abrBuilder.AddDeviceInformation(deviceInformation);
      }
      else
      {
        // Reached only when the inner builder implements none of the five interfaces.
        throw new InvalidOperationException($"Unsupported selected builder: {this.m_builderObject.GetType()}");
      }

      return this;
    }

    ///<inheritdoc />
    ILaermBuilder ILaermBuilder.AddToneAudiometryItems(Tone[] toneAudiometryItems)
    {
      // Explicit ILaermBuilder version. Tone items go to a Laerm builder when one is set and
      // otherwise fall back to an audiometry builder, so the call works in either mode; both paths
      // return this object.
      if (this.m_builderObject == null)
      {
        throw new InvalidOperationException("No valid test data instance.");
      }

      ILaermBuilder laermBuilder;
      if (this.TryGetBuilder(out laermBuilder))
      {
        laermBuilder.AddToneAudiometryItems(toneAudiometryItems);
        return this;
      }

      // Fallback for audiometry mode: the audiometry builder's own AddToneAudiometryItems is
      // called.
      IAudiometryBuilder dataBuilder;
      if (this.TryGetBuilder(out dataBuilder))
      {
        dataBuilder.AddToneAudiometryItems(toneAudiometryItems);
        return this;
      }

      // Reached when the builder is set but is neither a Laerm nor an audiometry builder.
      throw new InvalidOperationException($"Cannot add item: Unsupported builder type: {this.m_builderObject.GetType()}");
    }

    ///<inheritdoc />
    ILaermBuilder ILaermBuilder.AddPureToneAverages(PureToneAverages pureToneAverages)
    {
      // Uses the same Laerm-then-audiometry fallback as the tone version above, this time for
      // pure-tone averages.
      if (this.m_builderObject == null)
      {
        throw new InvalidOperationException("No valid test data instance.");
      }

      ILaermBuilder laermBuilder;
      if (this.TryGetBuilder(out laermBuilder))
      {
        laermBuilder.AddPureToneAverages(pureToneAverages);
        return this;
      }

      IAudiometryBuilder builder;
      if (this.TryGetBuilder(out builder))
      {
        builder.AddPureToneAverages(pureToneAverages);
        return this;
      }

      throw new InvalidOperationException($"Cannot add item: Unsupported builder type: {this.m_builderObject.GetType()}");
    }

    ///<inheritdoc />
    public ITestData GetTestData()
    {
      // This fails only when no builder is set, because the field's declared type is already
      // ITestDataProvider.
      return this.GetBuilder<ITestDataProvider>().GetTestData();
    }

    /// <summary>
    /// Casts the current builder to T. It throws InvalidOperationException when none is set or when
    /// the builder does not implement T.
    /// </summary>
    private T GetBuilder<T>() where T : ITestDataProvider
    {
      if (this.m_builderObject == null)
      {
        throw new InvalidOperationException("No valid test data instance.");
      }

      if (this.m_builderObject is T builder)
      {
        return builder;
      }

      throw new InvalidOperationException($"Unsupported selected builder: {this.m_builderObject.GetType()}");
    }

    /// <summary>
    /// Turns GetBuilder's exceptions into false. Because every exception type is caught, a missing
    /// builder also just gives false.
    /// </summary>
    private bool TryGetBuilder<T>(out T builder) where T : ITestDataProvider
    {
      try
      {
        builder = this.GetBuilder<T>();
        return true;
      }
      catch
      {
        // The out parameter must be assigned on every path; for an interface type T, default is
        // null.
        builder = default;
        return false;
      }
    }
  }
}
