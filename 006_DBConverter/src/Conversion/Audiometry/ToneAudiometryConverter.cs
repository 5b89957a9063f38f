/*
 * Turns the stored rows of one pure-tone audiometry record into Tone and Langenbeck measurement
 * objects, grouped into AudiometryMeasurements sets. Rows are first sorted into left, right and
 * binaural lists by SplitSideDependentData. The constructor then splits each ear's rows into HL2
 * (automatic), Langenbeck and remaining manual lists. ConvertAudiometryMeasurements converts every
 * list, stamps each result with a threshold method, and groups the results by that method. Hearing
 * loss averages are computed from the tones for the MA 33 or read from the remark text for the MA
 * 4x devices.
 */
using DBConverter.Enums;
using DBConverter.Properties;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DBConverter.Class;
using DRATELIO.Common.TestData.XML.Structure;

namespace DBConverter.Conversion.Audiometry
{
  /// <summary>
  /// Holds the per-ear row lists built once in the constructor; every later conversion only reads
  /// them.
  /// </summary>
  public class ToneAudiometryConverter : AudiometryConverterBase
  {
    #region Fields

    /// <summary>
    /// After construction this holds only the left rows that are neither HL2 nor Langenbeck,
    /// because the constructor assigns it twice and the second split keeps just the remainder.
    /// </summary>
    private readonly IList<DataRow> m_leftMeasurementManualDataRows;

    private readonly IList<DataRow> m_rightMeasurementManualDataRows;

    /// <summary>
    /// Left rows recognised as HL2 (automatic) tests; they are later tagged with the
    /// device-dependent threshold method from GetThresholdMethod.
    /// </summary>
    private readonly IList<DataRow> m_leftMeasurementHl2DataRows;

    private readonly IList<DataRow> m_rightMeasurementHl2DataRows;

    /// <summary>
    /// Left rows whose SignalRt value starts with the Langenbeck identifier; they are converted
    /// into a single Langenbeck object instead of tones.
    /// </summary>
    private readonly IList<DataRow> m_leftMeasurementLangenbeckDataRows;

    private readonly IList<DataRow> m_rightMeasurementLangenbeckDataRows;

    /// <summary>
    /// Compared against the trimmed Report column to detect HL2 rows.
    /// </summary>
    private const string m_hl2Identifier = "HL2";

    /// <summary>
    /// Prefix of the SignalRt column that marks a Langenbeck row.
    /// </summary>
    private const string m_langenbeckIdentifier = "G";

    /// <summary>
    /// Trimmed Report value that marks a binaural row in SplitSideDependentData.
    /// </summary>
    private const string m_binauralIdentifier = "B";

    #endregion

    #region Constructor

    /// <summary>
    /// The six per-ear lists are assigned only when HasSupportedMeasurement is true and stay null
    /// otherwise, so every method that reads them must run behind that check, as Convert does.
    /// </summary>
    public ToneAudiometryConverter( DataRow headInfoOfMeasurement, DataSet rawDataToneMeasurement ) : base( headInfoOfMeasurement, rawDataToneMeasurement )
    {
      // Device names are compared without regard to case, so a stored name that differs only in
      // case still sets these flags.
      IsMa33 = string.Equals( DratelioDatabase.Class.DeviceNames.Ma33, DeviceName, StringComparison.CurrentCultureIgnoreCase );
      IsMa4x = string.Equals( DratelioDatabase.Class.DeviceNames.Ma41, DeviceName, StringComparison.CurrentCultureIgnoreCase )
               || string.Equals( DratelioDatabase.Class.DeviceNames.Ma42, DeviceName, StringComparison.CurrentCultureIgnoreCase );

      // The order matters: Langenbeck splitting only sees rows that SplitHl2 left as manual, so an
      // HL2 row whose signal starts with the Langenbeck prefix stays in the HL2 list.
      if( HasSupportedMeasurement )
      {
        (m_leftMeasurementHl2DataRows, m_leftMeasurementManualDataRows) = SplitHl2( LeftMeasurementDataRows );
        (m_rightMeasurementHl2DataRows, m_rightMeasurementManualDataRows) = SplitHl2( RightMeasurementDataRows );

        (m_leftMeasurementLangenbeckDataRows, m_leftMeasurementManualDataRows) = SplitLangenbeck( m_leftMeasurementManualDataRows );
        (m_rightMeasurementLangenbeckDataRows, m_rightMeasurementManualDataRows) = SplitLangenbeck( m_rightMeasurementManualDataRows );
      }
    }

    #endregion

    #region Properties

    private bool IsMa33 { get; }

    private bool IsMa4x { get; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Devices that report true get the high frequencies appended to the available frequency lists,
    /// and their tones may end up with the extended display type.
    /// </summary>
    public bool SupportsHighFrequencies()
    {
      return string.Equals( DratelioDatabase.Class.DeviceNames.Ma55, DeviceName, StringComparison.CurrentCultureIgnoreCase )
             || string.Equals( DratelioDatabase.Class.DeviceNames.Ma42, DeviceName, StringComparison.CurrentCultureIgnoreCase );
    }

    /// <summary>
    /// Controls whether converted tones get AvailableHwFrequencies; for every other device that
    /// property stays null.
    /// </summary>
    public bool SupportsHughsonWestlake()
    {
      return string.Equals( DratelioDatabase.Class.DeviceNames.Ma33, DeviceName, StringComparison.CurrentCultureIgnoreCase );
    }

    /// <summary>
    /// For an MA 33 with configured average frequencies the averages are calculated from the given
    /// tones. For MA 4x devices they are parsed from the remark column. An MA 33 with an empty
    /// frequency setting falls through to PureToneAverages.Null, because IsMa4x is false for it.
    /// </summary>
    private PureToneAverages GetPureToneAverages( IList<Tone> tones )
    {
      if( IsMa33 && Ma33Settings.PtaFrequencies.Any() )
      {
        return PtaExtensions.GetCalculatedPureToneAverages( tones, Ma33Settings.PtaFrequencies );
      }

      if( IsMa4x )
      {
        return ConvertPureToneAverages();
      }

      return PureToneAverages.Null;
    }

    /// <summary>
    /// A row counts as HL2 when its Report is "HL2", or when the right flag is set and the left
    /// level is 2, or when the left flag is set and the right level is 2. Because &amp;&amp; binds
    /// tighter than ||, each flag is paired only with the opposite ear's level. The flag columns
    /// must hold booleans for the casts to succeed.
    /// </summary>
    private (IList<DataRow> hl2DataRows, IList<DataRow> manualDataRows) SplitHl2( IEnumerable<DataRow> dataRows )
    {
      var hl2DataRows = new List<DataRow>();
      var manualDataRows = new List<DataRow>();

      foreach( var dataRow in dataRows )
      {
        if( m_hl2Identifier == dataRow.GetValue( DratelioDatabase.Enums.ColumnName.Report )
                              .ToString()
                              .Trim()
            || (bool)dataRow.GetValue( DratelioDatabase.Enums.ColumnName.FlgRt )
            && dataRow.GetValueAsInt( DratelioDatabase.Enums.ColumnName.PegelBl ) == 2
            || (bool)dataRow.GetValue( DratelioDatabase.Enums.ColumnName.FlgBl )
            && dataRow.GetValueAsInt( DratelioDatabase.Enums.ColumnName.PegelRt ) == 2 )
        {
          hl2DataRows.Add( dataRow );
        }
        else
        {
          manualDataRows.Add( dataRow );
        }
      }

      return (hl2DataRows, manualDataRows);
    }

    /// <summary>
    /// Only the SignalRt column is tested, even for rows from the left ear list.
    /// </summary>
    private (IList<DataRow> langenbeckDataRows, IList<DataRow> manualDataRows) SplitLangenbeck( IEnumerable<DataRow> dataRows )
    {
      var langenbeckDataRows = new List<DataRow>();
      var manualDataRows = new List<DataRow>();

      foreach( var dataRow in dataRows )
      {
        if( dataRow.GetValue( DratelioDatabase.Enums.ColumnName.SignalRt ).ToString().StartsWith( m_langenbeckIdentifier ) )
        {
          langenbeckDataRows.Add( dataRow );
        }
        else
        {
          manualDataRows.Add( dataRow );
        }
      }

      return (langenbeckDataRows, manualDataRows);
    }

    /// <summary>
    /// Every device name not listed here is accepted, including unknown or empty names.
    /// </summary>
    protected override bool VerifyDeviceTypeSupported()
    {
      if( string.Equals( DratelioDatabase.Class.DeviceNames.EasyTymp, DeviceName, StringComparison.CurrentCultureIgnoreCase ) ||
          string.Equals( DratelioDatabase.Class.DeviceNames.Mi44, DeviceName, StringComparison.CurrentCultureIgnoreCase ) ||
          string.Equals( DratelioDatabase.Class.DeviceNames.Mi44H, DeviceName, StringComparison.CurrentCultureIgnoreCase ) )
      {
        MessageLogger.Log( LogLevel.Error, GetType(), "Found a not supported tone audiometry measurement." );
        return false;
      }

      return true;
    }

    protected override bool VerifyMeasurementTypeSupported()
    {
      // Reads the first character of the Form column, so an empty Form value throws before the
      // switch runs.
      var form = HeadInfoOfMeasurement.GetValue( DratelioDatabase.Enums.ColumnName.Form ).ToString()[ 0 ];
      //check if measurement is supported by db converter.
      switch( form )
      {
        case 'H':
        case 'I':
        case 'T':
          return true;
        default:
          MessageLogger.Log( LogLevel.Error, GetType(), "Found a not supported tone audiometry measurement." );
          return false;
      }
    }

    /// <summary>
    /// A non-binaural row with both ear flags set goes into both the left and the right list, and a
    /// row with neither flag set is dropped. A binaural row is kept only when its two level values
    /// are equal according to object.Equals, so the boxed values must match in both type and value.
    /// </summary>
    protected override (IList<DataRow> LeftMeasurementDataRows, IList<DataRow> RightMeasurementDataRows, IList<DataRow>
      BinauralMeasurementDataRows) SplitSideDependentData( IEnumerable<DataRow> dataMeasurements )
    {
      var leftMeasurementDataRows = new List<DataRow>();
      var rightMeasurementDataRows = new List<DataRow>();
      var binauralMeasurementDataRows = new List<DataRow>();

      foreach( var dataRow in dataMeasurements )
      {
        if( m_binauralIdentifier != dataRow.GetValue( DratelioDatabase.Enums.ColumnName.Report ).ToString().Trim() )
        {
          if( (bool)dataRow.GetValue( DratelioDatabase.Enums.ColumnName.FlgRt ) )
          {
            rightMeasurementDataRows.Add( dataRow );
          }

          if( (bool)dataRow.GetValue( DratelioDatabase.Enums.ColumnName.FlgBl ) )
          {
            leftMeasurementDataRows.Add( dataRow );
          }
        }
        else
        {
          if( dataRow.GetValue( DratelioDatabase.Enums.ColumnName.PegelBl ).Equals( dataRow.GetValue( DratelioDatabase.Enums.ColumnName.PegelRt ) ) )
          {
            binauralMeasurementDataRows.Add( dataRow );
          }
          else
          {
            MessageLogger.Log( LogLevel.Error, this, "Binaural measurements with different levels are not supported!" );
          }
        }
      }

      return (leftMeasurementDataRows, rightMeasurementDataRows, binauralMeasurementDataRows);
    }

    /// <summary>
    /// The result order is always left, then right, then binaural. Grouping in
    /// ConvertAudiometryMeasurements keeps this order inside each group.
    /// </summary>
    private IEnumerable<Tone> Convert()
    {
      if( !HasSupportedMeasurement )
      {
        return Enumerable.Empty<Tone>();
      }

      return ConvertPerEarSide( EarSide.Left )
             .Concat( ConvertPerEarSide( EarSide.Right ) )
             .Concat( ConvertPerEarSide( EarSide.Binaural ) );
    }

    /// <summary>
    /// Undefined and Both are rejected with the DB10 message, because each call converts exactly
    /// one list set. The binaural side has no existence check here, since ConvertMeasurement
    /// already returns null for empty lists.
    /// </summary>
    private IEnumerable<Tone> ConvertPerEarSide( EarSide earSide )
    {
      if( EarSide.Undefined == earSide
          || EarSide.Both == earSide )
      {
        var message = Resources.ResourceManager.GetString( nameof( ErrorCodeEnum.DB10 ) );

        MessageLogger.Log( LogLevel.Error, this, message );
        throw new ArgumentException( message );
      }

      var existMeasurementDataRows = m_leftMeasurementManualDataRows.Any()
                                  || m_leftMeasurementHl2DataRows.Any()
                                  || m_leftMeasurementLangenbeckDataRows.Any();
      var existMeasurementDataRows2 = m_rightMeasurementManualDataRows.Any()
                                   || m_rightMeasurementHl2DataRows.Any()
                                   || m_rightMeasurementLangenbeckDataRows.Any();

      if( EarSide.Left == earSide && !existMeasurementDataRows
          || EarSide.Right == earSide && !existMeasurementDataRows2 )
      {
        return Enumerable.Empty<Tone>();
      }

      // The device-specific method applies only to HL2 rows; manual and Langenbeck rows are always
      // tagged Manual.
      var thresholdMethod = GetThresholdMethod();
      var resultList = new List<Tone>();
      switch( earSide )
      {
        case EarSide.Left:
          TryConvertAndAddMeasurements( earSide, ThresholdMethodEnum.Manual, resultList, m_leftMeasurementManualDataRows );
          TryConvertAndAddMeasurements( earSide, thresholdMethod, resultList, m_leftMeasurementHl2DataRows );
          // Langenbecks are also tagged Manual. ConvertAudiometryMeasurements tells them apart
          // from manual tones only because Langenbeck objects never get a Condition.
          TryConvertAndAddLangenbecks( earSide, ThresholdMethodEnum.Manual, resultList, m_leftMeasurementLangenbeckDataRows );
          break;
        case EarSide.Right:
          TryConvertAndAddMeasurements( earSide, ThresholdMethodEnum.Manual, resultList, m_rightMeasurementManualDataRows );
          TryConvertAndAddMeasurements( earSide, thresholdMethod, resultList, m_rightMeasurementHl2DataRows );
          TryConvertAndAddLangenbecks( earSide, ThresholdMethodEnum.Manual, resultList, m_rightMeasurementLangenbeckDataRows );
          break;
        case EarSide.Binaural:
          TryConvertAndAddMeasurements( earSide, ThresholdMethodEnum.Manual, resultList, BinauralMeasurementDataRows );
          break;
      }

      return resultList;
    }

    /// <summary>
    /// Only non-null results are kept, so a conduction type with no thresholds adds nothing to the
    /// list.
    /// </summary>
    private void TryConvertAndAddMeasurements( EarSide earSide, ThresholdMethodEnum thresholdMethod, IList<Tone> measurements,
                                               IList<DataRow> measurementDataRows )
    {
      var convertedMeasurements = GetConvertedMeasurements( earSide, measurementDataRows );

      foreach( var measurement in convertedMeasurements.Where( measurement => measurement != null ) )
      {
        measurement.ThresholdMethod = thresholdMethod;
        measurements.Add( measurement );
      }
    }

    private void TryConvertAndAddLangenbecks( EarSide earSide, ThresholdMethodEnum thresholdMethod, IList<Tone> measurements,
                                              IList<DataRow> measurementDataRows )
    {
      var measurement = ConvertLangenbeck( earSide, measurementDataRows );

      if( measurement != null )
      {
        measurement.ThresholdMethod = thresholdMethod;
        measurements.Add( measurement );
      }
    }

    /// <summary>
    /// Yields seven attempts from the same rows, one for each conduction and sub-measurement pair:
    /// HL for AC, IP, BC and FF, then FF with an undefined sub-type, then MCL and UCL without
    /// conduction. Because this is an iterator, each attempt runs only when the caller enumerates
    /// it.
    /// </summary>
    private IEnumerable<Tone> GetConvertedMeasurements( EarSide earSide, IList<DataRow> measurementDataRows )
    {
      foreach( var conductionType in new[] { ConductionTypes.AC, ConductionTypes.IP, ConductionTypes.BC, ConductionTypes.FF } )
      {
        yield return ConvertMeasurement( earSide, measurementDataRows, conductionType, SubMeasurementTypesEnum.HL );
      }

      yield return ConvertMeasurement( earSide, measurementDataRows, ConductionTypes.FF, SubMeasurementTypesEnum.Undefined );

      yield return ConvertMeasurement( earSide, measurementDataRows, ConductionTypes.None, SubMeasurementTypesEnum.MCL );
      yield return ConvertMeasurement( earSide, measurementDataRows, ConductionTypes.None, SubMeasurementTypesEnum.UCL );
    }

    /// <summary>
    /// Returns null for an empty row list or when the thresholds handler finds no thresholds.
    /// Otherwise the result always has a Condition value, which later marks it as a simple tone.
    /// </summary>
    private Tone ConvertMeasurement( EarSide earSide, IList<DataRow> dataRowsOfMeasurement, ConductionTypes conductionType,
                                     SubMeasurementTypesEnum subMeasurementType )
    {
      if( dataRowsOfMeasurement.IsNullOrEmpty() )
      {
        return null;
      }

      // Masking is derived from all rows of the list, not only from those that match this
      // conduction type, so every tone built from one list shares the same masking type.
      var signalTypeMasking = ConvertSignalTypeMasking( earSide, dataRowsOfMeasurement );
      var thresholdsHandler = new ThresholdsHandler( dataRowsOfMeasurement, earSide, conductionType, subMeasurementType, signalTypeMasking );

      // With no device name, the high frequencies are added only when some threshold lies above
      // the largest default frequency. With a device name, the device capability alone decides,
      // even if no threshold uses a high frequency.
      var displayedFrequencies = ( DeviceName.IsNullOrEmpty()
                                   ? thresholdsHandler.Thresholds.Any( t => t.Frequency > AudiometryDeviceSettingsViewModel.DefaultFrequencies.Max() )
                                   : SupportsHighFrequencies() )
            ? AudiometryDeviceSettingsViewModel.DefaultFrequencies.Concat( AudiometryDeviceSettingsViewModel.DefaultHighFrequencies )
            : AudiometryDeviceSettingsViewModel.DefaultFrequencies;

      if( thresholdsHandler.Thresholds.Any() )
      {
        // Condition is Discomfort only for the UCL attempt and Normal for every other attempt.
        return new Tone
        {
          AvailableAirFrequencies = displayedFrequencies.ToArray(),
          AvailableBoneFrequencies = displayedFrequencies.ToArray(),
          AvailableHwFrequencies = SupportsHughsonWestlake() ? displayedFrequencies.ToArray() : null,

          DratelioDBIDMessen = HeadInfoOfMeasurement.GetValue( DratelioDatabase.Enums.ColumnName.IdMessen ).ToString().Trim(),
          Condition = subMeasurementType == SubMeasurementTypesEnum.UCL ? ConditionEnum.Discomfort : ConditionEnum.Normal,
          ConductionTypes = conductionType,
          EarSide = earSide,
          MeasurementType = subMeasurementType,
          ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged,
          SymbolSet = SettingsManager.Get<GeneralSettings>().AudiogramSymbolSet,
          SignalTypeMasking = signalTypeMasking,
          Thresholds = thresholdsHandler.Thresholds.ToArray()
        };
      }

      return null;
    }

    /// <summary>
    /// Every Langenbeck row of one ear is merged into a single object, always recorded as air
    /// conduction HL. Null is returned when the list is empty or yields no thresholds.
    /// </summary>
    private Langenbeck ConvertLangenbeck( EarSide earSide, IList<DataRow> dataRowsOfMeasurement )
    {
      if( dataRowsOfMeasurement.IsNullOrEmpty() )
      {
        return null;
      }

      var signalTypeMasking = ConvertSignalTypeMasking( earSide, dataRowsOfMeasurement );
      var thresholdsHandler = new ThresholdsHandler( dataRowsOfMeasurement, earSide, ConductionTypes.AC, SubMeasurementTypesEnum.HL, signalTypeMasking );

      if( thresholdsHandler.Thresholds.Any() )
      {
        return new Langenbeck
        {
          DratelioDBIDMessen = HeadInfoOfMeasurement.GetValue( DratelioDatabase.Enums.ColumnName.IdMessen ).ToString().Trim(),
          ConductionTypes = ConductionTypes.AC,
          EarSide = earSide,
          MeasurementType = SubMeasurementTypesEnum.HL,
          ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged,
          SymbolSet = SettingsManager.Get<GeneralSettings>().AudiogramSymbolSet,
          SignalTypeMasking = signalTypeMasking,
          Thresholds = thresholdsHandler.Thresholds.ToArray()
        };
      }

      return null;
    }

    /// <summary>
    /// Unlike the other device checks, this one uses ==, which is an ordinal, case-sensitive
    /// comparison; only an exact Ma55 match gives SecondaryManual.
    /// </summary>
    private ThresholdMethodEnum GetThresholdMethod() => DeviceName == DratelioDatabase.Class.DeviceNames.Ma55
      ? ThresholdMethodEnum.SecondaryManual
      : ThresholdMethodEnum.HughsonWestlake;

    /// <summary>
    /// The narrow band check wins over everything else. For example, an Abgerk value of "x / 2"
    /// splits into "x " and " 2", the second part trims to "2", and the result is NB. Otherwise the
    /// result is WN when the opposite ear has a positive level sum, and Undefined when it does not.
    /// </summary>
    private InputTypesEnum ConvertSignalTypeMasking( EarSide earSide, IEnumerable<DataRow> dataRows )
    {
      var row = dataRows.ToArray();
      var isNarrowBand = row.Select( r => r.GetValue( DratelioDatabase.Enums.ColumnName.Abgerk )
                                           .ToString()
                                           .Split( '/' )
                                           .ElementAtOrDefault( 1 )
                                           ?.Trim() )
                            .Any( x => x == "2" );

      if( isNarrowBand )
      {
        return InputTypesEnum.NB;
      }

      if( !ExistMaskingValues( earSide, row ) )
      {
        return InputTypesEnum.Undefined;
      }

      return InputTypesEnum.WN;
    }

    /// <summary>
    /// Binaural rows never count as masked, so binaural tones can only get NB or Undefined masking.
    /// </summary>
    private bool ExistMaskingValues( EarSide earSide, IEnumerable<DataRow> dataRows )
    {
      if( EarSide.Binaural == earSide )
      {
        return false;
      }

      // Masking is detected from the level column of the opposite ear, which is looked up through
      // the extension methods on EarSide.
      var pegelSum = SumLevelValues( dataRows, earSide.ToOpposite().GetColumnNameLevel() );

      return 0 < pegelSum;
    }

    /// <summary>
    /// Missing or non-integer levels are logged with the DB02 warning and left out of the sum, so a
    /// list with no readable levels sums to 0 and reads as unmasked.
    /// </summary>
    private int SumLevelValues( IEnumerable<DataRow> measurements, DratelioDatabase.Enums.ColumnName pegel )
    {
      var result = 0;

      foreach( var dataRow in measurements )
      {
        var levelValueAsInt = dataRow.GetValueAsInt( pegel );

        if( !levelValueAsInt.HasValue )
        {
          MessageLogger.Log( LogLevel.Warn, this, Resources.ResourceManager.GetString( nameof( ErrorCodeEnum.DB02 ) ) );
        }
        else
        {
          result += levelValueAsInt.Value.CalculateLevel();
        }
      }

      return result;
    }

    /// <summary>
    /// Splits the remark on "dB" and then each piece on ':'. The part before the colon selects the
    /// side by its last character, and the part after it is parsed as an int. For example, "L:25dB
    /// R: 30dB" gives PhoneLeft 25 and PhoneRight 30, since int.TryParse accepts surrounding
    /// spaces. Pieces without a colon or a number are skipped, and a later match for the same side
    /// overwrites an earlier one.
    /// </summary>
    private PureToneAverages ConvertPureToneAverages()
    {
      var result = new PureToneAverages();
      var values = HeadInfoOfMeasurement.GetValue( DratelioDatabase.Enums.ColumnName.Bemerk ).ToString().Split( new[] { "dB" }, StringSplitOptions.RemoveEmptyEntries );
      foreach( var value in values )
      {
        var splits = value.Split( ':' );
        var possibleSide = splits.ElementAtOrDefault( 0 );
        if( possibleSide?.LastOrDefault() is 'L' )
        {
          if( int.TryParse( splits.ElementAtOrDefault( 1 ), out var pta ) )
          {
            result.PhoneLeft = pta;
          }
        }
        else if( possibleSide?.LastOrDefault() is 'R' )
        {
          if( int.TryParse( splits.ElementAtOrDefault( 1 ), out var pta ) )
          {
            result.PhoneRight = pta;
          }
        }
      }

      return result;
    }
    /// <summary>
    /// This is an iterator, so conversion runs only when enumeration starts and runs again on every
    /// new enumeration. At most four sets are yielded: manual tones, Hughson-Westlake tones,
    /// secondary manual tones (without averages) and Langenbecks. Empty groups are skipped.
    /// </summary>
    public override IEnumerable<IAudiometryMeasurements> ConvertAudiometryMeasurements()
    {
      var convertedMeasurements = Convert().ToArray();

      // Manual results that have a Condition are the tones from ConvertMeasurement; manual results
      // without one are the Langenbecks, which are picked up by the last query.
      var simpleTones = convertedMeasurements.Where( m => m.ThresholdMethod == ThresholdMethodEnum.Manual
                                                          && m.Condition.HasValue )
                                             .ToArray();

      if( simpleTones.Length != 0 )
      {
        // Display type is set per group: one high-frequency tone in a group switches the whole
        // group to Extended.
        UpdateDisplayType( simpleTones, simpleTones.HasHighFrequencies() );

        yield return new AudiometryMeasurements
        {
          ToneAudiometryList = simpleTones,
          PureToneAverages = GetPureToneAverages( simpleTones )
        };
      }

      var hlTones = convertedMeasurements.Where( m => m.ThresholdMethod == ThresholdMethodEnum.HughsonWestlake )
                                         .ToArray();

      if( hlTones.Length != 0 )
      {
        UpdateDisplayType( hlTones, hlTones.HasHighFrequencies() );

        yield return new AudiometryMeasurements
        {
          ToneAudiometryList = hlTones,
          PureToneAverages = GetPureToneAverages( hlTones )
        };
      }

      var secondaryManualTones = convertedMeasurements.Where( m => m.ThresholdMethod == ThresholdMethodEnum.SecondaryManual )
                                                      .ToArray();

      if( secondaryManualTones.Length != 0 )
      {
        UpdateDisplayType( secondaryManualTones, secondaryManualTones.HasHighFrequencies() );

        yield return new AudiometryMeasurements
        {
          ToneAudiometryList = secondaryManualTones
        };
      }

      var langenbecks = convertedMeasurements.Where( m => m.ThresholdMethod == ThresholdMethodEnum.Manual
                                                          && !m.Condition.HasValue )
                                             .ToArray();

      if( langenbecks.Length != 0 )
      {
        // Langenbecks always use the normal display type, whatever frequencies they contain.
        UpdateDisplayType( langenbecks, false );

        yield return new AudiometryMeasurements
        {
          LangenbeckAudiometryList = langenbecks.Cast<Langenbeck>().ToArray()
        };
      }
    }

    /// <summary>
    /// Changes the given tone objects in place, so the arrays already yielded or about to be
    /// yielded see the new display type.
    /// </summary>
    private void UpdateDisplayType( Tone[] tones, bool hasHighFrequencies )
    {
      tones.ForEach( t => t.DisplayType = hasHighFrequencies ? DisplayTypeEnum.Extended : DisplayTypeEnum.Normal );
    }

    #endregion
  }
}
