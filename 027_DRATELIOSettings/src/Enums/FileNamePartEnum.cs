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
    ShortExaminer
  }
}
