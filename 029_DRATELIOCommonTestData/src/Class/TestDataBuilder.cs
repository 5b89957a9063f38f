/*
 * Single builder facade that implements every measurement builder interface and forwards each call
 * to one inner builder held in m_builderObject. Initialize<T> must be called first: it picks or
 * creates the inner builder for the requested measurement type and starts a new test data object
 * on it. Calls made before that throw InvalidOperationException, and so does any call whose
 * interface the current inner builder does not implement. AddDeviceInformation and the Laerm tone
 * method probe the inner builder against several interfaces in a fixed order. GetTestData returns
 * the result from the inner builder.
 */
using System;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.Laerm;
using DRATELIO.Common.TestData.Oae;
using DRATELIO.Common.TestData.Abr;

namespace DRATELIO.Common.TestData.Class
{
  [Serializable]
  public class TestDataBuilder : ITestDataBuilder, IImpedanceBuilder, ITestDataProvider, IAudiometryBuilder,
    ILaermBuilder, IOaeBuilder, IAbrBuilder
  {
    /// <summary>
    /// The one inner builder every call is routed to; it is null until Initialize&lt;T&gt; succeeds
    /// and is set back to null when Initialize&lt;T&gt; is given an unknown type.
    /// </summary>
    private ITestDataProvider m_builderObject;

    /// <summary>
    /// Wraps the naming function in a NameProvider and then runs the other constructor.
    /// </summary>
    public TestDataBuilder(Func<ITestData, string> nameFunc, ILogger logger = null) : this(new NameProvider(nameFunc),
                                                                                            logger)
    {
    }

    public TestDataBuilder(INameProvider nameProvider, ILogger logger = null)
    {
      m_nameProvider = nameProvider;
      m_logger       = logger;
    }

    /// <summary>
    /// The explicit interface versions of AddDeviceInformation all run the public
    /// AddDeviceInformation, which returns this facade, so chained calls stay on the facade.
    /// </summary>
    IAbrBuilder IAbrBuilder.AddDeviceInformation(DeviceInformation deviceInformation)
    {
      return AddDeviceInformation(deviceInformation);
    }

    /// <summary>
    /// Delegating methods like this one return whatever the inner builder returns, so a chained
    /// call continues on the inner builder and not on this facade. GetBuilder throws first if the
    /// inner builder is not of the requested interface.
    /// </summary>
    public IAbrBuilder AddAbrItems(DRATELIO.Common.TestData.Abr.AuditoryBrainstemResponse[] abrItems)
    {
      return GetBuilder<IAbrBuilder>().AddAbrItems(abrItems);
    }

    /// <inheritdoc />
    IAudiometryBuilder IAudiometryBuilder.AddDeviceInformation(DeviceInformation deviceInformation)
    {
      return AddDeviceInformation(deviceInformation);
    }

    /// <inheritdoc />
    public IAudiometryBuilder AddToneAudiometryItems(Tone[] toneAudiometryItems)
    {
      return GetBuilder<IAudiometryBuilder>().AddToneAudiometryItems(toneAudiometryItems);
    }

    /// <inheritdoc />
    public IAudiometryBuilder AddSpeechAudiometryItems(Speech[] speechAudiometryItems)
    {
      return GetBuilder<IAudiometryBuilder>().AddSpeechAudiometryItems(speechAudiometryItems);
    }

    /// <inheritdoc />
    public IAudiometryBuilder AddQuickSinAudiometryItems(QuickSin[] quickSinAudiometryItems)
    {
      return GetBuilder<IAudiometryBuilder>().AddQuickSinAudiometryItems(quickSinAudiometryItems);
    }

    /// <inheritdoc />
    public IAudiometryBuilder AddSisiAudiometryItems(Sisi[] sisiAudiometryItems)
    {
      return GetBuilder<IAudiometryBuilder>().AddSisiAudiometryItems(sisiAudiometryItems);
    }

    /// <inheritdoc />
    public IAudiometryBuilder AddAblbAudiometryItems(Ablb[] ablbAudiometryItems)
    {
      return GetBuilder<IAudiometryBuilder>().AddAblbAudiometryItems(ablbAudiometryItems);
    }

    /// <inheritdoc />
    public IAudiometryBuilder AddMlbAudiometryItems(Mlb[] mlbAudiometryItems)
    {
      return GetBuilder<IAudiometryBuilder>().AddMlbAudiometryItems(mlbAudiometryItems);
    }

    /// <inheritdoc />
    public IAudiometryBuilder AddToneDecayAudiometryItems(ToneDecay[] toneDecayAudiometryItems)
    {
      return GetBuilder<IAudiometryBuilder>().AddToneDecayAudiometryItems(toneDecayAudiometryItems);
    }

    /// <inheritdoc />
    public IAudiometryBuilder AddLangenbeckAudiometryItems(Langenbeck[] langenbeckAudiometryItems)
    {
      return GetBuilder<IAudiometryBuilder>().AddLangenbeckAudiometryItems(langenbeckAudiometryItems);
    }

    /// <inheritdoc />
    public IAudiometryBuilder AddPureToneAverages(PureToneAverages pureToneAverages)
    {
      return GetBuilder<IAudiometryBuilder>().AddPureToneAverages(pureToneAverages);
    }

    /// <inheritdoc />
    /// <summary>Create a new TestData object providing the corresponding Builder object based on the generic parameter</summary>
    public ITestDataBuilder Initialize<T>(DateTimeOffset createDate = new DateTimeOffset()) where T : IMeasurements
    {
      // Each branch reuses the current inner builder when it already has the requested concrete
      // type and otherwise creates a new one with the stored name provider and logger. The result
      // of its Initialize(createDate) becomes the new inner builder. For example, calling it twice
      // with IAudiometryMeasurements keeps the same AudiometryBuilder and starts fresh data on it.
      if(typeof (T) == typeof (IImpedanceMeasurements))
        m_builderObject = (m_builderObject as ImpedanceBuilder ?? new ImpedanceBuilder(m_nameProvider, m_logger)).
                          Initialize(createDate);
      else if(typeof (T) == typeof (ILaermMeasurements))
        m_builderObject = (m_builderObject as LaermBuilder ?? new LaermBuilder(m_nameProvider, m_logger)).
                          Initialize(createDate);
      else if(typeof (T) == typeof (IAudiometryMeasurements))
        m_builderObject = (m_builderObject as AudiometryBuilder ?? new AudiometryBuilder(m_nameProvider, m_logger)).
                          Initialize(createDate);
      else if(typeof (T) == typeof (IOaeMeasurements))
        m_builderObject = (m_builderObject as OaeBuilder ?? new OaeBuilder(m_nameProvider, m_logger)).
                          Initialize(createDate);
      else if(typeof (T) == typeof (IAbrMeasurements))
        m_builderObject = (m_builderObject as AbrBuilder ?? new AbrBuilder(m_nameProvider, m_logger)).
                          Initialize(createDate);
      else
      {
        // Clearing the inner builder means every later call throws the not-initialized error until
        // Initialize<T> succeeds with a known type.
        m_builderObject = null;
        throw new InvalidOperationException(string.Format(DRATELIO.Common.TestData.Properties.Resources.IITDV_TDB_UnknownBuilder, typeof (T)));
      }

      return this;
    }

    /// <inheritdoc />
    public ITestDataBuilder AddDeviceInformation(DeviceInformation deviceInformation)
    {
      // This check is needed because TryGetBuilder swallows the exception for a missing builder,
      // so without it the code would reach the final throw, which calls GetType on the null inner
      // builder.
      if(m_builderObject == null)
        throw new InvalidOperationException(DRATELIO.Common.TestData.Properties.Resources.IITDV_TDB_TestObjectIsNull);

      IImpedanceBuilder iImpedanceBuilder;
      // The interfaces are tried in a fixed order: impedance, Laerm, audiometry, OAE, ABR. Only
      // the first one the inner builder implements receives the device information.
      if(TryGetBuilder<IImpedanceBuilder>(out iImpedanceBuilder))
      {
        iImpedanceBuilder.AddDeviceInformation(deviceInformation);
      }
      else
      {
        ILaermBuilder iLaermBuilder;
        if(TryGetBuilder<ILaermBuilder>(out iLaermBuilder))
        {
          iLaermBuilder.AddDeviceInformation(deviceInformation);
        }
        else
        {
          IAudiometryBuilder iAudiometryBuilder;
          if(TryGetBuilder<IAudiometryBuilder>(out iAudiometryBuilder))
          {
            iAudiometryBuilder.AddDeviceInformation(deviceInformation);
          }
          else
          {
            IOaeBuilder iOaeBuilder;
            if(TryGetBuilder<IOaeBuilder>(out iOaeBuilder))
            {
              iOaeBuilder.AddDeviceInformation(deviceInformation);
            }
            else
            {
              IAbrBuilder abrBuilder;
              if(TryGetBuilder<IAbrBuilder>(out abrBuilder))
              {
                abrBuilder.AddDeviceInformation(deviceInformation);
              }
              else
              {
                throw new InvalidOperationException(string.Format(DRATELIO.Common.TestData.Properties.Resources.IITDV_TDB_NoReferenceFound, m_builderObject.GetType()));
              }
            }
          }
        }
      }

      return this;
    }

    /// <inheritdoc />
    ILaermBuilder ILaermBuilder.AddToneAudiometryItems(Tone[] toneAudiometryItems)
    {
      // Explicit null check for the same reason as in AddDeviceInformation: the probes below hide
      // the missing-builder error.
      if(m_builderObject == null)
        throw new InvalidOperationException(DRATELIO.Common.TestData.Properties.Resources.IITDV_TDB_TestObjectIsNull);

      ILaermBuilder iLaermBuilder;
      // A Laerm builder takes the tone items first; only if the inner builder is not one does the
      // audiometry builder get them, and any other inner builder throws.
      if(TryGetBuilder<ILaermBuilder>(out iLaermBuilder))
      {
        iLaermBuilder.AddToneAudiometryItems(toneAudiometryItems);
      }
      else
      {
        IAudiometryBuilder iAudiometryBuilder;
        if(TryGetBuilder<IAudiometryBuilder>(out iAudiometryBuilder))
        {
          iAudiometryBuilder.AddToneAudiometryItems(toneAudiometryItems);
        }
        else
        {
          throw new InvalidOperationException(string.Format(DRATELIO.Common.TestData.Properties.Resources.IITDV_TDB_NoReferenceFound, m_builderObject.GetType()));
        }
      }

      // Unlike the delegating methods, this one returns the facade rather than the inner builder's
      // result.
      return this;
    }

    public ITestData GetTestData()
    {
      // Every inner builder implements ITestDataProvider, so this only throws when Initialize<T>
      // has not succeeded.
      return (GetBuilder<ITestDataProvider>()).GetTestData();
    }

    /// <summary>
    /// Returns the inner builder cast to T. It throws one message when there is no inner builder
    /// and another, naming the actual and requested types, when the inner builder does not
    /// implement T.
    /// </summary>
    private T GetBuilder<T>() where T : ITestDataProvider
    {
      if(m_builderObject != null)
      {
        if(m_builderObject is T)
          return (T) m_builderObject;
      }
      else
        throw new InvalidOperationException(DRATELIO.Common.TestData.Properties.Resources.IITDV_TDB_TestObjectIsNull);

      throw new InvalidOperationException(string.Format(DRATELIO.Common.TestData.Properties.Resources.IITDV_TDB_InvalidBuilderObject, m_builderObject.GetType(), typeof(T)));
    }

    /// <summary>
    /// Turns GetBuilder's exceptions into a false result with builder set to default, so callers
    /// can probe several interfaces in turn. The catch takes any exception, not only the two
    /// GetBuilder throws.
    /// </summary>
    private bool TryGetBuilder<T>(out T builder) where T : ITestDataProvider
    {
      try
      {
        builder = GetBuilder<T>();
        return true;
      }
      catch
      {
        builder = default(T);
        return false;
      }
    }

    /// <inheritdoc />
    IImpedanceBuilder IImpedanceBuilder.AddDeviceInformation(DeviceInformation deviceInformation)
    {
      return AddDeviceInformation(deviceInformation);
    }

    /// <inheritdoc />
    public IImpedanceBuilder AddETF1Items(ETF1[] etf1Items)
    {
      // The impedance methods forward to the inner builder in the same way and throw unless it
      // implements IImpedanceBuilder.
      return GetBuilder<IImpedanceBuilder>().AddETF1Items(etf1Items);
    }

    /// <inheritdoc />
    public IImpedanceBuilder AddETF2Items(ETF2[] etf2Items)
    {
      return GetBuilder<IImpedanceBuilder>().AddETF2Items(etf2Items);
    }

    /// <inheritdoc />
    public IImpedanceBuilder AddReflexDecayItems(ReflexDecay[] reflexDecay)
    {
      return GetBuilder<IImpedanceBuilder>().AddReflexDecayItems(reflexDecay);
    }

    /// <inheritdoc />
    public IImpedanceBuilder AddReflexItems(Reflex[] reflexItems)
    {
      return GetBuilder<IImpedanceBuilder>().AddReflexItems(reflexItems);
    }

    /// <inheritdoc />
    public IImpedanceBuilder AddTympanogramItems(Tympanogram[] tympanogramItems)
    {
      return GetBuilder<IImpedanceBuilder>().AddTympanogramItems(tympanogramItems);
    }

    /// <inheritdoc />
    ILaermBuilder ILaermBuilder.AddDeviceInformation(DeviceInformation deviceInformation)
    {
      return AddDeviceInformation(deviceInformation);
    }

    /// <inheritdoc />
    public ILaermBuilder AddLaerm(LaermBase laerm)
    {
      return GetBuilder<ILaermBuilder>().AddLaerm(laerm);
    }

    /// <inheritdoc />
    IOaeBuilder IOaeBuilder.AddDeviceInformation(DeviceInformation deviceInformation)
    {
      return AddDeviceInformation(deviceInformation);
    }

    /// <inheritdoc />
    public IOaeBuilder AddOaeItems(OtoacousticEmission[] oaeItems)
    {
      return GetBuilder<IOaeBuilder>().AddOaeItems(oaeItems);
    }

    /// <summary>
    /// Kept only so Initialize&lt;T&gt; can hand them to each inner builder it creates.
    /// </summary>
    private readonly INameProvider   m_nameProvider;
    private readonly ILogger         m_logger;
  }

  /// <summary>
  /// Generic variant that fixes the measurement type through T, so callers start new data with
  /// CreateNewTestData instead of Initialize&lt;T&gt;. It adds no state of its own.
  /// </summary>
  [Serializable]
  [Obsolete("Legacy support only. Use non-generic TestDataBuilder instead!")]
  public class
    TestDataBuilder<T> : TestDataBuilder where T : IMeasurements
  {
    #region ctor

    public TestDataBuilder(Func<ITestData, string> nameFunc,
                           ILogger logger = null) : this(new NameProvider(nameFunc), logger)
    {
    }

    public TestDataBuilder(INameProvider nameProvider, ILogger logger = null) : base(nameProvider, logger)
    {
    }

    #endregion

    /// <summary>
    /// Calls GetTestData on each read, so it throws the same errors before CreateNewTestData has
    /// run.
    /// </summary>
    public ITestData TestData => GetTestData();

    /// <summary>
    /// Runs Initialize&lt;T&gt; with this class's T and returns this typed instance for chaining.
    /// </summary>
    public TestDataBuilder<T> CreateNewTestData(DateTimeOffset createDate = default(DateTimeOffset))
    {
      Initialize<T>(createDate);
      return this;
    }
  }
}
