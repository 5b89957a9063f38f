/*
 * Builds ABR test data. BuilderBase.Initialize creates the test data object. AddAbrItems then
 * stores the non-null entries on its AbrMeasurements and renames the test data through the name
 * provider. Every call returns this builder, so calls can be chained.
 */
using System;
using System.Linq;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Abr;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML.Structure;

namespace DRATELIO.Common.TestData.Class
{
    [Serializable]
    public class AbrBuilder : BuilderBase<IAbrBuilder, IAbrMeasurements>, IAbrBuilder
    {
        public AbrBuilder(Func<ITestData, string> nameFunc, ILogger logger = null) : base(nameFunc, logger)
        {
        }

        public AbrBuilder(INameProvider nameProvider, ILogger logger = null) : base(nameProvider, logger)
        {
        }

        protected override IAbrBuilder GetBuilder() => this;

        /// <summary>
        /// Unlike the audiometry list methods, an empty or all-null array is not stored: it only
        /// logs a warning and leaves any earlier items in place.
        /// </summary>
        public IAbrBuilder AddAbrItems(AuditoryBrainstemResponse[] abrItems)
        {
            // The pattern match also fails when the current test data does not hold an
            // AbrMeasurements, and that case takes the warning branch too.
            if (abrItems?.Any(abr => abr != null) == true &&
                TestData.Get<IAbrMeasurements>() is AbrMeasurements data)
            {
                data.AuditoryBrainstemResponseList =
                    abrItems.Where(abr => abr != null).ToArray();
                TestData.Name = NameProvider?.GetName(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), Resource.CONSTR_NO_TDATA,
                                   null, nameof(AddAbrItems), Resource.RES_CLASS_FILE, 73);
            }

            return this;
        }
    }
}
