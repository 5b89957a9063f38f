/*
 * Turns a DisplayTypeEnum into the VisualizationTypeEnum used by measurement views, for one-way
 * bindings only.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GeneralViewLib.MeasurementViews;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DRATELIO.GeneralViewLib.Class
{
    public class DisplayTypeToVisualizationTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or one that is not a DisplayTypeEnum, yields null.
            if (value is DisplayTypeEnum displayTypeEnum)
            {
                switch (displayTypeEnum)
                {
                    case DisplayTypeEnum.Table:
                        return VisualizationTypeEnum.Table;
                    // All four audiogram standards give Diagram, so the standard chosen does not
                    // affect which view family is used.
                    case DisplayTypeEnum.AudiogramIso389:
                    case DisplayTypeEnum.AudiogramIso8253:
                    case DisplayTypeEnum.AudiogramAnsiS31996:
                    case DisplayTypeEnum.AudiogramJis:
                        return VisualizationTypeEnum.Diagram;
                    case DisplayTypeEnum.None:
                        return VisualizationTypeEnum.None;
                    default:
                        // An enum value not listed above, such as a new member or a cast integer,
                        // raises an exception instead of falling back to None.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
