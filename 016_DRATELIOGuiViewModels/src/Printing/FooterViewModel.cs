using DRATELIO.Common.WpfPrinting;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.GuiViewModels.Printing
{
    /// <summary>
    /// Serves as underlying data source for the template used to display the
    /// pages number in the footer section for printing.
    /// </summary>
    public class FooterViewModel : BaseViewModel, IDocumentMetaData
    {
        public int NumberOfPages { get; set; }

        public string Page { get => LanguageReader.Instance.GetString(StringIDEnum.Page); }

        public string Of { get => LanguageReader.Instance.GetString(StringIDEnum.Of); }

        public string PageOf {
            get => $"{Page} {PageNumber} {Of} {NumberOfPages}";
        }

        public int PageNumber { get; set; }
    }
}
