namespace DRATELIO.Settings.Enums
{
  public enum PatientInfoItemEnum
  {
    None,

    DateOfBirth, //       Birthday;DateTime
    ID, //               PatientID;String
    Gender, //           Gender;Enum

    AlternateID, //      (GDT 3103)
    Insurer, //          InsuranceCooperationName
    InsuranceNumber, //  InsuranceCard
    ReferredBy, //       ReferedBy
    Physician, //        FamilyPhysician;String
    Occupation, //       Profession;String
    BillingNumber, //    BillingNumber;String
    HealthInsuranceNumber, // InsuranceNumber;String
    EstablishmentNumber, // EstablishmentNummer;String -> no samples, currently not supported
    InsuranceStatus, // InsuranceStatus;Enum
    Other1, //           Statistics1;String - only "Statistik-Feld 1" supported
    StatusAddition, //   StatusAddition;String

    Address, //          Address;Address.Structure1..5
    Address2, //         Address.Structure2
    Address3, //         Address.Structure3
    City_State_ZipCode, // Address.Structure4 + Address.Structure5
    ZipCode_City, //     Address.Structure4 + Address.Structure3
    ZipCode, //          Address.Structure4
    City, //             Address.Structure3
    Municipality, //     Address.Structure2
    County, //           Address.Structure1
    State, //            set according local language setting
    Country, //          Address.Structure5
    Telephone, //        MobilePhone;String.Item1 & .Item2
    Email, //            EmailAddress;String
    Fax, //              FaxNumber;String.Item1 & .Item2
    Other2, //           Statistics2;String - only "Statistik-Feld 2" supported
    Residence, //        Residence;Address.Structure3
    Patient, //          Patient;String -> concatenated in PatientEditor
    SessionDate, //      SessionDateTime

    // Names used by other parts.
    BirthDate,
    PostalCode,
    RemoteController,
    Ear,
    FirstName,
    LastName,
    Street,
    Examiner,
    Insurance,
    HeaderLeft,
    HeaderRight,
    PatientIdExtern,
    OrderNumber,
    Hospital,
    BirthYear,
    Handed,
    SchoolClass,
    Sensation,
    Language,
    Equipment,
    EquipmentSerialNumber,
    ExaminationType,
    ExaminationDate,
    RequestDate,
    Memo,
    Age,
    BodyHeight,
    BodyMass,
    BodyMassIndex,
    Weight,
    Diagnosis,
    Remark,

    // Other names of the members above.
    Id = ID,
    PatientID = ID,
    AlternateId = AlternateID,
    AlternativeID = AlternateID,
    Referrer = ReferredBy,
    Municipal = Municipality,
    CityStateZip = City_State_ZipCode,
    ZipCity = ZipCode_City,
    Phone = Telephone,
    Tel = Telephone,
    Name = Patient,
  }
}
