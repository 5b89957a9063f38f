/*
 * A content control with no logic of its own; its whole look comes from the theme style keyed on
 * PatientList.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
namespace DRATELIO.ObviNor.Controls.Symbols
{
    [ContentProperty("Content")]
    public class PatientList : ContentControl
    {
        static PatientList()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PatientList), new FrameworkPropertyMetadata(typeof(PatientList)));
        }
    }
}
