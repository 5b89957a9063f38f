/*
 * Answers a prompt can return; OK and NO are aliases of Ok (1) and No (7).
 */
namespace DRATELIO.SybeNo.Enums
{
    public enum PromptResponse
    {
        None,
        Ok,
        Cancel,
        Retry,
        Abort,
        Ignore,
        Yes,
        No,
        Replace,
        Add,
        SaveAndExit,
        Delete,
        Continue,
        Exit,
        Unknown,

        OK = Ok,
        NO = No
    };
}
