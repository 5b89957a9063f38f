namespace DRATELIO.GuiViewModels.Navigation
{
    /// <summary>
    /// The bytes that end one chunk of a byte stream: the autosave backup stores each test data,
    /// serialized as XML, followed by TestDataToDataBase (a form feed, which XML text never holds).
    /// </summary>
    public enum ExpectedChunkEnding : byte
    {
        TestDataToDataBase = 12
    }
}
