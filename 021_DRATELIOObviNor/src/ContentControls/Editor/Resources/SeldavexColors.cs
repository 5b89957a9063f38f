/*
 * Holds the palette as fixed colours built from RGB triples, then derives text, button and menu
 * roles from them. Each property is set once when the class is first used. Roles copy a base
 * colour's value, so palette and roles share values but not storage.
 */
namespace DRATELIO.ObviNor.ContentControls.Editor.Resources
{
    /// <summary>
    /// SELDAVEX colors. All base colors define here.
    /// </summary>
    public class SeldavexColors
    {
        /// <summary>
        /// Color.FromRgb sets alpha to 255, so every colour here is fully opaque; a translucent
        /// variant has to be built separately with FromArgb.
        /// </summary>
        public static System.Windows.Media.Color DarkBlue { get; } = System.Windows.Media.Color.FromRgb(60, 80, 100);
        public static System.Windows.Media.Color MediumBlue { get; } = System.Windows.Media.Color.FromRgb(99, 115, 131);
        public static System.Windows.Media.Color LightBlue { get; } = System.Windows.Media.Color.FromRgb(118, 132, 146);
        public static System.Windows.Media.Color SkyBlue { get; } = System.Windows.Media.Color.FromRgb(0, 110, 170);
        public static System.Windows.Media.Color SeaBlue { get; } = System.Windows.Media.Color.FromRgb(100, 170, 200);
        public static System.Windows.Media.Color BabyBlue { get; } = System.Windows.Media.Color.FromRgb(204, 226, 238);
        public static System.Windows.Media.Color DarkGray { get; } = System.Windows.Media.Color.FromRgb(90, 90, 90);
        public static System.Windows.Media.Color Gray { get; } = System.Windows.Media.Color.FromRgb(160, 160, 160);
        public static System.Windows.Media.Color CoolGray { get; } = System.Windows.Media.Color.FromRgb(235, 235, 235);
        public static System.Windows.Media.Color Black { get; } = System.Windows.Media.Color.FromRgb(29, 29, 29);
        public static System.Windows.Media.Color TextGray { get; } = System.Windows.Media.Color.FromRgb(126, 126, 126);
        public static System.Windows.Media.Color White { get; } = System.Windows.Media.Color.FromRgb(255, 255, 255);

        /// <summary>
        /// Emerald, Yellow and Red reappear below as the active button values 80,215,140,
        /// 240,200,15 and 230,75,60. Those are written out again as literals rather than read from
        /// these properties, so editing an accent here leaves the matching button colour unchanged.
        /// </summary>
        public static System.Windows.Media.Color Lime { get; } = System.Windows.Media.Color.FromRgb(175, 205, 50);
        public static System.Windows.Media.Color Emerald { get; } = System.Windows.Media.Color.FromRgb(80, 215, 140);
        public static System.Windows.Media.Color Olive { get; } = System.Windows.Media.Color.FromRgb(50, 78, 55);
        public static System.Windows.Media.Color Magenta { get; } = System.Windows.Media.Color.FromRgb(215, 0, 110);
        public static System.Windows.Media.Color Red { get; } = System.Windows.Media.Color.FromRgb(230, 75, 60);
        public static System.Windows.Media.Color Berry { get; } = System.Windows.Media.Color.FromRgb(100, 25, 75);
        public static System.Windows.Media.Color Yellow { get; } = System.Windows.Media.Color.FromRgb(240, 200, 15);
        public static System.Windows.Media.Color Amber { get; } = System.Windows.Media.Color.FromRgb(240, 165, 40);
        public static System.Windows.Media.Color Orange { get; } = System.Windows.Media.Color.FromRgb(235, 90, 40);


        public static System.Windows.Media.Color LightGray { get; } = System.Windows.Media.Color.FromRgb(190, 195, 200);

        /// <summary>
        /// Each active button colour has a highlight partner below in the same colour family. The
        /// blue, green and red highlights are darker on every channel; for example, blue 85,95,105
        /// becomes 40,55,70.
        /// </summary>
        public static System.Windows.Media.Color ActiveButtonBlue { get; } = System.Windows.Media.Color.FromRgb(85, 95, 105);
        public static System.Windows.Media.Color ActiveButtonGreen { get; } = System.Windows.Media.Color.FromRgb(80, 215, 140);
        public static System.Windows.Media.Color ActiveButtonYellow { get; } = System.Windows.Media.Color.FromRgb(240, 200, 15);
        public static System.Windows.Media.Color ActiveButtonRed { get; } = System.Windows.Media.Color.FromRgb(230, 75, 60);

        public static System.Windows.Media.Color ActiveButtonHighlightBlue { get; } = System.Windows.Media.Color.FromRgb(40, 55, 70);
        public static System.Windows.Media.Color ActiveButtonHighlightGreen { get; } = System.Windows.Media.Color.FromRgb(40, 175, 100);
        public static System.Windows.Media.Color ActiveButtonHighlightYellow { get; } = System.Windows.Media.Color.FromRgb(243, 156, 17);
        public static System.Windows.Media.Color ActiveButtonHighlightRed { get; } = System.Windows.Media.Color.FromRgb(195, 60, 45);

        /// <summary>
        /// Static initializers run in textual order, so these role aliases must stay below the base
        /// colours they read. If one were moved above its base, it would copy the default Color,
        /// which is transparent 0,0,0,0.
        /// </summary>
        public static System.Windows.Media.Color PassiveTextDark { get; } = Black;
        public static System.Windows.Media.Color PassiveTextLight { get; } = White;
        public static System.Windows.Media.Color ActiveTextDark { get; } = DarkBlue;
        public static System.Windows.Media.Color ActiveTextLight { get; } = White;

        /// <summary>
        /// Menu roles reuse palette entries by value: a highlighted item is white on SeaBlue and a
        /// selected one is white on SkyBlue, while sub items switch to DarkGray text on CoolGray.
        /// </summary>
        public static System.Windows.Media.Color MenuHighLightBackground { get; } = SeaBlue;
        public static System.Windows.Media.Color MenuHighLightForeground { get; } = White;
        public static System.Windows.Media.Color MenuSelectionBackground { get; } = SkyBlue;
        public static System.Windows.Media.Color MenuSelectionForeground { get; } = White;
        public static System.Windows.Media.Color MenuBackground { get; } = Gray;
        public static System.Windows.Media.Color MenuSubItemBackground { get; } = CoolGray;
        /// <summary>
        /// MenuTopLevelSelectedBackground and MenuSubItemForeground both resolve to DarkGray,
        /// 90,90,90.
        /// </summary>
        public static System.Windows.Media.Color MenuTopLevelSelectedBackground { get; } = DarkGray;
        public static System.Windows.Media.Color MenuItemForeground { get; } = White;
        public static System.Windows.Media.Color MenuSubItemForeground { get; } = DarkGray;
    }
}
