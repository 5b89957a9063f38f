/*
 * Adds a single Laerm object to the audiometry measurement data.
 */
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.XML.Structure
{
    public class LaermMeasurements : AudiometryMeasurements, ILaermMeasurements
    {
        public Laerm.LaermBase Laerm { get; set; }
    }
}
