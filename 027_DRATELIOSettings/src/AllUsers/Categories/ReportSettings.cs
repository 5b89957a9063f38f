/*
 * Holds what the printed report shows: which sections appear, the facility logo, four lines of
 * facility text and the list of patient fields. The logo lives in memory as a BitmapSource and
 * reaches XML as PNG bytes through ImageBuffer. Patient fields fall back to a default list that
 * only exists once UpdateDefaultPatientInfoItems has run; until then both stay null.
 */
using System.IO;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace DRATELIO.Settings.AllUsers.Categories
{
  using Class;
  using DRATELIO.SybeNo.Class;
  using DRATELIO.Settings.Enums;

  public class ReportSettings
  {
    private PatientInfoItemEnum[] m_patientInfoItems;

    public ReportSettings()
    {
    }


    public ReportSettings(ReportSettings reportSettings)
    {
      GenericExtensions.CopyPropertiesTo( reportSettings, this );
    }

    public bool ShowSessionNotes { get; set; } = true;


    public bool ShowExaminer { get; set; } = true;


    public bool ShowSignature { get; set; } = true;

    public bool ShowDeviceType { get; set; } = true;


    public bool ShowSerialNumber { get; set; } = true;


    public bool ShowCalibrationDate { get; set; } = true;


    /// <summary>
    /// Kept out of XML; ImageBuffer carries the logo under the FacilityLogo element.
    /// </summary>
    [XmlIgnore]
    public BitmapSource FacilityLogo { get; set; }

    [XmlElement( "FacilityLogo" )]
    public byte[] ImageBuffer
    {
      // Re-encodes the logo as a single PNG frame on every read, and returns null when no logo is
      // set.
      get
      {
        if (FacilityLogo == null)
        {
          return null;
        }

        byte[] returnValue;

        using (var byteStream = new MemoryStream())
        {
          var encoder = new PngBitmapEncoder();
          encoder.Frames.Add( BitmapFrame.Create( FacilityLogo ) );
          encoder.Save( byteStream );
          returnValue = byteStream.ToArray();
        }

        return returnValue;
      }
      set
      {
        if (value == null)
        {
          FacilityLogo = null;
          return;
        }

        using (var sourceStream = new MemoryStream( value ))
        {
          // OnLoad reads the whole image at once, so the frame stays usable after the stream is
          // disposed; only the first frame is kept.
          var decoder = BitmapDecoder.Create( sourceStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad );
          FacilityLogo = decoder.Frames[0];
        }
      }
    }

    public bool ShowFacilityLogoOnly { get; set; }


    public string FacilityInfo1 { get; set; }


    public string FacilityInfo2 { get; set; }


    public string FacilityInfo3 { get; set; }


    public string FacilityInfo4 { get; set; }

    /// <summary>
    /// True when at least one of the six section flags is on.
    /// </summary>
    [XmlIgnore]
    public bool ShowAnyMiscInfo => ShowDeviceType || ShowSerialNumber || ShowCalibrationDate || ShowSessionNotes || ShowExaminer || ShowSignature;

    public PatientInfoItemEnum[] PatientInformationItems
    {
      // While nothing is stored, this returns the defaults, so saving writes them out and they are
      // stored explicitly after the next load.
      get => m_patientInfoItems ?? DefaultPatientInfoItems;
      set => m_patientInfoItems = value;
    }

    [XmlIgnore]
    public PatientInfoItemEnum[] DefaultPatientInfoItems { get; private set; }

    /// <summary>
    /// The fifth item is Residence for GDT and ZipCode_City otherwise; the other five are fixed.
    /// </summary>
    public void UpdateDefaultPatientInfoItems(bool isGdt)
      => DefaultPatientInfoItems = new[]
                                   {
                                     PatientInfoItemEnum.DateOfBirth,
                                     PatientInfoItemEnum.ID,
                                     PatientInfoItemEnum.Gender,
                                     PatientInfoItemEnum.Address,
                                     isGdt ? PatientInfoItemEnum.Residence : PatientInfoItemEnum.ZipCode_City,
                                     PatientInfoItemEnum.Telephone
                                   };
  }
}
