/*
 * Fills the Oae list of test data through chained calls that return the same builder. AddOaeItems
 * casts the measurements to the XML structure class, stores the non-null items and recomputes the
 * name. Unlike the other list builders, it accepts an empty array without changing anything.
 */
namespace DRATELIO.Common.TestData.Class;

using Interface;
using Logging.Interface;
using Oae;
using System;
using System.Linq;

/// <inheritdoc cref="BuilderBase{T, T2}" />
/// <inheritdoc cref="IOaeBuilder" />
[Serializable]
public class OaeBuilder : BuilderBase<IOaeBuilder, IOaeMeasurements>, IOaeBuilder
{
    #region Constructors

    public OaeBuilder(Func<ITestData, string> nameFunc, ILogger logger = null) : base(nameFunc, logger) { }

    public OaeBuilder(INameProvider nameProvider, ILogger logger = null) : base(nameProvider, logger) { }

    #endregion

    protected override IOaeBuilder GetBuilder() => this;

    public IOaeBuilder AddOaeItems(OtoacousticEmission[] oaeItems)
    {
        if (oaeItems != null)
        {
            var measurementsData = TestData.Get<IOaeMeasurements>() as XML.Structure.OaeMeasurements;

            if (measurementsData != null)
            {
                // An empty array returns without touching the list or the name and without a
                // warning. An array holding only nulls still stores an empty list.
                if (oaeItems.Length > 0)
                {
                    measurementsData.OtoacousticEmissionList = oaeItems.Where(oae => oae != null).ToArray();
                    TestData.Name = NameProvider?.GetName(TestData);
                }

                return GetBuilder();
            }
        }

        Logger?.LogWarning(GetType(), "Tried to add a malformed OaeArray or to a null reference of 'OaeMeasurements'!");
        return GetBuilder();
    }
}
