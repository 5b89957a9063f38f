/*
 * Item in a visibility list whose visibility is encoded in Index: int.MaxValue means hidden, any
 * other value means shown, and locked items count as shown whatever their index. Showing an item
 * stores short.MaxValue as a marker, which VisibilityListStackViewModel replaces with a position
 * once the item enters the visible view.
 */
using System;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.GuiViewModels.UserControls
{
    public class VisibilityItemViewModel : BaseViewModel
    {
        #region Fields / Properties
        private bool m_isEditing;
        private int m_index;        
        #endregion

        #region Constructors / Destructors
        public VisibilityItemViewModel(string title, string tooltip = null, object data = null, bool isLocked = false, bool canCollapse = false, Enum iconType = null)
        {
            Title = title;
            ToolTip = tooltip;
            Data = data;
            CanCollapse = canCollapse;
            IsLocked = isLocked;
            // A null icon type falls back to the Custom geometry icon.
            IconType = iconType ?? ViewModelsLib.Enums.GeometryIconTypeEnum.Custom;
        }

        #endregion
        
        #region Public Properties
        public bool IsVisible
        {
            // For a locked item, setting false still writes int.MaxValue to Index, but the getter
            // keeps returning true.
            get => IsLocked
                || !(int.MaxValue == Index);
            set
            {
                if (value == IsVisible)
                    return;

                // short.MaxValue (32767) marks an item that has just been shown and still needs a
                // real position.
                Index = value ? short.MaxValue : int.MaxValue;
                OnPropertyChanged(nameof(LocalizedToggleButtonTooltip));
            }
        }

        public bool IsEditing
        {
            get => m_isEditing;
            set
            {
                if (value == m_isEditing)
                    return;

                m_isEditing = value;
                OnPropertyChanged(nameof(IsEditing));
            }
        }

        public bool CanCollapse { get; }
        public bool IsLocked { get; }
        public Enum IconType { get; }
        public string Title { get; }
        public string ToolTip { get; }
        public bool HasToolTip => !string.IsNullOrEmpty(ToolTip);
        public int Index
        {
            get => m_index;
            set
            {
                if (value == m_index)
                    return;

                // IsVisible is raised only when the change crosses the int.MaxValue boundary: a
                // move from 2 to 5 raises only Index, while 2 to int.MaxValue raises both.
                var oldVisible = IsVisible;
                m_index = value;
                OnPropertyChanged(nameof(Index));

                if (oldVisible != IsVisible) // update notification if the index change altered the visibility
                {
                    OnPropertyChanged(nameof(IsVisible));
                }
            }
        }
        public object Data { get; }

        public string LocalizedToggleButtonTooltip => IsVisible ? LanguageReader.Instance.GetString(StringIDEnum.PROPERTY_EDITING_VISIBILITY_TOOLTIP_HIDE) : LanguageReader.Instance.GetString(StringIDEnum.PROPERTY_EDITING_VISIBILITY_TOOLTIP_SHOW);
        #endregion
    }
}
