/*
 * Holds nullable pure tone averages per ear for phone, insert phone and bone conduction, where
 * null means no value. HasData and HasAnyData report whether any value exists for an ear, and
 * GetValue picks one value by conduction type and ear. Reset clears every value. The computed
 * properties are marked XmlIgnore, so only the stored averages and the extended-calculation flag
 * are serialized.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Serialization;

namespace DRATELIO.Common.TestData.Audiometry
{
  public class PureToneAverages
  {
    public double? PhoneLeft       { get; set; }
    public double? PhoneRight      { get; set; }
    public double? InsertPhoneLeft { get; set; }
    public double? InsertPhoneRight{ get; set; }
    public double? BoneLeft        { get; set; }
    public double? BoneRight       { get; set; }

    public bool?   IsCalculationExtended { get; set; }

    [XmlIgnore]
    public bool HasAnyData { get => HasData(EarSide.Left) || HasData(EarSide.Right); }

    /// <summary>
    /// Each access builds a new empty instance, so callers never share or change one common empty
    /// object.
    /// </summary>
    [XmlIgnore]
    public static PureToneAverages Null => new PureToneAverages();

    /// <summary>
    /// Each ear counts as having data when any of its three averages is set: with only PhoneLeft =
    /// 20, Left gives true, Right gives false and Both gives true. Binaural throws
    /// InvalidEnumArgumentException, and any other value falls through to
    /// ArgumentOutOfRangeException.
    /// </summary>
    public bool HasData(EarSide earSide)
    {
      switch (earSide)
      {
        case EarSide.Left:
          return PhoneLeft.HasValue || 
            InsertPhoneLeft.HasValue ||
            BoneLeft.HasValue;
        case EarSide.Right:
          return PhoneRight.HasValue ||
            InsertPhoneRight.HasValue ||
            BoneRight.HasValue;
        case EarSide.Both:
          return HasAnyData;
        case EarSide.Binaural:
          throw new InvalidEnumArgumentException(DRATELIO.Common.TestData.Properties.Resources.IITDA_PTA_InvalidEnum);
      }

      throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// AC reads the phone values, IP the insert phone values and BC the bone values. Only Left and
    /// Right are accepted: Both, Binaural or an unlisted conduction type break out of the switch
    /// and throw ArgumentOutOfRangeException.
    /// </summary>
    public double? GetValue(ConductionTypes conductionType, EarSide earSide)
    {
      switch (conductionType)
      {
        case ConductionTypes.AC:
          if (EarSide.Left == earSide)
            return PhoneLeft;
          if (EarSide.Right == earSide)
            return PhoneRight;
          break;
        case ConductionTypes.IP:
          if (EarSide.Left == earSide)
            return InsertPhoneLeft;
          if (EarSide.Right == earSide)
            return InsertPhoneRight;
          break;
        case ConductionTypes.BC:
          if (EarSide.Left == earSide)
            return BoneLeft;
          if (EarSide.Right == earSide)
            return BoneRight;
          break;
      }

      throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Clears the extended-calculation flag as well, so afterwards HasAnyData is false.
    /// </summary>
    public void Reset()
    {
      PhoneLeft       = null;
      PhoneRight      = null;
      InsertPhoneLeft = null;
      InsertPhoneRight= null;
      BoneLeft        = null;
      BoneRight       = null;
      IsCalculationExtended = null;
    }
  }
}
