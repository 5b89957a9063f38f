/*
 * Button sets a prompt can show, numbered from Ok = 0.
 */
namespace DRATELIO.SybeNo.Enums
{
    public enum PromptButtons
    {
        Ok,
        Cancel,
        OkCancel,
        RetryCancel,
        AbortRetryIgnore,
        YesNo,
        YesNoCancel,
        ReplaceAdd,
        SaveAndExitDelete,
        ContinueExit,
        None,
        Retry,
        YesCancel,
        AffirmativeRejective,

        /// <summary>
        /// Aliases reuse existing values, so AbortRetryContinue equals AbortRetryIgnore (4) and the
        /// two cannot be told apart.
        /// </summary>
        OK = Ok,
        OKCancel = OkCancel,
        AbortRetryContinue = AbortRetryIgnore,
        AddReplaceCancel = ReplaceAdd,
        ExitDeleteCancel = SaveAndExitDelete
    }
}
