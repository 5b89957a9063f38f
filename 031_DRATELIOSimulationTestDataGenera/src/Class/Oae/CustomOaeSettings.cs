/*
 * Holds the options of a simulated OAE measurement, read-only after construction. The constructor
 * takes a snapshot of the custom values and turns null into an empty array, and GetValue looks a
 * value up by type.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Simulation.TestDataGenerator.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Oae
{
    public class CustomOaeSettings
    {
        public CustomOaeSettings(OaeProtocol protocol, InstrumentGraphType graphType, MeasurementStatus result, bool autoStop, bool reversed, IEnumerable<CustomValueViewModel<double>> customValues)
        {
            Protocol = protocol;
            GraphType = graphType;
            Result = result;
            AutoStop = autoStop;
            Reversed = reversed;
            CustomValues = customValues?.ToArray() ?? new CustomValueViewModel<double>[0];
        }

        public OaeProtocol Protocol { get; }

        public InstrumentGraphType GraphType { get; }

        public MeasurementStatus Result { get; }

        public bool AutoStop { get; }

        public bool Reversed { get; }

        public CustomValueViewModel<double>[] CustomValues { get; }

        /// <summary>
        /// Only the first entry of a type counts; with no entry of that type it returns
        /// defaultValue.
        /// </summary>
        public double GetValue(CustomValueType type, double defaultValue) => CustomValues.FirstOrDefault(v => v.Type == type)?.Value ?? defaultValue;
    }
}
