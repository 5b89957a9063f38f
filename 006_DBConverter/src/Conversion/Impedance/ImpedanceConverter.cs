/*
 * Turns one measurement header row into the impedance results it holds, picking tympanogram,
 * reflex decay and Eustachian tube tests from the header's Wandler text. The constructor validates
 * the inputs and derives two things from the device name: whether the session is supported, and
 * the TouchTymp flag that is passed to the intact ETF converter. ConvertImpedanceMeasurements
 * loads the ImpLeist rows for the measurement id. For each test present, it queries the ImpKurv
 * rows of one Typ code, wraps them in a NumberCruncher and hands that to the matching converter.
 * The ETF path chains two converters over one digit string, with the perforated one continuing
 * where the intact one stopped.
 */
using System.Collections.Generic;
using System.Data;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML.Structure;
using DRATELIO.SybeNo.Class;
using DratelioDatabase;
using DratelioDatabase.Class;
using DratelioDatabase.Enums;
using DBConverter.Enums;
using DBConverter.Properties;
using DBHandlers;
using System;

namespace DBConverter.Conversion.Impedance
{
  public class ImpedanceConverter
  {
    #region constructor

    private readonly DratelioDb m_dratelioDb;
    private readonly DataRow m_headInfoOfMeasurement;
    /// <summary>
    /// True for TouchTymp and for any name containing Mi44; unlike the support check, it does not
    /// exclude Mi44H names.
    /// </summary>
    private readonly bool m_isTouchTymp;
    /// <summary>
    /// 
    /// </summary>
    /// <param name="headInfoOfMeasurement">not ValueType.</param>
    /// <exception cref="ArgumentException">Resources.DB10.</exception>
    public ImpedanceConverter(DratelioDb dratelioDb, DataRow headInfoOfMeasurement, string deviceName)
    {
      // Throws after logging when the database is missing or the first table of the row's DataSet
      // has no rows.
      if (null == dratelioDb || 0 == headInfoOfMeasurement?.Table.DataSet.Tables[0].Rows.Count)
      {
        var ae = new ArgumentException(Resources.DB10);
        MessageLogger.Log(LogLevel.Error, this, Resources.DB10, null);
        throw ae;
      }
      
      this.m_dratelioDb = dratelioDb;
      this.m_headInfoOfMeasurement = headInfoOfMeasurement;

      // The constructor does not refuse unsupported devices; it only records the outcome in
      // IsNotSupportedSession.
      this.IsNotSupportedSession = IsNotSupported(deviceName);
      this.m_isTouchTymp = deviceName.Contains(DeviceNames.TouchTymp) || deviceName.Contains(DeviceNames.Mi44);
    }



    #endregion constructor

    #region properties

    public bool IsNotSupportedSession { get; }
    #endregion properties
  

    #region protected
    /// <summary>
    /// Names are matched by substring, so a name containing Mi44H passes only if it also contains
    /// one of the other three names; rejected names are logged and give true.
    /// </summary>
    protected bool IsNotSupported(string deviceName)
    {
      if (!(deviceName.Contains(DeviceNames.EasyTymp) ||
            deviceName.Contains(DeviceNames.TouchTymp) ||
            deviceName.Contains(DeviceNames.GenericTympanometer) ||
            (deviceName.Contains(DeviceNames.Mi44) && !deviceName.Contains(DeviceNames.Mi44H))))
      {

        MessageLogger.Log(LogLevel.Error, this.GetType(), $"Measure done with {deviceName} will be not converted.");
        return true;
      }
      return false;
    }



    /// <summary>
    /// Only the first three characters of the trimmed Wandler text are checked, so "TYM-L ETF-RL"
    /// is a tympanogram but "ETF-R TYM-L" is not; Substring throws when the text is shorter than
    /// three characters.
    /// </summary>
    protected bool IsTympanogram()
    {
      return this.m_headInfoOfMeasurement.GetValue(ColumnName.Wandler).ToString().Trim().Substring(0, 3).Contains(ImpedanceType.TYM.ToString());

    }

    /// <summary>
    /// Returns null when the trimmed Bemerk text has fewer than two characters, otherwise whether
    /// it starts with "#X"; the caller compares with true, so null counts as no reflexes.
    /// </summary>
    protected bool? ExistReflexes()
    {
      var reflexes = m_headInfoOfMeasurement.GetValue(ColumnName.Bemerk).ToString();
      reflexes = reflexes.Trim();
      return 2 > reflexes.Length ? (bool?)null : (reflexes.Substring(0, 2) == "#X");
    }

    /// <summary>
    /// Only an ETF session is checked; the HGLi column must read exactly "True" after trimming,
    /// with matching case.
    /// </summary>
    protected bool IsETFIntact()
    {
      if (this.IsETF())
      {
        var isETFIntact = this.m_headInfoOfMeasurement.GetValue(ColumnName.HGLi).ToString(); return "True" == isETFIntact.Trim();
      }
      return false;
    }

    /// <summary>
    /// Same check, on the HGRe column, for the perforated-eardrum test.
    /// </summary>
    protected bool IsETFPerforated()
    {
      if (this.IsETF())
      {
        var isETFPerforated = this.m_headInfoOfMeasurement.GetValue(ColumnName.HGRe).ToString(); return "True" == isETFPerforated.Trim();
      }
      return false;
    }

    /// <summary>
    /// Unlike IsTympanogram, DEC and ETF may appear anywhere in the Wandler text.
    /// </summary>
    protected bool IsDecay()
    {
      return this.m_headInfoOfMeasurement.GetValue(ColumnName.Wandler).ToString().Contains(ImpedanceType.DEC.ToString());

    }

    protected bool IsETF()
    {
      return this.m_headInfoOfMeasurement.GetValue(ColumnName.Wandler).ToString().Contains(ImpedanceType.ETF.ToString());
    }

    #endregion protected

    #region public

    /// <summary>
    /// Converts the Impedance file with all parts
    /// </summary>
    /// <returns></returns>
    public IEnumerable<IImpedanceMeasurements> ConvertImpedanceMeasurements()
    {
      // The body is an iterator, so nothing here runs, the database queries included, until the
      // caller starts enumerating; results come in the order tympanogram, decay, then up to two
      // ETF items.
      var idMeasurement = this.m_headInfoOfMeasurement.GetValue(ColumnName.IdMessen).ToString();
      
      // ImpLeist rows for this measurement are loaded once and shared by the tympanogram and ETF
      // paths; the decay path does not use them.
      var rawDataImpedance = m_dratelioDb.GetRawData(DbfName.ImpLeist, DbaseDbHandler.SqlStringFactory.Equal(ColumnName.IdMessen.ToString(), idMeasurement, true));
      var createDate = this.m_headInfoOfMeasurement.GetCreateDateTime();


      if (IsTympanogram())
      {
        yield return ConvertTympMeasurement(idMeasurement, createDate, rawDataImpedance);
      }

      if (IsDecay())
      {
        yield return ConvertDecay(idMeasurement, createDate);
      }

      if (IsETF())
      {
        foreach(var item in ConvertETFMeasurement(idMeasurement, createDate, rawDataImpedance))
        yield return item;
      }

    }

    /// <summary>
    /// Converts the reflex decay measurement.
    /// </summary>
    /// <param name="idMeasurement"></param>
    /// <param name="createDate"></param>
    /// <returns></returns>
    protected IImpedanceMeasurements ConvertDecay(string idMeasurement, DateTime createDate)
    {
      // Decay curves are the ImpKurv rows of this measurement whose Typ is DVAL.
      string whereClauseDecay = DbaseDbHandler.SqlStringFactory.And(
          DbaseDbHandler.SqlStringFactory.Equal(ColumnName.IdMessen.ToString(), idMeasurement, true),
          DbaseDbHandler.SqlStringFactory.Equal(ColumnName.Typ.ToString(), "DVAL", true));

      var rawDataKurves = m_dratelioDb.GetRawData(DbfName.ImpKurv, whereClauseDecay);
      var numberCruncher = new NumberCruncher(this.m_headInfoOfMeasurement, rawDataKurves);
      var decayConverter = new DecayConverter(numberCruncher, this.m_headInfoOfMeasurement);

      return new ImpedanceMeasurements
      {
        CreateDate = createDate,
        ReflexDecayList = decayConverter.ConvertDecay()
      };
    }
    
    protected IImpedanceMeasurements ConvertTympMeasurement(string idMeasurement, DateTime createDate, DataSet rawDataImpedance)
    {
      // Tympanogram curves use Typ TVAL; reflexes are read only when ExistReflexes is true, from
      // Typ RVAL rows with a fresh NumberCruncher.
      string whereClauseTymp = DbaseDbHandler.SqlStringFactory.And(
        DbaseDbHandler.SqlStringFactory.Equal(ColumnName.IdMessen.ToString(), idMeasurement, true),
        DbaseDbHandler.SqlStringFactory.Equal(ColumnName.Typ.ToString(), "TVAL", true));


      var rawDataKurves = m_dratelioDb.GetRawData(DbfName.ImpKurv, whereClauseTymp);
      var numberCruncher = new NumberCruncher(this.m_headInfoOfMeasurement, rawDataKurves);
      var tympanogramConverter = new TympanogramConverter(numberCruncher, rawDataImpedance);

      var impedanceMeasurement = new ImpedanceMeasurements
      {
        CreateDate = createDate,
        TympanogramList = tympanogramConverter.ConvertTympanograms(this.m_headInfoOfMeasurement)
      };

      if (true == this.ExistReflexes())
      {
        whereClauseTymp = DbaseDbHandler.SqlStringFactory.And(
          DbaseDbHandler.SqlStringFactory.Equal(ColumnName.IdMessen.ToString(), idMeasurement, true),
          DbaseDbHandler.SqlStringFactory.Equal(ColumnName.Typ.ToString(), "RVAL", true));


        rawDataKurves = m_dratelioDb.GetRawData(DbfName.ImpKurv, whereClauseTymp);
        numberCruncher = new NumberCruncher(this.m_headInfoOfMeasurement, rawDataKurves);
        var reflexConverter = new ReflexesConverter(numberCruncher, this.m_headInfoOfMeasurement, rawDataImpedance);
        impedanceMeasurement.ReflexList = reflexConverter.ConvertReflexes();
      }

      return impedanceMeasurement;
    }

    protected IEnumerable<IImpedanceMeasurements> ConvertETFMeasurement(string idMeasurement, DateTime createDate, DataSet rawDataImpedance)
    {
      string whereClauseETF = DbaseDbHandler.SqlStringFactory.And(
        DbaseDbHandler.SqlStringFactory.Equal(ColumnName.IdMessen.ToString(), idMeasurement, true),
        DbaseDbHandler.SqlStringFactory.Equal(ColumnName.Typ.ToString(), "EVAL", true));

      // Typ EVAL selects the curve rows, and one NumberCruncher feeds both ETF converters.
      var rawDataKurves = m_dratelioDb.GetRawData(DbfName.ImpKurv, whereClauseETF);
      var numberCruncher = new NumberCruncher(this.m_headInfoOfMeasurement, rawDataKurves);
      // Holds what the intact converter leaves unread, so the perforated converter continues in
      // the same digit string.
      string remainingNumbers = string.Empty; // Needed for ETF2.

      // ETF Intakt & ETF Perforiert
      if (this.IsETFIntact())
      {
        var etfIntactConverter = new ETFIntactConverter(numberCruncher, this.m_headInfoOfMeasurement, rawDataImpedance, this.m_isTouchTymp);
        yield return new ImpedanceMeasurements
        {
          CreateDate = createDate,
          ETF1List = etfIntactConverter.ConvertETF1()
        };
        // Runs only when the consumer asks for the next item; if enumeration stops after the ETF1
        // result, the perforated part is never converted.
        remainingNumbers = etfIntactConverter.RemainingNumbers;
      }

      if (this.IsETFPerforated())
      {
        // Without an intact result, or when it left nothing, the perforated converter starts at
        // the beginning of the catenated rows; an empty string there makes its constructor throw.
        if (remainingNumbers.IsNullOrEmpty())
        {
          remainingNumbers = numberCruncher.GetCatenatedNumbers();
        }

        var etfPerforatedConverter = new ETFPerforatedConverter(remainingNumbers, this.m_headInfoOfMeasurement);
        yield return new ImpedanceMeasurements
        {
          CreateDate = createDate,
          ETF2List = etfPerforatedConverter.ConvertETF2()
        };
      }

    }
    #endregion public
  }
}
