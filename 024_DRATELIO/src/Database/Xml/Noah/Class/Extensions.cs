/*
 * Helpers for mapping internal test data to the Noah XML export. IsValid rejects the int and
 * double MinValue or MaxValue sentinels. ToUnit chooses a unit from a probe frequency.
 * ToTypeOfData maps the three supported Noah data types and throws for any other. SplitRightLeft
 * divides impedance or OAE test data into separate right-ear and left-ear test data. It rebuilds
 * each side with TestDataBuilder, using the source name, create date and device information.
 */
namespace DRATELIO.Database.Xml.Noah.Class
{
    using DRATELIO.Common.TestData.Class;
    using DRATELIO.Common.TestData.Enums;
    using DRATELIO.Common.TestData.Impedance.Measurements;
    using DRATELIO.Common.TestData.Interface;
    using DRATELIO.Common.TestData.Oae;
    using DRATELIO.Database.Xml.Noah.Enums;
    using DRATELIO.Database.Xml.Noah.Measurements;
    using System;
    using System.Linq;

    public static class Extensions
    {
        /// <summary>
        /// Pattern matching on the boxed value supports only int and double. Any other type,
        /// including null, falls to the default case and throws.
        /// </summary>
        private static bool IsMinValue(this object value)
        {
            switch (value)
            {
                case int v:
                    return v.Equals(int.MinValue);
                case double v:
                    return v.Equals(double.MinValue);
                default:
                    throw new NotImplementedException("The Type is not Supported for IsMinValue");
            }
        }

        /// <summary>
        /// This mirrors IsMinValue: it handles only int and double, and throws
        /// NotImplementedException for anything else.
        /// </summary>
        private static bool IsMaxValue(this object value)
        {
            switch (value)
            {
                case int v:
                    return v.Equals(int.MaxValue);
                case double v:
                    return v.Equals(double.MaxValue);
                default:
                    throw new NotImplementedException("The Type is not Supported for IsMaxValue");
            }
        }

        /// <summary>
        /// Return <see cref="Unit_Type.MilliLiter"/> or <see cref="Unit_Type.MilliMho"/> depending on frequency is 200 or 226.
        /// </summary>
        /// <param name="frequency">Given as value 200 or 226</param>
        /// <returns>Unit_Type.MilliLiter or Unit_Type.MilliMho depens on frequency input</returns>
        internal static Unit_Type ToUnit(this double frequency)
        {
            // MilliLiter is the default, so any frequency other than exactly 226 (for example 200
            // or 1000) gives MilliLiter.
            var unitType = Unit_Type.MilliLiter;
            if (frequency.Equals(226d))
            {
                unitType = Unit_Type.MilliMho;
            }

            return unitType;
        }

        /// <summary>
        /// Check if value is valid.
        /// </summary>
        /// <param name="value">Value to valid</param>
        /// <returns>True if value is valid false otherwise</returns>
        internal static bool IsValid(this object value)
        {
            // For example, 5 or 3.2 is valid, while int.MaxValue or double.MinValue is not. A
            // float, long or null argument throws, because of the helpers above.
            return !value.IsMinValue() && !value.IsMaxValue();
        }

        /// <summary>
        /// Converts <see cref="DataType" /> to <see cref="TypeTypeOfDataEnum" />
        /// </summary>
        /// <param name="dataType">Data type to be converted</param>
        /// <returns>Type of data</returns>
        public static TypeTypeOfDataEnum ToTypeOfData(this DataType dataType)
        {
            // Only three DataType values have a mapping here. Any other value throws
            // NotSupportedException rather than returning a default.
            switch (dataType)
            {
                case DataType.dtc_Audiogram:
                    return TypeTypeOfDataEnum.Audiogram;
                case DataType.dtc_Impedance_L:
                    return TypeTypeOfDataEnum.ImpedanceLeft;
                case DataType.dtc_Impedance_R:
                    return TypeTypeOfDataEnum.ImpedanceRight;
                default:
                    throw new NotSupportedException($"Noah data type '{dataType}' is not supported.");
            }
        }

        /// <summary>Split test data for right and left ear. Value <c>null</c> is returned for ear side with no data.</summary>
        /// <param name="testData">The test data.</param>
        /// <returns>Testdata for right and left ear</returns>
        public static (ITestData, ITestData) SplitRightLeft(this ITestData testData)
        {
            // When the data holds neither impedance nor OAE measurements, the whole input is
            // returned unchanged as the first (right) element and the second (left) element is
            // null.
            if (!testData.HasData<IImpedanceMeasurements>() && !testData.HasData<IOaeMeasurements>())
            {
                return (testData, null);
            }

            // The impedance branch is checked first. If the data holds both impedance and OAE
            // measurements, only the impedance items are split and the OAE items are not carried
            // over.
            if (testData.Get<IImpedanceMeasurements>() is IImpedanceMeasurements impedance)
            {
                var builderLeft = new TestDataBuilder<IImpedanceMeasurements>(t => testData.Name);
                builderLeft.CreateNewTestData(impedance.CreateDate).AddDeviceInformation(testData.DeviceInformation);

                var builderRight = new TestDataBuilder<IImpedanceMeasurements>(t => testData.Name);
                builderRight.CreateNewTestData(impedance.CreateDate).AddDeviceInformation(testData.DeviceInformation);

                // When a collection is null, the null-conditional chain passes null rather than an
                // empty array to the builder.
                builderLeft.AddTympanogramItems(impedance.Tympanograms?.Where(p => EarSide.Left == p.EarSide).ToArray());
                builderRight.AddTympanogramItems(impedance.Tympanograms?.Where(p => EarSide.Right == p.EarSide).ToArray());

                builderLeft.AddReflexItems(impedance.Reflexes?.Where(p => EarSide.Left == p.EarSide).ToArray());
                builderRight.AddReflexItems(impedance.Reflexes?.Where(p => EarSide.Right == p.EarSide).ToArray());

                builderLeft.AddReflexDecayItems(impedance.ReflexDecays?.Where(p => EarSide.Left == p.EarSide).ToArray());
                builderRight.AddReflexDecayItems(impedance.ReflexDecays?.Where(p => EarSide.Right == p.EarSide).ToArray());

                builderLeft.AddETF1Items(impedance.Etf1s?.Where(p => EarSide.Left == p.EarSide).ToArray());
                builderRight.AddETF1Items(impedance.Etf1s?.Where(p => EarSide.Right == p.EarSide).ToArray());

                builderLeft.AddETF2Items(impedance.Etf2s?.Where(p => EarSide.Left == p.EarSide).ToArray());
                builderRight.AddETF2Items(impedance.Etf2s?.Where(p => EarSide.Right == p.EarSide).ToArray());

                // The tuple order is (right, left). A side whose builder ended up with no
                // impedance data becomes null, so an input with only left-ear tympanograms yields
                // (null, leftData).
                return (
                    builderRight.GetTestData().HasData<IImpedanceMeasurements>() ? builderRight.GetTestData() : null,
                    builderLeft.GetTestData().HasData<IImpedanceMeasurements>() ? builderLeft.GetTestData() : null);
            }

            // This branch is reached only when no impedance measurements instance was returned.
            // OAE items are split by EarSide in the same way as above.
            if (testData.Get<IOaeMeasurements>() is IOaeMeasurements oae)
            {
                var builderLeft = new TestDataBuilder<IOaeMeasurements>(t => testData.Name);
                builderLeft.CreateNewTestData(oae.CreateDate).AddDeviceInformation(testData.DeviceInformation);

                var builderRight = new TestDataBuilder<IOaeMeasurements>(t => testData.Name);
                builderRight.CreateNewTestData(oae.CreateDate).AddDeviceInformation(testData.DeviceInformation);

                builderLeft.AddOaeItems(oae.OtoacousticEmissions?.Where(p => EarSide.Left == p.EarSide).ToArray());
                builderRight.AddOaeItems(oae.OtoacousticEmissions?.Where(p => EarSide.Right == p.EarSide).ToArray());

                return (
                    builderRight.GetTestData().HasData<IOaeMeasurements>() ? builderRight.GetTestData() : null,
                    builderLeft.GetTestData().HasData<IOaeMeasurements>() ? builderLeft.GetTestData() : null);
            }

            // This is reached only when HasData reported data but neither Get call returned a
            // measurements instance.
            throw new InvalidOperationException("TestData contains no data to be split");
        }
    }
}
