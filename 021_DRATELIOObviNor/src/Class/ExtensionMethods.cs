/*
 * Extension helpers for WPF views: visual- and logical-tree searches, a check for visuals outside
 * any window, tooltip text for routed commands, running delegates on the application dispatcher,
 * and turning a RichString into a formatted Run. The tree searches recurse and return null or an
 * empty sequence when nothing matches. The dispatcher helpers need Application.Current to exist.
 */
using DRATELIO.SybeNo.Interface;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace DRATELIO.ObviNor.Class
{
    public static class ExtensionMethods
    {
        private const string ToolTipPrefix = "ToolTip_";

        /// <summary>
        /// Lazy depth-first search. A matching child is yielded but its own descendants are not
        /// searched, so a T nested inside another T is never returned.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T childAsT)
                {
                    yield return childAsT;
                }
                else
                {
                    foreach (T childOfChild in child.FindVisualChildren<T>())
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Starts with the element itself, so an element of type T returns itself; null input
        /// returns null.
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject parent = element;
            while (parent != null)
            {
                if (parent is T typedParent)
                {
                    return typedParent;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }

        /// <summary>
        /// True when the visual is not a Window and has no Window among its visual ancestors.
        /// </summary>
        public static bool IsOffscreenRendering(this Visual visual)
        {
            if (visual is Window) return false;
            return FindVisualParent<Window>(visual) == null;
        }

        public static string GetCommandToolTip(this ITranslator<StringIDEnum> translator, RoutedCommand command)
        {
           // The key is the prefix plus the command name, so a command named Save looks up
           // ToolTip_Save. When no such enum member exists the command name itself is returned,
           // and for a null command the fallback is null.
           return Enum.TryParse<StringIDEnum>(ToolTipPrefix + command?.Name, out StringIDEnum temp) ? translator.GetString(temp, false) : command?.Name;
        }
        
        /// <summary>
        /// Searches for an element with the given Uid in the logical tree of the given root element.
        /// </summary>
        /// <param name="rootElement">The root element from where to start the search.</param>
        /// <param name="uid">The Uid to search for.</param>
        /// <returns>The UIElement with the given Uid, or null if no UIElement with the given Uid was found.</returns>
        public static UIElement GetElementByUid(this DependencyObject rootElement, string uid)
        {
            // Only UIElement children are compared and descended into; other logical children are
            // skipped along with their subtrees. The root itself is never compared.
            foreach (UIElement element in LogicalTreeHelper.GetChildren(rootElement).OfType<UIElement>())
            {
                if (element.Uid == uid) return element;
                UIElement resultElement = element.GetElementByUid(uid);
                if (resultElement != null) return resultElement;
            }
            return null;
        }
        
        [Obsolete]
        public static void DoWpfEvents(this Window window, DispatcherPriority priority = DispatcherPriority.Render)
        {
            if (window == null) throw new ArgumentNullException(nameof(window));
      
            // BeginInvoke queues an empty delegate at the given priority and returns without
            // waiting for it to run.
            Application.Current.Dispatcher?.BeginInvoke(priority, new Action(delegate { }));
        }

        /// <summary>
        /// On the UI thread the action runs directly. From any other thread Dispatcher.Invoke
        /// blocks the caller until the action has finished on the UI thread.
        /// </summary>
        public static void SafeInvoke<T>(this Action<T> action, T parameter)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                action.Invoke(parameter);
            }
            else Application.Current.Dispatcher.Invoke(new Action(() => action.Invoke(parameter)));
        }

        public static void SafeInvoke(this Action action)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                action.Invoke();
            }
            else Application.Current.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Each nullable flag is applied only when it has a value, so null leaves the Run's
        /// inherited formatting. IsUnderlined false sets TextDecorations to null.
        /// </summary>
        public static Inline ToInline(this RichString richString)
        {
            Run run = new Run(richString.Text);

            if (richString.Brush != null)
            {
                run.Foreground = richString.Brush;
            }

            if (richString.IsBold.HasValue)
            {
                run.FontWeight = richString.IsBold.Value ? FontWeights.Bold : FontWeights.Normal;
            }

            if (richString.IsItalic.HasValue)
            {
                run.FontStyle = richString.IsItalic.Value ? FontStyles.Italic : FontStyles.Normal;
            }

            if (richString.IsUnderlined.HasValue)
            {
                run.TextDecorations = richString.IsUnderlined.Value ? TextDecorations.Underline : null;
            }

            return run;
        }
    }
}
