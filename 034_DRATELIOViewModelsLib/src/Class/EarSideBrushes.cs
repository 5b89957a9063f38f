/*
 * Supplies frozen WPF brushes for each ear side, read once from the running application's
 * resources with fixed system colours as fallbacks. The static constructor fills all seven
 * read-only properties before any member is first used, and Get maps an EarSide plus a hover flag
 * to one of them.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.SybeNo.Class;
using Brushes = System.Windows.Media.Brushes;

namespace DRATELIO.ViewModelsLib.Class
{
    public static class EarSideBrushes
    {
        static EarSideBrushes()
        {
            try
            {
                // A missing key, or a resource that is not a SolidColorBrush, makes the cast yield
                // null, so the fixed colour is used instead.
                Left = Application.Current.Resources["LeftBrush"] as SolidColorBrush ?? Brushes.Blue;
                LeftHover = Application.Current.Resources["LeftHoverBrush"] as SolidColorBrush ?? Brushes.RoyalBlue;
                Right = Application.Current.Resources["RightBrush"] as SolidColorBrush ?? Brushes.Red;
                RightHover = Application.Current.Resources["RightHoverBrush"] as SolidColorBrush ?? Brushes.IndianRed;
                Both = Application.Current.Resources["MainMenuBackground"] as SolidColorBrush ?? Brushes.Black;
                Binaural = Application.Current.Resources["DefaultDarkForeground"] as SolidColorBrush ?? Brushes.Black;
                BinauralHover = Application.Current.Resources["EmptyOrInactive"] as SolidColorBrush ?? Brushes.DarkGray;

                // Freezing makes the brushes read-only and usable from any thread; if anything
                // here throws, the catch replaces every brush, including those already assigned.
                Left.Freeze();
                LeftHover.Freeze();
                Right.Freeze();
                RightHover.Freeze();
                Both.Freeze();
                Binaural.Freeze();
                BinauralHover.Freeze();
            }
            catch (Exception exception)
            {
                // Reached for example when there is no current Application; the built-in Brushes
                // used below are already frozen.
                MessageLogger.Log(LogLevel.Error, typeof(EarSideBrushes), exception);
                
                Left = Brushes.Blue;
                LeftHover = Brushes.RoyalBlue;
                Right = Brushes.Red;
                RightHover = Brushes.IndianRed;
                Both = Brushes.Black;
                Binaural = Brushes.Black;
                BinauralHover = Brushes.DarkGray;
            }
        }

        public static SolidColorBrush Left { get; }

        public static SolidColorBrush LeftHover { get; }

        public static SolidColorBrush Right { get; }
        
        public static SolidColorBrush RightHover { get; }

        public static SolidColorBrush Both { get; }

        public static SolidColorBrush Binaural { get; }

        public static SolidColorBrush BinauralHover { get; }

        /// <summary>
        /// For example, Get(EarSide.Right, true) returns RightHover, and Get(EarSide.Left) returns
        /// Left.
        /// </summary>
        public static SolidColorBrush Get(EarSide earSide, bool hover = false)
        {
            switch (earSide)
            {
                case EarSide.Left:
                    return hover ? LeftHover : Left;
                case EarSide.Right:
                    return hover ? RightHover : Right;
                case EarSide.Binaural:
                    return hover ? BinauralHover : Binaural;
                // None and LeftRight have no brush and throw InvalidEnumArgumentException, while
                // values outside the enum throw ArgumentOutOfRangeException instead.
                case EarSide.None:
                case EarSide.LeftRight:
                    throw new InvalidEnumArgumentException(nameof(earSide));
                default:
                    throw new ArgumentOutOfRangeException(nameof(earSide), earSide, null);
            }
        }
    }
}
