/*
 * Holds the audiometer calibration as a live XML tree and answers calibration queries against it.
 * Each Transducer element, keyed by its Output attribute, has Tone and Speech children whose
 * CalibrationData entries hold a CalibrationLevel per signal type, frequency or filter. A
 * per-output cache of setups mirrors each element's Type and Serial, and all free-field outputs
 * share one FreeFieldSetup instance. Load points the class at a root and refreshes the cache
 * through Import, and ApplyTransducerSetup writes the cache back to XML. Connect runs on the
 * hardware's ConnectionEstablished event and sets audiometerControl and supportedOutputs, so Load
 * and setup lookups need it to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.AudiometerCore.ResourceData;
using ZALNERO.Common.CommonTools.BitTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.XmlTools;
using FilterType = ZALNERO.Common.GeneralHardware.Audiometer.FilterType;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
  /// <summary>
  /// Represents calibration data.
  /// </summary>
  public sealed class CalibrationValues : ICalibrationValues, ICalibrationReader, ZALNERO.Common.GeneralHardware.ICalibrationNode
  {
    /// <summary>
    /// Occurs when the calibration has been changed.
    /// </summary>
    public event Action<XmlElement> CalibrationChanged = (i) => { };

    /// <summary>
    /// Initializes a new instance of the <see cref="CalibrationValues"/> class.
    /// </summary>
    /// <param name="hardwareControl">The hardware control.</param>
    /// <param name="customStandard">The custom standard.</param>
    /// <param name="freeFieldSetup">The free field setup.</param>
    /// <param name="calibrationFeatures">The calibration features.</param>
    public CalibrationValues(IHardwareControl hardwareControl, CustomFreeFieldStandard customStandard, FreeFieldSetup freeFieldSetup, CalibrationFeatures calibrationFeatures)
    {
      // freeFieldSetup is the object later cached and returned for every free-field output, so a
      // change made through one output shows on all of them.
      this.customStandard = customStandard;
      this.freeFieldSetup = freeFieldSetup;
      this.calibrationFeatures = calibrationFeatures;
      // The default reader gets the high-frequency free-field flag. AutoGetTransducerElement seeds
      // new transducer elements from it through GetDefaultCalibration.
      this.defaultCalibrationReader = new DefaultCalibrationReader(calibrationFeatures.HasHighFrequencyFreeField);

      // Set only here and reported unchanged through the XPath property.
      XPath = "Audiometer/Outputs";

      // Until this handler runs, supportedOutputs and audiometerControl stay null, and the code
      // paths that use them cannot work.
      hardwareControl.ConnectionEstablished += Connect;
    }

    /// <summary>
    /// Gets the transducer setup.
    /// </summary>
    /// <param name="output">The output.</param>
    /// <returns></returns>
    public ITransducerSetup GetTransducerSetup(OutputTransducer output)
    {
      // Outputs that freeFieldSetup reports as inactive get TransducerSetup.Undefined and are not
      // cached, so a later call checks again.
      if (!freeFieldSetup.IsActive(output))
        return TransducerSetup.Undefined;

      // Remapping to FreeFieldFront happens before the support check and the cache lookup, so back
      // and side speakers share the front speaker's entry and XML element.
      switch (output)
      {
        // No output has an empty setup
        case OutputTransducer.None:
          // None gets a new setup holding only the features on every call and never enters the
          // cache.
          return new TransducerSetup(calibrationFeatures);

        // Other free field outputs are defined by the front speaker
        case OutputTransducer.FreeFieldBack:
        case OutputTransducer.FreeFieldSideLeft:
        case OutputTransducer.FreeFieldSideRight:
          output = OutputTransducer.FreeFieldFront;
          break;
      }

      // The list checked here is the copy of calibrationFeatures.SupportedOutputs made in Connect,
      // not the hardware's own output list.
      if (!supportedOutputs.Contains(output))
        throw new NotSupportedException(string.Format("The transducer {0} is not supported by this hardware.", output));


      TransducerSetup transducerSetup;
      // A cached setup wins over the XML. After Load clears the cache, the first call for each
      // output reads Type and Serial from its Transducer element.
      if (transducerSetups.TryGetValue(output, out transducerSetup))
        return transducerSetup;

      var transducerElement = XmlHelper.SelectSingleNode(calibrationRoot, GetTransducerXpath(output));

      // Type falls back to None and Serial to an empty string when the attributes are absent.
      TransducerType transducerType = XmlHelper.ReadValue<TransducerType>(transducerElement, "@Type", TransducerType.None);
      string serialNumber = XmlHelper.ReadAttribute<string>(transducerElement, "Serial", "");

      switch (output)
      {
        case OutputTransducer.FreeFieldLeft:
        case OutputTransducer.FreeFieldRight:
        case OutputTransducer.FreeFieldFront:
        case OutputTransducer.FreeFieldBack:
        case OutputTransducer.FreeFieldSideLeft:
        case OutputTransducer.FreeFieldSideRight:
        case OutputTransducer.FreeFieldL30:
        case OutputTransducer.FreeFieldR30:
          // Free-field outputs cache the shared freeFieldSetup and ignore the Type and Serial just
          // read; Import writes those values into it afterwards.
          transducerSetup = freeFieldSetup;
          break;

        case OutputTransducer.BoneForehead:
          GetTransducerSetup(OutputTransducer.Bone);
          return transducerSetups[OutputTransducer.BoneForehead];

        case OutputTransducer.Bone:
          // Resolving Bone also caches BoneForehead with the same serial and the forehead variant
          // of the bone type. For example, B71 gives B71Back, and any unmapped type gives None.
          transducerSetups.Add(OutputTransducer.BoneForehead, new TransducerSetup(calibrationFeatures, serialNumber, GetBoneForeheadTranducerType(transducerType)));
          transducerSetup = new TransducerSetup(calibrationFeatures, serialNumber, transducerType);
          break;

        default:
          transducerSetup = new TransducerSetup(calibrationFeatures, serialNumber, transducerType);
          break;
      }

      // The entry is stored under the remapped output, so FreeFieldBack and the side speakers hit
      // the FreeFieldFront entry next time.
      transducerSetups.Add(output, transducerSetup);

      return transducerSetup;
    }


    /// <summary>
    /// Gets the frequencies that can be calibrated for the specified output transducer and signal type.
    /// </summary>
    /// <param name="output">The output transducer.</param>
    /// <param name="signalType">Type of the signal.</param>
    public IEnumerable<int> GetFrequencies(OutputTransducer output, SignalType signalType, FilterType filterType)
    {
      // AutoLinear is rejected here; only GetCalibrationDataXpath and GetCalibrationElement
      // resolve it, based on the transducer's linearization.
      if (filterType == FilterType.AutoLinear)
        throw new ArgumentOutOfRangeException("filterType", "FilterType cannot be AutoLinear");

      // A None output or an Unknown signal gives an empty result without touching the XML.
      if (output == OutputTransducer.None || signalType == SignalType.Unknown)
        return new int[] { };


      string xPath;
      bool containsFrequency;
      // Tone-family signals and NarrowBand are stored per frequency. TenNoise and WhiteNoise sit
      // under Tone as a single entry without a frequency. Every other signal type is looked up
      // under Speech.
      switch (signalType)
      {
        case SignalType.Tone:
        case SignalType.SwitchedToneControlledC:
        case SignalType.SwitchedSineControlledH:
          xPath = "/Tone/CalibrationData";
          containsFrequency = true;
          break;

        case SignalType.NarrowBand:
          xPath = "/Tone/CalibrationData";
          containsFrequency = true;
          break;

        case SignalType.TenNoise:
        case SignalType.WhiteNoise:
          xPath = "/Tone/CalibrationData";
          containsFrequency = false;
          break;

        default:
          xPath = "/Speech/CalibrationData";
          containsFrequency = false;
          break;
      }

      // The path matches the current transducer Type as well as the Output. If the cached type
      // differs from the element's Type attribute, nothing matches and the result is empty.
      string calibrationXPath = GetTransducerXpath(GetTransducerType(output), output) + xPath;
      // ConvertToString throws NotSupportedException for signal types it does not list, before any
      // XML is queried.
      string signalTypeText = ConvertToString(signalType);

      // The query is lazy, so the XML is read only when the caller enumerates. Speech entries of
      // every filter are included, because the filter is not part of the predicate.
      var calibrationValueElements = from element in XmlHelper.SelectNodes(calibrationRoot, calibrationXPath)
                                                                    .Cast<XmlElement>()
                                     where element.Name == "CalibrationData"
                                     where element.GetAttribute("SignalType") == signalTypeText
                                     select element;

      // Check if calibrationValueElements contains a frequency
      if (containsFrequency)
        return from element in calibrationValueElements
               let frequency = XmlHelper.ReadAttribute<int>(element, "Frequency", 0)
               where frequency != 0
               select frequency;

      // Without frequencies the result is only a marker: {0} when any matching entry exists,
      // otherwise empty. With frequencies, Tone entries at 1000 and 2000 plus one without a
      // Frequency attribute give 1000 and 2000, because the missing attribute reads as 0 and is
      // dropped.
      bool anyCalibration = calibrationValueElements.Any();
      return anyCalibration ? new[] { 0 } : new int[0];
    }

    /// <summary>
    /// Initializes new calibration values based on the specified configuration element.
    /// </summary>
    /// <param name="rootElement">The configuration element.</param>
    public void Load(XmlElement rootElement)
    {
      // The cache is rebuilt from scratch. Free-field outputs are re-registered against the shared
      // setup, which uses audiometerControl, and the free-field configuration is reset before the
      // new XML is read.
      transducerSetups.Clear();
      AddFreeFieldSetups();
      SetDefaults();

      // The element itself is kept, not copied, so every later edit made through this class
      // changes the caller's XML tree.
      calibrationRoot = rootElement;

      XmlElement customFreeFieldElement = XmlHelper.SelectSingleNode(calibrationRoot, "CustomFreeField");
      // CustomFreeField is optional; when it is absent, the custom standard keeps whatever it
      // already held.
      if (customFreeFieldElement != null)
        customStandard.Load(customFreeFieldElement);

      // Importing the root into itself copies nothing, because each source element is its own
      // destination. It only refreshes the cached type and serial per output, adds missing
      // high-frequency free-field defaults and raises CalibrationChanged.
      Import(rootElement, ImportExportOption.All);
    }

    /// <summary>
    /// Gets the calibration value.
    /// </summary>
    /// <param name="outputTransducer">The output transducer.</param>
    /// <param name="signalType">Type of the signal.</param>
    /// <param name="frequency">The frequency.</param>
    public double GetCalibrationValue(OutputTransducer outputTransducer, SignalType signalType, int frequency, FilterType filterType)
    {
      if (filterType == FilterType.AutoLinear)
        throw new ArgumentOutOfRangeException("filterType", "FilterType cannot be AutoLinear");

      // Forehead bone values are stored under the Bone element, so both placements share one set
      // of calibration entries.
      if (outputTransducer == OutputTransducer.BoneForehead)
        outputTransducer = OutputTransducer.Bone;

      // Example: AirLeft, Tone, 1000 gives
      // Transducer[@Output='AirLeft']/Tone/CalibrationData[@SignalType='Tone' and
      // @Frequency='1000']. Linearization matters only for AutoLinear, which is excluded above,
      // but it is still evaluated through GetTransducerSetup.
      string calibrationXPath = GetTransducerXpath(outputTransducer) + "/" + GetCalibrationDataXpath(signalType, frequency, filterType, IsTransducerLinearized(outputTransducer));

      XmlElement calibrationElement = XmlHelper.SelectSingleNode(calibrationRoot, calibrationXPath);
      // A missing entry raises an exception rather than returning a default; GetCalibrationElement
      // is the path that creates missing entries.
      if (calibrationElement == null)
      {
        throw new NotCalibratedException(string.Format("The following combination is not calibrated: SignalType={0}, frequency={1}, output={2}, filter={3}",
          signalType, frequency, outputTransducer, filterType));
      }

      // An element that exists but has no CalibrationLevel gives the NaN fallback of the overload
      // below.
      return GetCalibrationValue(calibrationElement);
    }

    /// <summary>
    /// Gets the type of the transducer currently being used at the specified output.
    /// </summary>
    /// <param name="output">The output transducer.</param>
    public TransducerType GetTransducerType(OutputTransducer output)
    {
      // The answer comes from the setup cache, not from rereading the XML, so it reflects the last
      // Import or setup change. It shares GetTransducerSetup's exceptions and its Undefined result
      // for inactive outputs.
      ITransducerSetup transducerSetup = GetTransducerSetup(output);
      return transducerSetup.TransducerType;
    }

    /// <summary>
    /// Gets the calibration element from the calibration file.
    /// </summary>
    /// <param name="outputTransducer">The output transducer (e.g. 'AirLeft').</param>
    /// <param name="signalType">The signal type.</param>
    /// <param name="frequency">The frequency.</param>
    public object GetCalibrationElement(OutputTransducer outputTransducer, SignalType signalType, int frequency, FilterType filterType)
    {
      if (outputTransducer == OutputTransducer.BoneForehead)
        outputTransducer = OutputTransducer.Bone;

      // Get the transducer element:
      XmlElement transducerElement = XmlHelper.SelectSingleNode(calibrationRoot,
        GetTransducerXpath(outputTransducer));

      // A missing transducer element is created with only its Output attribute. No Type is
      // written, so GetFrequencies will not see it until ApplyTransducerSetup or Import sets one.
      if (transducerElement == null)
      {
        transducerElement = XmlHelper.AddElement(calibrationRoot, "Transducer");
        transducerElement.SetAttribute("Output", outputTransducer.ToString());
      }

      // Retrieve the existing calibration element, or create a new.
      // Note that Speech and Tone does not have the same XPath.
      string calibrationXpath = GetCalibrationDataXpath(signalType, frequency, filterType, IsTransducerLinearized(outputTransducer));
      if (filterType == FilterType.AutoLinear)
        filterType = IsTransducerLinearized(outputTransducer) ? FilterType.Linear : FilterType.Flat;


      // Entries matching the same path are collapsed: the first is kept and returned, and the rest
      // are removed from its parent, so later reads and writes agree on one element.
      XmlElement[] calibrationElements = XmlHelper.SelectElements(transducerElement, calibrationXpath).ToArray();
      XmlElement calibrationElement = calibrationElements.FirstOrDefault();

      // Do not allow more that one calibration element
      if (calibrationElement != null)
      {
        if (calibrationElements.Length > 1)
        {
          XmlElement[] removeCalibrationElements = calibrationElements.Skip(1).ToArray();
          XmlElement parentElement = calibrationElement.ParentNode as XmlElement;
          foreach (XmlElement removeCalibrationElement in removeCalibrationElements)
            parentElement.RemoveChild(removeCalibrationElement);
        }
        return calibrationElement;
      }

      // Select or add calibration element.
      try
      {
        // Tone and noise signals live under Tone, whose Filter attribute is overwritten with the
        // requested filter. Speech signals live under Speech and carry Filter on each entry
        // instead. IsToneStandard throws a plain Exception for unlisted types such as
        // SwitchedWhiteNoiseH, which the handler below does not catch.
        if (IsToneStandard(signalType))
        {
          calibrationElement = XmlHelper.AutoGetElement(transducerElement, "Tone");
          calibrationElement.SetAttribute("Filter", filterType.ToString());
        }
        else
          calibrationElement = XmlHelper.AutoGetElement(transducerElement, "Speech");

        // The new entry starts at level 0. The attributes written below mirror the predicates
        // built by GetCalibrationDataXpath, so the next lookup finds this element; the two
        // switches must stay in step.
        calibrationElement = XmlHelper.AddElement(calibrationElement, "CalibrationData");
        XmlHelper.AddElement(calibrationElement, "CalibrationLevel", "0");

        switch (signalType)
        {
          case SignalType.Tone:
          case SignalType.SwitchedToneControlledC:
          case SignalType.SwitchedSineControlledH:
            calibrationElement.SetAttribute("SignalType", "Tone");
            XmlHelper.WriteAttribute(calibrationElement, "Frequency", frequency);
            break;

          case SignalType.NarrowBand:
            calibrationElement.SetAttribute("SignalType", "NarrowBand");
            XmlHelper.WriteAttribute(calibrationElement, "Frequency", frequency);
            break;

          case SignalType.WhiteNoise:
            calibrationElement.SetAttribute("SignalType", "WhiteNoise");
            break;

          case SignalType.SpeechPhase:
          case SignalType.SpeechLowFrequency30:
          case SignalType.SpeechMidFrequency30:
          case SignalType.SpeechHighFrequency30:
          case SignalType.SpeechLowFrequency60:
          case SignalType.SpeechMidFrequency60:
          case SignalType.SpeechTenPercent:
          case SignalType.SpeechUnweightedChannelOne:
            calibrationElement.SetAttribute("SignalType", "Speech");
            calibrationElement.SetAttribute("Filter", filterType.ToString());
            break;

          case SignalType.SpeechNoise:
            calibrationElement.SetAttribute("SignalType", "SpeechNoise");
            calibrationElement.SetAttribute("Filter", filterType.ToString());
            break;

          case SignalType.SpeechNoiseIltass:
            calibrationElement.SetAttribute("SignalType", "SpeechNoiseILTASS");
            calibrationElement.SetAttribute("Filter", filterType.ToString());
            break;

          case SignalType.TenNoise:
            calibrationElement.SetAttribute("SignalType", "TenNoise");
            break;

          default:
            throw new Exception("Incorrect signal type in GetCalibrationElement");
        }
      }
      catch (XmlException e)
      {
        // Only XmlException is wrapped. The new message adds signal, frequency and filter, and the
        // original is kept as the inner exception.
        throw new XmlException("Unable to create new calibration element.\n" +
          "SignalType=" + signalType.ToString() + "Frequency=" + frequency.ToString() +
          "Filter=" + filterType.ToString() + ". " + e.Message, e);
      }

      return calibrationElement;

    }

    /// <summary>
    /// Gets the calibration value from any element type by using the calibration reader's 
    /// knowledge about calibration elements.
    /// </summary>
    /// <param name="calElement">The element describing the calibration value.</param>
    /// <returns>A value of type double.</returns>
    public double GetCalibrationValue(object calElement)
    {
      // Input that is not an XmlElement becomes null through the as cast; a missing
      // CalibrationLevel gives the NaN fallback.
      return XmlHelper.ReadValue<double>(calElement as XmlElement, "CalibrationLevel", Double.NaN);
    }

    /// <summary>
    /// Sets the calibration value using the calibration reader's knowledge about calibration elements.
    /// </summary>
    /// <param name="calElement">The calibration element.</param>
    /// <param name="calibrationValue">The new calibration value.</param>
    public void SetCalibrationValue(object calElement, double calibrationValue)
    {
      // Writes the value, with the format argument "0.00", into the CalibrationLevel child that
      // GetCalibrationValue reads.
      XmlHelper.WriteValue(calElement as XmlElement, "CalibrationLevel", calibrationValue, "0.00");
    }

    /// <summary>
    /// Gets the free field setup.
    /// </summary>
    public IFreeFieldSetup FreeFieldSetup
    {
      get
      {
        // This is the same instance that is cached for every active free-field output.
        return freeFieldSetup;
      }
    }

    /// <summary>
    /// Gets the hardware output transducer.
    /// </summary>
    /// <param name="transducer">The transducer.</param>
    /// <returns></returns>
    public HardwareControl.Hardware.OutputTransducer GetOutputTransducer(OutputTransducer transducer)
    {
      // Uses the cached transducer type; the static overload does the actual mapping.
      return GetOutputTransducer(transducer, GetTransducerType(transducer));
    }

    /// <summary>
    /// Gets the free field angle.
    /// </summary>
    /// <param name="outputTransducer">The output transducer.</param>
    public int GetFreeFieldAngle(OutputTransducer outputTransducer)
    {
      // Answered by freeFieldSetup alone; the calibration XML is not involved.
      return freeFieldSetup.GetFreeFieldAngle(outputTransducer);
    }

    /// <summary>
    /// Maps a logical output and its transducer type to a hardware channel. Free-field left and
    /// right pick the internal or external channel by type, and ActiveSpeaker sends both sides to
    /// the single ActiveSpeakers channel. L30 and R30 have no active-speaker option, so that type,
    /// like None or any other unlisted type, throws NotCalibratedException.
    /// </summary>
    public static HardwareControl.Hardware.OutputTransducer GetOutputTransducer(OutputTransducer transducer, TransducerType transducerType)
    {
      switch (transducer)
      {
        case OutputTransducer.FreeFieldLeft:
          switch (transducerType)
          {
            case TransducerType.InternalAmplifier:
              return HardwareControl.Hardware.OutputTransducer.FreeFieldLeftInternal;

            case TransducerType.ExternalAmplifier:
              return HardwareControl.Hardware.OutputTransducer.FreeFieldLeftExternal;

            case TransducerType.ActiveSpeaker:
              return HardwareControl.Hardware.OutputTransducer.ActiveSpeakers;

            default:
              throw new NotCalibratedException(string.Format("The outputTransducer: {0} is not calibrated", transducer));
          }

        case OutputTransducer.FreeFieldRight:
          switch (transducerType)
          {
            case TransducerType.InternalAmplifier:
              return HardwareControl.Hardware.OutputTransducer.FreeFieldRightInternal;

            case TransducerType.ExternalAmplifier:
              return HardwareControl.Hardware.OutputTransducer.FreeFieldRightExternal;

            case TransducerType.ActiveSpeaker:
              return HardwareControl.Hardware.OutputTransducer.ActiveSpeakers;

            default:
              throw new NotCalibratedException(string.Format("The outputTransducer: {0} is not calibrated", transducer));
          }

        case OutputTransducer.FreeFieldL30:
          switch (transducerType)
          {
            case TransducerType.InternalAmplifier:
              return HardwareControl.Hardware.OutputTransducer.FreeFieldL30Internal;

            case TransducerType.ExternalAmplifier:
              return HardwareControl.Hardware.OutputTransducer.FreeFieldL30External;

            default:
              throw new NotCalibratedException(string.Format("The outputTransducer: {0} is not calibrated", transducer));
          }

        case OutputTransducer.FreeFieldR30:
          switch (transducerType)
          {
            case TransducerType.InternalAmplifier:
              return HardwareControl.Hardware.OutputTransducer.FreeFieldR30Internal;

            case TransducerType.ExternalAmplifier:
              return HardwareControl.Hardware.OutputTransducer.FreeFieldR30External;

            default:
              throw new NotCalibratedException(string.Format("The outputTransducer: {0} is not calibrated", transducer));
          }

        // BoneForehead drives the same hardware channel as Bone; only its calibration type
        // differs.
        case OutputTransducer.BoneForehead:
          return HardwareControl.Hardware.OutputTransducer.Bone;

        default:
          // All other outputs rely on the two enums sharing member names, matched without regard
          // to case. Enum.Parse throws ArgumentException when the hardware enum has no such name.
          return (HardwareControl.Hardware.OutputTransducer)Enum.Parse(typeof(HardwareControl.Hardware.OutputTransducer), transducer.ToString(), true);
      }
    }

    /// <summary>
    /// Writes every cached setup back into the XML, then raises CalibrationChanged with the whole
    /// calibration root.
    /// </summary>
    public void ApplyTransducerSetup()
    {
      foreach (var transducerSetupItem in transducerSetups)
      {
        OutputTransducer output = transducerSetupItem.Key;
        switch (output)
        {
          // None has no element, and BoneForehead is stored under Bone, so both are skipped.
          case OutputTransducer.None:
          case OutputTransducer.BoneForehead:
            break;

          default:
            var transducerSetup = transducerSetupItem.Value;
            var transducerType = transducerSetup.TransducerType;
            // With importDefaults true, a changed type replaces the element with one seeded from
            // the defaults, and type None deletes the element and returns null. All free-field
            // keys hold the shared setup, so each of their elements gets the same type and serial.
            var existingElement = AutoGetTransducerElement(calibrationRoot, output, transducerType, true);
            if (existingElement != null)
            {
              // Type, Coupler and Serial are rewritten on every call, and the coupler comes from
              // AudiometerStandard.GetCoupler for the type.
              existingElement.SetAttribute("Type", transducerType.ToString());
              existingElement.SetAttribute("Coupler", AudiometerStandard.GetCoupler(transducerType));
              existingElement.SetAttribute("Serial", transducerSetup.Serial);

              XmlHelper.AutoGetElement(existingElement, "Tone");
              XmlHelper.AutoGetElement(existingElement, "Speech");
            }
            break;
        }
      }
      CalibrationChanged(calibrationRoot);
    }


    public string XPath
    {
      get;
      private set;
    }

    public ImportExportOption Options
    {
      // A fixed category for this node, separate from the per-transducer options passed to Import
      // and Export.
      get { return ImportExportOption.AudiometerCalibration; }
    }

    /// <summary>
    /// Merges Transducer elements from root into the live calibration, but only for outputs whose
    /// category flag from GetTranducerOption overlaps values. With values Air, for example, only
    /// AirLeft and AirRight are taken. An output GetTranducerOption does not list, such as
    /// BoneForehead, throws ArgumentException.
    /// </summary>
    public void Import(XmlElement root, ImportExportOption values)
    {
      foreach (XmlElement sourceTransducerElement in XmlHelper.SelectNodes(root, "Transducer"))
      {
        OutputTransducer transducer = XmlHelper.ReadValue<OutputTransducer>(sourceTransducerElement, "@Output", OutputTransducer.None);
        ImportExportOption transducerValues = GetTranducerOption(transducer);
        if ((transducerValues & values) == 0)
          continue;

        XmlElement destinationTransducerElement = XmlHelper.SelectSingleNode(calibrationRoot, string.Format("Transducer[@Output='{0}']", transducer));
        // Handle special case: Reset transducer, even if the Transducer element is missing.
        if (destinationTransducerElement != sourceTransducerElement)
        {
          // The source Type decides the destination. None removes the existing element and yields
          // null, a different Type replaces it with an empty one, and the same Type reuses it. No
          // defaults are seeded, because the source supplies the content.
          TransducerType sourceTransducerType = XmlHelper.ReadValue<TransducerType>(sourceTransducerElement, "@Type", TransducerType.None);
          destinationTransducerElement = AutoGetTransducerElement(calibrationRoot, transducer, sourceTransducerType, false);
          if (destinationTransducerElement != null)
          {
            // Children are replaced wholesale, while attributes are overwritten one by one, so
            // destination attributes that the source lacks are kept.
            destinationTransducerElement.InnerXml = sourceTransducerElement.InnerXml;
            foreach (XmlAttribute attribute in sourceTransducerElement.Attributes)
              destinationTransducerElement.SetAttribute(attribute.Name, attribute.Value);
          }
        }

        if (destinationTransducerElement != null)
        {
          // The cached setup is synced from the element now in the XML, so for free-field outputs
          // the shared setup takes the last imported free-field type. This throws
          // NotSupportedException for outputs outside calibrationFeatures.SupportedOutputs.
          var transducerSetup = GetTransducerSetup(transducer);
          var transducerElement = XmlHelper.SelectSingleNode(calibrationRoot, GetTransducerXpath(transducer));
          var transducerType = XmlHelper.ReadAttribute<TransducerType>(transducerElement, "Type", TransducerType.None);
          transducerSetup.TransducerType = transducerType;
          transducerSetup.Serial = transducerElement.GetAttribute("Serial");
          // Only typed transducers are topped up, and AddMissingDefaultCalibration itself acts
          // only on free-field outputs with high-frequency support.
          if (transducerType != TransducerType.None)
            AddMissingDefaultCalibration(transducer, transducerElement);
        }
      }

      // Raised with the source root, not the live calibration root.
      CalibrationChanged(root);
    }

    public void Save(XmlElement root)
    {
      // Saving exports every category; when root is the live root, only the pruning step has an
      // effect.
      Export(root, ImportExportOption.All);
    }

    public void Export(XmlElement root, ImportExportOption values)
    {
      // Elements for outputs outside SupportedCalibratedOutputs are removed from the live
      // calibration itself, not just left out of the export.
      var irrelevantTransducers = from transducerElement in XmlHelper.SelectNodes(calibrationRoot, "Transducer")
                                  .Cast<XmlElement>()
                                  let output = XmlHelper.ReadAttribute<OutputTransducer>(transducerElement, "Output", OutputTransducer.None)
                                  where !calibrationFeatures.SupportedCalibratedOutputs.Contains(output)
                                  select transducerElement;

      // ToArray fixes the set of nodes before any is removed, so removal cannot disturb the
      // enumeration.
      foreach (XmlElement irreleventTransducer in irrelevantTransducers.ToArray())
        calibrationRoot.RemoveChild(irreleventTransducer);

      // Exporting into the live root skips copying, which would otherwise duplicate every element
      // in place.
      if (root != calibrationRoot)
      {
        // BitHelper.IsBitSet filters by each output's category flag; with values FreeField, for
        // example, every free-field element present is copied. Each copy goes into a new
        // Transducer element added to root.
        var exportedTransducers = from sourceElement in calibrationRoot.ChildNodes.Cast<XmlElement>()
                                  where BitHelper.IsBitSet(values, GetTranducerOption(XmlHelper.ReadValue<OutputTransducer>(sourceElement, "@Output", OutputTransducer.None)))
                                  select sourceElement;

        foreach (XmlElement sourceElement in exportedTransducers.ToArray())
          XmlHelper.Copy(sourceElement, XmlHelper.AddElement(root, "Transducer"));
      }

      CalibrationChanged(root);
    }

    public XmlElement GetDefaultCalibration(TransducerType transducerType)
    {
      // AutoGetTransducerElement treats a null result from this call as "no defaults" and builds
      // empty containers instead.
      return defaultCalibrationReader.GetDefaultCalibration(transducerType);
    }

    /// <summary>
    /// Gets the signal type used for both calibration data and reference level.
    /// </summary>
    /// <param name="signalType">Type of the signal.</param>
    public static SignalType GetCalibrationSignal(SignalType signalType)
    {
      // Collapses signal variants to the signal they are calibrated as. The switched tones become
      // Tone, SwitchedWhiteNoiseH becomes WhiteNoise, and every filtered speech variant becomes
      // SpeechPhase. Unlisted types throw ArgumentOutOfRangeException.
      switch (signalType)
      {
        case SignalType.Tone:
        case SignalType.SwitchedToneControlledC:
        case SignalType.SwitchedSineControlledH:
          return SignalType.Tone;

        case SignalType.NarrowBand:
          return SignalType.NarrowBand;

        case SignalType.WhiteNoise:
        case SignalType.SwitchedWhiteNoiseH:
          return SignalType.WhiteNoise;

        case SignalType.SpeechNoise:
          return SignalType.SpeechNoise;

        case SignalType.SpeechPhase:
        case SignalType.SpeechLowFrequency30:
        case SignalType.SpeechMidFrequency30:
        case SignalType.SpeechHighFrequency30:
        case SignalType.SpeechLowFrequency60:
        case SignalType.SpeechMidFrequency60:
        case SignalType.SpeechTenPercent:
        case SignalType.SpeechUnweightedChannelOne:
          return SignalType.SpeechPhase;

        case SignalType.SpeechNoiseIltass:
          return SignalType.SpeechNoiseIltass;

        case SignalType.TenNoise:
          return SignalType.TenNoise;

        default:
          throw new ArgumentOutOfRangeException("signalType");
      }
    }

    /// <summary>
    /// Converts the signal type to the corresponding XML string.
    /// </summary>
    /// <param name="signalType">Type of the signal.</param>
    /// <returns>A string.</returns>
    internal static string ConvertToString(SignalType signalType)
    {
      // These strings are the SignalType attribute values in the XML. SpeechNoiseIltass is written
      // as SpeechNoiseILTASS, so the enum name cannot be used directly, and all speech variants
      // share Speech.
      switch (signalType)
      {
        case SignalType.Tone:
        case SignalType.SwitchedToneControlledC:
        case SignalType.SwitchedSineControlledH:
          return "Tone";

        case SignalType.WhiteNoise:
        case SignalType.SwitchedWhiteNoiseH:
          return "WhiteNoise";

        case SignalType.NarrowBand:
          return "NarrowBand";

        case SignalType.SpeechPhase:
        case SignalType.SpeechLowFrequency30:
        case SignalType.SpeechMidFrequency30:
        case SignalType.SpeechHighFrequency30:
        case SignalType.SpeechLowFrequency60:
        case SignalType.SpeechMidFrequency60:
        case SignalType.SpeechTenPercent:
        case SignalType.SpeechUnweightedChannelOne:
          return "Speech";

        case SignalType.SpeechNoise:
          return "SpeechNoise";

        case SignalType.SpeechNoiseIltass:
          return "SpeechNoiseILTASS";

        case SignalType.TenNoise:
          return "TenNoise";

        default:
          throw new NotSupportedException(string.Format("Signal type: {0} is not supported.", signalType));
      }
    }

    /// <summary>
    /// Gets the XPath of the specified signal.
    /// </summary>
    /// <param name="signalType">Type of the signal.</param>
    /// <param name="frequency">The frequency.</param>
    /// <param name="filterType">Type of the filter.</param>
    /// <returns>A XPath string.</returns>
    internal static string GetCalibrationDataXpath(SignalType signalType, int frequency, FilterType filterType, bool transducerLinearized)
    {
      // AutoLinear becomes Linear for linearized transducers and Flat otherwise. Example:
      // SpeechNoise with AutoLinear on a linearized transducer gives
      // Speech/CalibrationData[@SignalType='SpeechNoise' and @Filter='Linear'].
      if (filterType == FilterType.AutoLinear)
        filterType = transducerLinearized ? FilterType.Linear : FilterType.Flat;

      string filter = filterType.ToString();
      // Paths are relative to a Transducer element. Tone paths ignore the filter, and noise paths
      // ignore the frequency.
      switch (signalType)
      {
        case SignalType.Tone:
        case SignalType.SwitchedToneControlledC:
        case SignalType.SwitchedSineControlledH:
          return string.Format("Tone/CalibrationData[@SignalType='Tone' and @Frequency='{0}']", frequency);

        case SignalType.NarrowBand:
          return string.Format("Tone/CalibrationData[@SignalType='NarrowBand' and @Frequency='{0}']", frequency);

        case SignalType.WhiteNoise:
        case SignalType.SwitchedWhiteNoiseH:
          return "Tone/CalibrationData[@SignalType='WhiteNoise']";

        case SignalType.SpeechPhase:
        case SignalType.SpeechLowFrequency30:
        case SignalType.SpeechMidFrequency30:
        case SignalType.SpeechHighFrequency30:
        case SignalType.SpeechLowFrequency60:
        case SignalType.SpeechMidFrequency60:
        case SignalType.SpeechTenPercent:
        case SignalType.SpeechUnweightedChannelOne:
          return "Speech/CalibrationData[@SignalType='Speech' and @Filter='" + filter + "']";

        case SignalType.SpeechNoise:
          return "Speech/CalibrationData[@SignalType='SpeechNoise' and @Filter='" + filter + "']";

        case SignalType.SpeechNoiseIltass:
          return "Speech/CalibrationData[@SignalType='SpeechNoiseILTASS' and @Filter='" + filter + "']";

        case SignalType.TenNoise:
          return "Tone/CalibrationData[@SignalType='TenNoise']";

        default:
          throw new ArgumentException("Signal type unknown: " + signalType.ToString());
      }
    }

    /// <summary>
    /// Gets the bone forehead tranducer type.
    /// </summary>
    /// <param name="transducerType">Type of the transducer.</param>
    /// <returns></returns>
    internal static TransducerType GetBoneForeheadTranducerType(TransducerType transducerType)
    {
      // Only the listed bone types have a forehead counterpart; any other type gives None, which
      // then becomes the forehead setup's type.
      switch (transducerType)
      {
        case TransducerType.B71:
          return TransducerType.B71Back;

        case TransducerType.RadioEar_B71:
          return TransducerType.RadioEar_B71Back;

        case TransducerType.RadioEar_B81:
          return TransducerType.RadioEar_B81Back;

        default:
          return TransducerType.None;
      }
    }

    private void Connect(IHardwareControl control)
    {
      // The interface obtained here is what AddFreeFieldSetups later asks for supported outputs.
      audiometerControl = control.GetControlInterface<IAudiometerControl>();
      List<TransducerType> hardwareSupportedTypes = new List<TransducerType>(audiometerControl.SupportedTypes);
      // The free-field choices are None first, then the hardware types that
      // AudiometerStandard.IsFreeField accepts, in hardware order.
      freeFieldSetup.SupportedTypes = new TransducerType[] { TransducerType.None }.Concat(hardwareSupportedTypes.FindAll(AudiometerStandard.IsFreeField));
      // GetTransducerSetup checks this copy of the feature list, not the hardware's output list.
      supportedOutputs = new List<OutputTransducer>(calibrationFeatures.SupportedOutputs);

      // Registers the free-field outputs now that audiometerControl is known; entries already
      // present are kept.
      AddFreeFieldSetups();
    }

    /// <summary>
    /// The live calibration element given to Load; all reads and edits act on it directly, and it
    /// is null until Load runs.
    /// </summary>
    private XmlElement calibrationRoot;
    private readonly CalibrationFeatures calibrationFeatures;

    private readonly FreeFieldSetup freeFieldSetup;
    private readonly CustomFreeFieldStandard customStandard;
    private IAudiometerControl audiometerControl;
    private List<OutputTransducer> supportedOutputs;
    private readonly DefaultCalibrationReader defaultCalibrationReader;
    /// <summary>
    /// The setup cache per logical output. Free-field keys all point to freeFieldSetup, resolving
    /// Bone also fills BoneForehead, and Load clears it.
    /// </summary>
    private readonly Dictionary<OutputTransducer, TransducerSetup> transducerSetups = new Dictionary<OutputTransducer, TransducerSetup>();

    /// <summary>
    /// Gets the XPath of the transducer element for the specified output.
    /// </summary>
    /// <param name="output">The output.</param>
    /// <returns></returns>
    private static string GetTransducerXpath(OutputTransducer output)
    {
      // Relative to calibrationRoot; for example, Bone gives Transducer[@Output='Bone'].
      return string.Format("Transducer[@Output='{0}']", output);
    }

    private static string GetTransducerXpath(TransducerType transducer, OutputTransducer output)
    {
      // Also matches the Type attribute, so an element whose Type differs from the given type is
      // not found.
      return string.Format("Transducer[@Type='{0}' and @Output='{1}']", transducer, output);
    }


    /// <summary>
    /// Decides whether an entry belongs under the Tone or the Speech container. Unlisted types
    /// throw a plain Exception whose message names GetCalibrationElement.
    /// </summary>
    private static bool IsToneStandard(SignalType signalType)
    {
      switch (signalType)
      {
        case SignalType.Tone:
        case SignalType.SwitchedSineControlledH:
        case SignalType.NarrowBand:
        case SignalType.WhiteNoise:
        case SignalType.TenNoise:
        case SignalType.SwitchedToneControlledC:
          return true;

        case SignalType.SpeechPhase:
        case SignalType.SpeechLowFrequency30:
        case SignalType.SpeechMidFrequency30:
        case SignalType.SpeechHighFrequency30:
        case SignalType.SpeechLowFrequency60:
        case SignalType.SpeechMidFrequency60:
        case SignalType.SpeechTenPercent:
        case SignalType.SpeechUnweightedChannelOne:
        case SignalType.SpeechNoise:
        case SignalType.SpeechNoiseIltass:
          return false;

        default:
          throw new Exception("Incorrect signal type in GetCalibrationElement");
      }
    }

    /// <summary>
    /// Example: a FreeFieldLeft element stored as InternalAmplifier but requested as
    /// ExternalAmplifier is removed and replaced by a new element. Requested as InternalAmplifier,
    /// it is returned as is with its calibration untouched.
    /// </summary>
    private XmlElement AutoGetTransducerElement(XmlElement root, OutputTransducer output, TransducerType transducerType, bool importDefaults)
    {
      XmlElement outputElement = XmlHelper.SelectSingleNode(root, GetTransducerXpath(output));

      if (transducerType == TransducerType.None)
      {
        if (outputElement != null)
          XmlHelper.Remove(outputElement);
        return null;
      }

      // The comparison is an exact string match against the enum name, the same form written to
      // the Type attribute.
      if (outputElement != null && outputElement.GetAttribute("Type") != transducerType.ToString())
      {
        XmlHelper.Remove(outputElement);
        outputElement = null;
      }

      if (outputElement != null)
        return outputElement;

      outputElement = XmlHelper.AddElement(root, "Transducer");
      // Only ApplyTransducerSetup asks for defaults; Import fills the element from its source
      // instead.
      if (importDefaults)
      {
        XmlElement defaultCalibration = GetDefaultCalibration(transducerType);
        if (defaultCalibration == null)
        {
          // Without defaults the element gets empty Tone and Speech containers, and the Tone
          // filter is chosen by whether the type is linearized.
          System.Diagnostics.Trace.WriteLine("Warning: Did not find default calibration values for " + transducerType.ToString());
          XmlElement toneElement = XmlHelper.AddElement(outputElement, "Tone");
          XmlHelper.AddElement(outputElement, "Speech");
          toneElement.SetAttribute("Filter", (calibrationFeatures.IsTransducerLinearized(transducerType) ? FilterType.Linear : FilterType.Flat).ToString());
        }
        else
          outputElement.InnerXml = defaultCalibration.InnerXml;
      }
      // Output is set last. Setting InnerXml replaces only children, so the defaults cannot change
      // it. Type is left for the caller to write.
      outputElement.SetAttribute("Output", output.ToString());
      return outputElement;
    }

    /// <summary>
    /// Sets default properties.
    /// </summary>
    private void SetDefaults()
    {
      // Reset before each Load; the two values are combined with a bitwise OR.
      freeFieldSetup.FreeFieldConfiguration = FreeFieldConfiguration.HearingIsBelievingEvoked | FreeFieldConfiguration.NoPinnae;
    }

    /// <summary>
    /// Maps an output to its import/export category flag. The left and right of a pair share one
    /// flag, and all free-field outputs share FreeField.
    /// </summary>
    private static ImportExportOption GetTranducerOption(OutputTransducer outputTransducer)
    {
      switch (outputTransducer)
      {
        case OutputTransducer.AirLeft:
        case OutputTransducer.AirRight:
          return ImportExportOption.Air;

        case OutputTransducer.InsertLeft:
        case OutputTransducer.InsertRight:
          return ImportExportOption.Insert;

        case OutputTransducer.HighFrequencyLeft:
        case OutputTransducer.HighFrequencyRight:
          return ImportExportOption.HighFrequency;

        case OutputTransducer.AirLeftIL:
        case OutputTransducer.AirRightIL:
          return ImportExportOption.AirIL;

        case OutputTransducer.Bone:
          return ImportExportOption.Bone;

        case OutputTransducer.InsertMasking:
          return ImportExportOption.InsertMasking;

        case OutputTransducer.Monitor:
          return ImportExportOption.Monitor;

        case OutputTransducer.FreeFieldLeft:
        case OutputTransducer.FreeFieldRight:
        case OutputTransducer.FreeFieldFront:
        case OutputTransducer.FreeFieldBack:
        case OutputTransducer.FreeFieldSideLeft:
        case OutputTransducer.FreeFieldSideRight:
        case OutputTransducer.FreeFieldL30:
        case OutputTransducer.FreeFieldR30:
          return ImportExportOption.FreeField;

        case OutputTransducer.None:
          return ImportExportOption.None;

        default:
          throw new ArgumentException("Unknown output: " + outputTransducer.ToString());
      }
    }

    private void AddFreeFieldSetups()
    {
      // Adds only outputs that the hardware reports and that AudiometerStandard classes as
      // free-field. Keys already present are skipped, so a repeated call adds nothing twice.
      foreach (OutputTransducer freeFieldOutput in audiometerControl.SupportedOutputs.Where(output => AudiometerStandard.IsFreeField(output)).Where(output => !transducerSetups.ContainsKey(output)))
        transducerSetups.Add(freeFieldOutput, freeFieldSetup);
    }

    /// <summary>
    /// Gets a value indicating whether the specified transducer is linearized.
    /// </summary>
    /// <param name="outputTransducer">The output transducer.</param>
    /// <returns></returns>
    private bool IsTransducerLinearized(OutputTransducer outputTransducer)
    {
      // Goes through the cached setup, so it can throw for unsupported outputs just as
      // GetTransducerSetup does.
      TransducerType transducerType = GetTransducerType(outputTransducer);
      return calibrationFeatures.IsTransducerLinearized(transducerType);
    }

    private void AddMissingDefaultCalibration(OutputTransducer outputTransducer, XmlElement outputElement)
    {
      // Acts only on free-field outputs, and only on hardware with high-frequency free field.
      if (!calibrationFeatures.HasHighFrequencyFreeField || !AudiometerStandard.IsFreeField(outputTransducer))
        return;

      // The standard resource is parsed again on every call, and only the Tone element selected
      // under Audiometer/Outputs/Transducer serves as the source.
      var ffhf = XmlHelper.Load(StandardCalibration.FFHF);
      XmlElement ffhfToneElement = XmlHelper.SelectSingleNode(ffhf.DocumentElement, "Audiometer/Outputs/Transducer/Tone");

      XmlElement toneElement = XmlHelper.SelectSingleNode(outputElement, "Tone");

      // Copies entries with Frequency above 8000 when the target Tone has none with the same
      // SignalType and Frequency. A target holding 10000, with a resource holding 8000, 10000 and
      // 12500, gets only 12500. ToArray finishes the search before anything is added.
      foreach (XmlElement missingElement in XmlHelper.SelectNodes(ffhfToneElement, "CalibrationData")
        .OfType<XmlElement>()
        .Where(node => XmlHelper.ReadAttribute<int>(node, "Frequency", 0) > 8000)
        .Where(node => XmlHelper.SelectSingleNode(toneElement, GetXPath(node)) == null)
        .ToArray())
      {
        XmlHelper.Copy(missingElement, XmlHelper.AddElement(toneElement, "CalibrationData"));
      }
    }

    private static string GetXPath(XmlElement defaultValue)
    {
      // Missing attributes fall back to an empty SignalType and Frequency 0; a Tone entry at 12500
      // gives CalibrationData[@SignalType='Tone'][@Frequency='12500'].
      return string.Format("CalibrationData[@SignalType='{0}'][@Frequency='{1}']",
        XmlHelper.ReadAttribute<string>(defaultValue, "SignalType", ""),
        XmlHelper.ReadAttribute<int>(defaultValue, "Frequency", 0));
    }

  }

}
