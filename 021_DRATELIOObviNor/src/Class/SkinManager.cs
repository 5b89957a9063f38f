/*
 * Switches the application between dark and light style dictionaries by replacing the first merged
 * resource dictionary. After each switch it raises a static SkinChanged event with a null sender.
 */
using System;
using System.Windows;

namespace DRATELIO.ObviNor.Class
{
    public enum SkinIdEnum
    {
        None,
        Dark,
        Light
    }

    public class SkinManager
    {
        public static event EventHandler SkinChanged;

        /// <summary>
        /// Each access loads a fresh dictionary from the XAML resource.
        /// </summary>
        public static ResourceDictionary Dark
        {
            get { return new ResourceDictionary() { Source = new Uri("/ObviNor;Component/Styles/DarkStyle.xaml", UriKind.Relative) }; }
        }
        public static ResourceDictionary Light
        {
            get { return new ResourceDictionary() { Source = new Uri("/ObviNor;Component/Styles/LightStyle.xaml", UriKind.Relative) }; }
        }

        private static SkinIdEnum m_skinId = SkinIdEnum.None;

        public static SkinIdEnum SkinId
        {
            get => m_skinId;
            set
            {
                // Assigning the current value does nothing, so from the initial None no skin loads
                // until Dark or Light is set.
                if (m_skinId.Equals(value)) { return;  }
                m_skinId = value;
                ApplySkin(value);
            }
        }

        private static void ApplySkin(SkinIdEnum skin)
        {
            switch (skin)
            {
                case SkinIdEnum.Dark:
                    Application.Current.Resources.MergedDictionaries.Add(Dark);
                    break;
                case SkinIdEnum.Light:
                    Application.Current.Resources.MergedDictionaries.Add(Light);
                    break;
                default:
                    Application.Current.Resources.MergedDictionaries.Add(Dark);
                    break;
            }
            // Relies on the previous skin sitting at index 0: from [Dark], setting Light gives
            // [Dark, Light] and then [Light]. Any other dictionary at index 0 would be removed
            // instead.
            if (Application.Current.Resources.MergedDictionaries.Count > 1) { Application.Current.Resources.MergedDictionaries.RemoveAt(0); }
            OnSkinChanged();
        }

        private static void OnSkinChanged()
        {
            SkinChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
