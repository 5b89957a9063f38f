/*
 * Hands out distinct brushes for overlaying audiometry results in compare mode, taken from four
 * application resources with fixed fallbacks, and also supplies a default brush and an OAE pass
 * brush. A brush stays taken until Deselect releases it. All brushes are frozen, which makes them
 * read-only and usable from any thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DRATELIO.SybeNo.Class;
using Application = System.Windows.Application;

namespace DRATELIO.ViewModelsLib.Class;

public class ColorBrushManager
{
    private readonly SolidColorBrush[] m_compareModeBrushes;
    private static ColorBrushManager? m_instance;
    private readonly List<SolidColorBrush> m_selectedCompareModeBrushes = [];

    /// <summary>
    /// Reads Application.Current resources, so the first access to Instance must happen once the
    /// application exists.
    /// </summary>
    public ColorBrushManager()
    {
        m_compareModeBrushes =
        [
            Application.Current.Resources["Compare1"] as SolidColorBrush ?? Brushes.Orange,
            Application.Current.Resources["Compare2"] as SolidColorBrush ?? Brushes.DeepSkyBlue,
            Application.Current.Resources["Compare3"] as SolidColorBrush ?? Brushes.Purple,
            Application.Current.Resources["Compare4"] as SolidColorBrush ?? Brushes.DeepPink
        ];

        m_compareModeBrushes.ForEach(b => b.Freeze());

        // FindResource throws if the key is missing, so Pink only replaces a resource that exists
        // but is not a SolidColorBrush.
        DefaultCompareModeBrush = Application.Current.FindResource("MainMenuForeground") as SolidColorBrush
            ?? Brushes.Pink;

        DefaultCompareModeBrush.Freeze();

        OaePassBrush = Application.Current.Resources["PassBrush"] as SolidColorBrush ?? Brushes.Pink;
        OaePassBrush.Freeze();
    }

    public static ColorBrushManager Instance => m_instance ?? (m_instance = new());

    public SolidColorBrush DefaultCompareModeBrush { get; }

    public SolidColorBrush OaePassBrush { get; }

    /// <summary>
    /// The first of the four brushes, in fixed order, that is not currently taken, or null when all
    /// four are taken.
    /// </summary>
    private SolidColorBrush? NextColorBrush =>
        m_compareModeBrushes.FirstOrDefault(b => !m_selectedCompareModeBrushes.Contains(b));

    public SolidColorBrush GetNextAudiometryCompareModeBrush()
    {
        // Example: two calls return Compare1 and Compare2, and after Deselect of Compare1 the next
        // call returns Compare1 again. Once all four are taken, the default brush is returned and
        // not recorded.
        if (NextColorBrush is { } next)
        {
            m_selectedCompareModeBrushes.Add(next);
            
            return next;
        }

        return DefaultCompareModeBrush;
    }

    /// <summary>
    /// Removing a brush that was never taken, such as the default, changes nothing.
    /// </summary>
    public void Deselect(SolidColorBrush deselectedBrush)
    {
        m_selectedCompareModeBrushes.Remove(deselectedBrush);
    }
}
