using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Interface
{
    /// <summary>
    /// Abstraction of test data. An instance is the clinical term for a conventional
    /// examination of the hearing range.
    /// </summary>
    public interface ITestData
    {
        /// <summary>
        /// Device specific Information.
        /// </summary>
        DeviceInformation DeviceInformation { get; set; }

        /// <summary>
        /// Test data name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Device type derived from DeviceInformation class.
        /// </summary>
        DeviceEnum DeviceType { get; }

        /// <summary>
        /// Indicates if the instance contains data for a specific measurement type.
        /// </summary>
        /// <typeparam name="T">The measurement type, which inherits IMeasurements.</typeparam>
        /// <returns><c>true</c> if the the instance contains data for that measurement type.</returns>
        bool HasData<T>() where T : IMeasurements;

        /// <summary>
        /// Indicates if the instance contains data for a specific measurement type.
        /// </summary>
        /// <typeparam name="T">The measurement type, which inherits IMeasurements.</typeparam>
        /// <param name="earSide">The ear side.</param>
        /// <returns><c>true</c> if the the instance contains data for that measurement type.</returns>
        bool HasData<T>(EarSide earSide) where T : IMeasurements;

        /// <summary>
        /// Returns a type-safe instance of measurement data referring to the specified measurement
        /// type T.
        /// </summary>
        /// <typeparam name="T">The measurement type, which inherits IMeasurements.</typeparam>
        /// <returns>The measurement data of the spefified measurement type.</returns>
        T Get<T>() where T : IMeasurements;

        /// <summary>
        /// Serializes test data.
        /// </summary>
        /// <param name="logger">A logger used for logging operation details.</param>
        /// <returns>A byte array containing the serialized data.</returns>
        byte[] ToBytes(ILogger logger = null);

        /// <summary>
        /// Historic data may contain left and right ear sides interchanged.
        /// This leads to wrong clinical interpretation.
        /// Method invokes post and pre migrations.
        /// </summary>
        void HandleUnsignedInformation();
    }
}
