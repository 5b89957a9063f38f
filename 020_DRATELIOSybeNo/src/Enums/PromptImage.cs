/*
 * Prompt icons spaced in steps of 0x10, with Info and Stop as aliases.
 */
namespace DRATELIO.SybeNo.Enums
{
    public enum PromptImage
    {
        None = 0,
        Error = 0x10,
        Question = 0x20,
        Warning = 0x30,
        Information = 0x40,

        Info = Information,
        Stop = Error
    }
}
