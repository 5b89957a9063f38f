/*
 * Gender of a patient. 1 and 2 are the host codes for male and female; the names that callers
 * use for an unknown gender, and the lower-case spellings, are aliases.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2,

        Undefined = Unknown,
        NotDefined = Unknown,
        Unspecified = Unknown,
        inapplicable = Unknown,
        male = Male,
        female = Female
    }
}
