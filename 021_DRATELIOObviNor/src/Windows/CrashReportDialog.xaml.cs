/*
 * Records a screen view, then sets the thread's UI culture from LanguageReader, forcing zh-CN for
 * simplified Chinese, and takes the title from the translated crash-report string.
 */
using System.Globalization;
using System.Threading;
using System.Windows;
using DRATELIO.Common.Tracking.Wpf;
using DRATELIO.TranslationLib;

namespace DRATELIO.ObviNor.Windows;

internal partial class CrashReportDialog
{
    public CrashReportDialog()
    {
        Tracker.Instance.TrackScreenView(nameof(CrashReportDialog));

        if (LanguageEnum.ChineseSimplified == LanguageReader.Instance.CurrentLanguage)
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("zh-CN");
        }
        else
        {
            Thread.CurrentThread.CurrentUICulture = LanguageReader.Instance.CurrentCultureInfo;
        }
        Title = LanguageReader.Instance.GetString(StringIDEnum.StrIDCrashReports, false);

        // The culture is set first so the markup loads under it.
        InitializeComponent();
    }
}
