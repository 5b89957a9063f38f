/*
 * Base for per-ear measurement view models. Subclasses supply the measurement type and ear side,
 * and the base derives the localized ear label and the display colour. The colour comes from a
 * shared per-side brush until ChangeColor installs an override, which is frozen on its next read.
 * HasData and MeasurementInfo supply defaults that subclasses may override.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels
{
    public abstract class EarMeasurementViewModel : ViewModelsLib.BaseViewModel
    {
        #region Color

        public abstract MeasurementTypeEnum MeasurementType { get; }
        public abstract EarSide EarSide { get; }

        #region View Model
        public string LocalizedEarSide => EarSide.ToLocalizedString();

        public Color Color => ColorBrush.Color;

        private SolidColorBrush m_colorBrush;
        public SolidColorBrush ColorBrush
        {
            get
            {
                // An override brush is frozen before it is returned, which makes it unmodifiable
                // and usable from other threads in WPF.
                if (m_colorBrush != null)
                {
                    if (!m_colorBrush.IsFrozen)
                    {
                        m_colorBrush.Freeze();
                    }
                    return m_colorBrush;
                }

                // Without an override the shared brush for the side is returned, and any other
                // EarSide value gets Pink.
                switch (EarSide)
                {
                    case EarSide.Right:
                        return EarSideBrushes.Right;
                    case EarSide.Left:
                        return EarSideBrushes.Left;
                    case EarSide.Both:
                        return EarSideBrushes.Both;
                    case EarSide.Binaural:
                        return EarSideBrushes.Binaural;
                }

                return Brushes.Pink;
            }
        }

        #endregion View Model

        #endregion Color

        #region Taken from TestData Config

        #region Standard Settings

        public virtual bool HasData => true;

        #region DeviceInformation

        #region Tabs

        #region View Model

        public virtual IEnumerable<RichString> MeasurementInfo => Enumerable.Empty<RichString>();

        #endregion View Model

        #endregion Tabs

        #endregion DeviceInformation
        #endregion Standard Settings
        #endregion Taken from TestData Config

        /// <summary>
        /// Replaces any earlier override. No change notification is raised here, so bound views
        /// show the new colour only when they re-read ColorBrush or Color.
        /// </summary>
        public void ChangeColor(Color newColor)
        {
            m_colorBrush = new SolidColorBrush(newColor);
        }
    }
}
