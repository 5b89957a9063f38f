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
        ContinueExit
    }
}
