namespace DRATELIO.Common.TestData.Abr
{
    /// <summary>
    /// Represents the base-values-class of a impedance influential abr measurement.
    /// </summary>
    public class Impedance
    {
        /// <summary>
        /// Gets/sets the mastoid.
        /// </summary>
        public double Mastoid { get; set; }

        /// <summary>
        /// Gets/sets the vertex.
        /// </summary>
        public double Vertex { get; set; }

        /// <summary>
        /// Gets/sets the ground.
        /// </summary>
        public double Ground { get; set; }
    }
}
