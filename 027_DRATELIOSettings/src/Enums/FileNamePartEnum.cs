/*
 * Parts that can make up an export file name; the alias members share values with the members
 * above them.
 */
namespace DRATELIO.Settings.Enums
{
  public enum FileNamePartEnum
  {
    LastName,
    FirstName,
    DateOfBirth,
    ID,
    SessionDate,
    ShortFirstName,
    ShortLastName,
    Examiner,
    ShortExaminer,

    // Other names of the members above.
    PatientId = ID,
    FirstName3 = ShortFirstName,
    LastName3 = ShortLastName,
    Examiner3 = ShortExaminer
  }
}
