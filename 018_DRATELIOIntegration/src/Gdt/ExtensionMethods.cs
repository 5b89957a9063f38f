/*
 * Copies parsed GDT data onto a patient, keeps keyed (Key, Value, FieldLength) tuple lists free of
 * duplicate keys, checks that GDT patient data is present, and maps ear sides and tone attributes
 * to GDT codes. The mapping methods throw for enum values they do not handle, so callers must pass
 * only supported ear sides, conduction types and measurement types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Integration.Gdt
{
  public static class ExtensionMethods
  {
    #region Methods

    /// <summary>
    /// Overwrites every mapped field from the GDT data. When xGdt is null, each string field
    /// becomes null and BirthDate gets its default value. Gender is the one field that can keep its
    /// old value.
    /// </summary>
    public static void UpdateFromXGdt(this IPatient patient, XGdt xGdt)
    {
      patient.LastName = xGdt?.LastName;
      patient.FirstName = xGdt?.FirstName;
      // A missing DateOfBirth becomes the default BirthDate value, not null.
      patient.BirthDate = xGdt?.DateOfBirth ?? default;
      patient.SocialSecurityNumber = xGdt?.PatientNumber;
      // Gender changes only when the GDT text is an integer: "1" gives male, "2" gives female, and
      // any other number, such as "9", gives inapplicable. Non-numeric or null text leaves the
      // current Gender untouched.
      if (int.TryParse(xGdt?.Gender, out int intGender))
      {
        switch (intGender)
        {
          case 1:
            patient.Gender = Gender.male;
            break;
          case 2:
            patient.Gender = Gender.female;
            break;
          default:
            patient.Gender = Gender.inapplicable;
            break;
        }
      }

      patient.Insurer = xGdt?.Insurer;
      patient.Physician = xGdt?.PhysicianNumber;
      patient.InsuranceNumber = xGdt?.InsuranceNumber;
      patient.Address = xGdt?.Address;
      patient.Address2 = xGdt?.Residence;
      patient.ZipCode = xGdt?.ZipCode;
      patient.City = xGdt?.City;
      patient.Email = xGdt?.EMail;
      patient.Phone = xGdt?.Telephone;
      patient.Mobile = xGdt?.Mobile;
      patient.BillingNumber = xGdt?.NoOfHealthInsurance;
    }

    /// <summary>
    /// Upsert keyed on Key, compared with case-sensitive string equality. A tuple with a new key is
    /// appended at the end. A tuple with an existing key replaces the first entry with that key in
    /// place, so the list order is kept.
    /// </summary>
    public static void AddOrReplace(this List<(string Key, string Value, int? FieldLength)> tupleList, (string Key, string Value, int? FieldLength) tuple)
    {
      int index = tupleList?.Any() == true
        ? tupleList.FindIndex(t => t.Key.Equals(tuple.Key))
        : -1;

      if (index < 0)
      {
        tupleList = tupleList ?? new List<(string Key, string Value, int? FieldLength)>();
        tupleList.Add(tuple);
      }
      else
        tupleList[index] = tuple;
    }

    /// <summary>
    /// True as soon as any one of the four values is present. For example, data with only a
    /// DateOfBirth and no names or number is enough.
    /// </summary>
    public static bool HasSufficientPatientInformation(this XGdt xGdt)
    {
      return !string.IsNullOrEmpty(xGdt.FirstName)
             || !string.IsNullOrEmpty(xGdt.LastName)
             || xGdt.DateOfBirth != null
             || !string.IsNullOrEmpty(xGdt.PatientNumber);
    }

    public static string ToGdtEarSide(this EarSide earSide)
    {
      switch (earSide)
      {
        case EarSide.Left:
          return "LI";
        case EarSide.Right:
          return "RE";
        // Binaural and soundfield share the same code.
        case EarSide.Binaural:
        case EarSide.Soundfield:
          return "RL";
        default:
          // Values not listed above throw InvalidEnumArgumentException.
          throw new InvalidEnumArgumentException(nameof(earSide), (int) earSide, typeof(EarSide));
      }
    }

    public static GdtConductionType ToGdtConductionType(this Tone tone)
    {
      switch (tone.ConductionTypes)
      {
        case ConductionTypes.AC:
        case ConductionTypes.IP:
        case ConductionTypes.None:
        case ConductionTypes.HR_Spkr:
          return GdtConductionType.LL;
        case ConductionTypes.BC:
          return GdtConductionType.KL;
        // Soundfield tones are split by Condition. A tone whose Condition is null, or any value
        // other than Aided or UnAided, breaks out of the switch and reaches the throw below.
        case ConductionTypes.SoundField:
          if (tone.Condition == ConditionEnum.Aided)
            return GdtConductionType.Aided;
          if (tone.Condition == ConditionEnum.UnAided)
            return GdtConductionType.FF;
          break;
      }

      // Also reached by any conduction type the switch does not list.
      throw new InvalidEnumArgumentException();
    }

    public static string ToGdtConductionTypeSuffix(this Tone tone, bool hasAutomaticToneAudiometry = false)
    {
      switch (tone.MeasurementType)
      {
        case SubMeasurementTypesEnum.Undefined:
        case SubMeasurementTypesEnum.Threshold:
        case SubMeasurementTypesEnum.Discomfort:
          // The automatic-audiometry suffix starts with a space. MCL and UCL use a hyphen, so a
          // tone can map, for example, to "-MCL" or " HW".
          return hasAutomaticToneAudiometry ? " HW" : string.Empty;
        case SubMeasurementTypesEnum.MostComfortable:
          return "-MCL";
        case SubMeasurementTypesEnum.Uncomfortable:
          return "-UCL";
        case SubMeasurementTypesEnum.MaskingThreshold:
        case SubMeasurementTypesEnum.SpeechTest_Bisgaard:
        case SubMeasurementTypesEnum.SpeechDiscrimination:
        case SubMeasurementTypesEnum.Unknown:
          // These known but unsupported types throw InvalidEnumArgumentException. Unlisted values
          // throw ArgumentOutOfRangeException instead.
          throw new InvalidEnumArgumentException();
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    #endregion
  }
}
