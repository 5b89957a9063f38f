/*
 * Provides the shared window behaviour that derived windows inherit: the standard title-bar
 * commands are bound in the constructor, and header layout is recomputed whenever the offset
 * changes or the window loads. A maximized window is cycled through minimize and maximize whenever
 * its render size changes after first render. Window placement moves through IWindowsSettings.
 * LoadSettings then ApplyWindowSettings read it back, and SaveSettings then UpdateWindowSettings
 * write it, both through SettingsManager's UserSettings.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;
using DRATELIO.ObviNor.Class;
using DRATELIO.Settings.CurrentUser;
using DRATELIO.Settings.Interface;
using DRATELIO.ViewModelsLib.Class;
using Point = System.Windows.Point;

namespace DRATELIO.ObviNor.Windows;

public class BaseWindow : Window, IBaseWindow
{
    /// <summary>
    /// Registered with a null default, so Header is null until a derived window or binding sets it.
    /// </summary>
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(string), typeof(BaseWindow), new PropertyMetadata(null));

    /// <summary>
    /// The change callback only relayouts once the window is loaded, because before that the
    /// template parts have no measured ActualWidth; the Loaded handler covers the first pass.
    /// </summary>
    public static readonly DependencyProperty HeaderOffsetProperty = DependencyProperty.Register(nameof(HeaderOffset), typeof(double), typeof(BaseWindow), new PropertyMetadata(0.0, OnHeaderOffsetChanged));

    /// <summary>
    /// Cleared by ResetIsClosing and exposed through IsClosing.
    /// </summary>
    protected bool m_closing;
    /// <summary>
    /// Set once in OnContentRendered and never reset, so it only gates the re-maximize logic.
    /// </summary>
    private bool m_contentRendered;

    /// <summary>
    /// Filled in OnApplyTemplate and null until then; UpdatedHeaderOffset dereferences all three,
    /// so the template must supply these parts.
    /// </summary>
    private Grid? HeaderGrid;
    private DockPanel? ButtonPanel;
    private StackPanel? TitlePanel;

    static BaseWindow()
    {
        // Derived windows inherit this key, so they all take the theme's BaseWindow template with
        // the three parts above.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(BaseWindow), new FrameworkPropertyMetadata(typeof(BaseWindow)));
    }

    protected BaseWindow()
    {
        // Maximize and restore share OnCanResizeWindow, so both are disabled unless the window can
        // be resized.
        CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow, OnCanCloseWindow));
        CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, OnMaximizeWindow, OnCanResizeWindow));
        CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, OnMinimizeWindow, OnCanMinimizeWindow));
        CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, OnRestoreWindow, OnCanResizeWindow));

        // Register the service, which will subscribe to relevant events
        TextBlockService.Register();

        Loaded += (sender, args) => UpdatedHeaderOffset();
    }

    public string Header
    {
        get => (string)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public double HeaderOffset
    {
        get => (double)GetValue(HeaderOffsetProperty);
        set => SetValue(HeaderOffsetProperty, value);
    }

    public bool IsClosing => m_closing;

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // An 'as' cast leaves the field null when the named part is missing or of another type.
        TitlePanel = GetTemplateChild("PART_TitlePanel") as StackPanel;
        HeaderGrid = GetTemplateChild("PART_HeaderGrid") as Grid;
        ButtonPanel = GetTemplateChild("PART_ButtonPanel") as DockPanel;
    }

    protected override void OnManipulationBoundaryFeedback(ManipulationBoundaryFeedbackEventArgs e)
    {
        // Marking the event handled stops the default touch feedback that shifts the whole window
        // at a scroll boundary.
        e.Handled = true;
        base.OnManipulationBoundaryFeedback(e);
    }

    private static void OnHeaderOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is BaseWindow window && window.IsLoaded)
        {
            window.UpdatedHeaderOffset();
        }
    }

    /// <summary>
    /// With HeaderOffset 40, a 120-wide button panel and a 150-wide title panel, the first column
    /// becomes max(150, 40 + 120) = 160; with offset 0 or less it becomes 120.
    /// </summary>
    private void UpdatedHeaderOffset()
    {
        if (HeaderOffset > 0)
        {
            // Set width to accommodate title and buttons
            HeaderGrid!.ColumnDefinitions[0].Width = new GridLength(Math.Max(TitlePanel!.ActualWidth, HeaderOffset + ButtonPanel!.ActualWidth));
        }
        else
        {
            // Set width to buttons only
            HeaderGrid!.ColumnDefinitions[0].Width = new GridLength(ButtonPanel!.ActualWidth);
        }
    }

    /// <summary>
    /// Virtual so derived windows can refuse closing; the base always allows it.
    /// </summary>
    protected virtual void OnCanCloseWindow(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = true;
    }

    private void OnCanMinimizeWindow(object sender, CanExecuteRoutedEventArgs e)
    {
        // Minimize is allowed for every ResizeMode except NoResize, including CanMinimize.
        e.CanExecute = ResizeMode != ResizeMode.NoResize;
    }

    private void OnCanResizeWindow(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = ResizeMode is ResizeMode.CanResize or ResizeMode.CanResizeWithGrip;
    }

    private void OnCloseWindow(object target, ExecutedRoutedEventArgs e)
    {
        SystemCommands.CloseWindow(this);
    }

    // The content rendered event of the window is fired after WindowState for that event has been fired.
    // So at render size changed, we do not know that the app was initially started with a mazimized window or not before this event.
    // Therefore, we need to wait till the content has been rendered first.
    protected override void OnContentRendered(EventArgs e)
    {
        base.OnContentRendered(e);
        m_contentRendered = true;
    }

    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        base.OnRenderSizeChanged(sizeInfo);

        // The check on m_contentRendered keeps the maximized state applied at startup from
        // triggering this. Afterwards, every size change while maximized minimizes and
        // re-maximizes the window.
        if (WindowState.Maximized == WindowState && m_contentRendered)
        {
            SystemCommands.MinimizeWindow(this);
            SystemCommands.MaximizeWindow(this);
            // The async lambda waits about one 60 Hz frame before Activate, to give focus back to
            // the window that the minimize step took it from.
            Dispatcher?.InvokeAsync<Task>(async () =>
            {
                await Task.Delay(16);
                Activate();
            });
        }
    }
    private void OnMaximizeWindow(object target, ExecutedRoutedEventArgs e)
    {
        SystemCommands.MaximizeWindow(this);
    }

    private void OnMinimizeWindow(object target, ExecutedRoutedEventArgs e)
    {
        SystemCommands.MinimizeWindow(this);
    }

    private void OnRestoreWindow(object target, ExecutedRoutedEventArgs e)
    {
        SystemCommands.RestoreWindow(this);
    }

    #region IBaseWindow

    public void Invoke(Action action)
    {
        // Runs synchronously on the window's dispatcher thread, so callers on other threads block
        // until the action finishes.
        Dispatcher?.Invoke(action);
    }

    /// <summary>
    /// The base does nothing unless selfDestruct is true. In that case the process is killed at
    /// once, so no Closing events or later cleanup run.
    /// </summary>
    public virtual void CleanUp(bool selfDestruct = false)
    {
        if (selfDestruct == true)
        {
            Process.GetCurrentProcess().Kill();
        }
    }

    public virtual void LoadSettings()
    {
        var setting = SettingsManager.Get<UserSettings>();
        ApplyWindowSettings(setting);
    }

    protected virtual void ApplyWindowSettings(IWindowsSettings windowsSetting)
    {
        // A missing location or size falls back to (0,0).
        var windowLocation = (Point?)windowsSetting.GetPropertyValue(nameof(windowsSetting.LastWindowLocation)) ?? new Point(0, 0);
        var windowSize = (System.Windows.Size?)windowsSetting.GetPropertyValue(nameof(windowsSetting.LastWindowSize)) ?? new System.Windows.Size(0, 0);

        // Only the top-left corner, truncated to whole pixels, is tested against the screens. A
        // window saved at (-1920, 100) is placed there only while a monitor still covers that
        // point; otherwise startup placement is left alone.
        var windowPosition = new System.Drawing.Point((int)windowLocation.X, (int)windowLocation.Y);
        if (System.Windows.Forms.Screen.AllScreens.Any(screen => screen.Bounds.Contains(windowPosition)))
        {
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = windowPosition.X;
            Top = windowPosition.Y;
            Width = windowSize.Width;
            Height = windowSize.Height;
        }

        // Applied whether or not the position was accepted, and a window with no saved state opens
        // maximized.
        WindowState = (WindowState?)windowsSetting.GetPropertyValue(nameof(windowsSetting.LastWindowState)) ?? WindowState.Maximized;
    }


    public virtual void SaveSettings()
    {
        // Reading, updating and saving run together on the dispatcher thread, so the window
        // properties can be read safely from any caller.
        Dispatcher?.Invoke(() =>
        {
            var windowSettings = SettingsManager.Get<UserSettings>();
            UpdateWindowSettings(windowSettings);
            SettingsManager.Save<UserSettings>();
        });
    }

    protected virtual void UpdateWindowSettings(IWindowsSettings windowsSetting)
    {
        windowsSetting.SetPropertyValue(nameof(windowsSetting.LastWindowState), WindowState);
        // Only a normal window's own Width, Height, Left and Top are its restorable placement;
        // otherwise RestoreBounds is used.
        if (WindowState == WindowState.Normal)
        {
            windowsSetting.SetPropertyValue(nameof(windowsSetting.LastWindowSize), new System.Windows.Size(Width, Height));
            windowsSetting.SetPropertyValue(nameof(windowsSetting.LastWindowLocation), new Point(Left, Top));
        }
        else
        {
            // RestoreBounds is Rect.Empty, with infinite values, until the window has restorable
            // bounds. In that case the previously saved size and location are kept.
            if (!double.IsInfinity(RestoreBounds.Size.Width) && !double.IsInfinity(RestoreBounds.Size.Height)
                && !double.IsInfinity(RestoreBounds.Location.X) && !double.IsInfinity(RestoreBounds.Location.Y))
            {
                windowsSetting.SetPropertyValue(nameof(windowsSetting.LastWindowSize), RestoreBounds.Size);
                windowsSetting.SetPropertyValue(nameof(windowsSetting.LastWindowLocation), RestoreBounds.Location);
            }
        }
    }

    public virtual void ResetIsClosing()
    {
        m_closing = false;
    }

    #endregion IBaseWindow
}
