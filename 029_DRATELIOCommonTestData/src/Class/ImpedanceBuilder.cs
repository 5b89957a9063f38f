/*
 * Fills the impedance part of a test data object through chained calls, where each Add method sets
 * one measurement list and returns the same builder. Every Add method reads TestData, which the
 * base class holds, and casts its measurements to the XML structure class. It then stores a copy
 * of the input with null entries removed and recomputes TestData.Name through NameProvider, so the
 * name follows the content. A null array, or measurements of another type, only logs a warning and
 * leaves the data unchanged.
 */
namespace DRATELIO.Common.TestData.Class;

using Impedance.Measurements;
using Interface;
using Logging.Interface;
using System;
using System.Linq;

/// <inheritdoc cref="BuilderBase{T, T2}" />
/// <inheritdoc cref="IImpedanceBuilder" />
[Serializable]
public class ImpedanceBuilder : BuilderBase<IImpedanceBuilder, IImpedanceMeasurements>, IImpedanceBuilder
{
    #region Constructors

    public ImpedanceBuilder(Func<ITestData, string> nameFunc, ILogger logger = null) : base(nameFunc, logger) { }

    public ImpedanceBuilder(INameProvider nameProvider, ILogger logger = null) : base(nameProvider, logger) { }

    #endregion

    /// <summary>
    /// Returning this lets chained calls inherited from the base class come back as the impedance
    /// builder interface.
    /// </summary>
    protected override IImpedanceBuilder GetBuilder() => this;

    public IImpedanceBuilder AddETF1Items(ETF1[] etf1Items)
    {
        // A null array goes to the warning below, while an empty array passes and sets the list to
        // an empty array.
        if (etf1Items != null)
        {
            // The as cast yields null when the test data holds no impedance measurements or holds
            // another implementation, and both cases fall through to the warning.
            var impedanceMeasurements = TestData.Get<IImpedanceMeasurements>() as XML.Structure.ImpedanceMeasurements;

            if (impedanceMeasurements != null)
            {
                // The assignment replaces any list set earlier rather than appending to it; for
                // example [a, null, b] is stored as [a, b].
                impedanceMeasurements.ETF1List = etf1Items.Where(etf1 => etf1 != null).ToArray();
                // The name is recomputed after every change, and without a name provider it
                // becomes null.
                TestData.Name = NameProvider?.GetName(TestData);
                return GetBuilder();
            }
        }

        // The builder is returned even on failure, so a call chain continues instead of stopping.
        Logger?.LogWarning(GetType(), "Tried to add a malformed ETF1 Array or to a null reference of 'ImpedanceMeasurements'!");
        return GetBuilder();
    }

    public IImpedanceBuilder AddETF2Items(ETF2[] etf2Items)
    {
        if (etf2Items != null)
        {
            var impedanceMeasurements = TestData.Get<IImpedanceMeasurements>() as XML.Structure.ImpedanceMeasurements;

            if (impedanceMeasurements != null)
            {
                // This follows the same rule as the ETF1 list: it replaces the earlier list and
                // drops null entries.
                impedanceMeasurements.ETF2List = etf2Items.Where(etf2 => etf2 != null).ToArray();
                TestData.Name = NameProvider?.GetName(TestData);
                return GetBuilder();
            }
        }

        Logger?.LogWarning(GetType(), "Tried to add a malformed ETF2 array or to a null reference of 'ImpedanceMeasurements'!");
        return GetBuilder();
    }

    public IImpedanceBuilder AddReflexDecayItems(ReflexDecay[] reflexDecay)
    {
        if (reflexDecay != null)
        {
            var impedanceMeasurements = TestData.Get<IImpedanceMeasurements>() as XML.Structure.ImpedanceMeasurements;

            if (impedanceMeasurements != null)
            {
                impedanceMeasurements.ReflexDecayList = reflexDecay.Where(decay => decay != null).ToArray();
                // Renaming after each list means the final name reflects all lists added so far.
                TestData.Name = NameProvider?.GetName(TestData);
                return GetBuilder();
            }
        }

        Logger?.LogWarning(GetType(), "Tried to add a malformed ReflexDecay-Array or to a null reference of 'ImpedanceMeasurements'!");
        return GetBuilder();
    }

    public IImpedanceBuilder AddReflexItems(Reflex[] reflexItems)
    {
        if (reflexItems != null)
        {
            var impedanceMeasurements = TestData.Get<IImpedanceMeasurements>() as XML.Structure.ImpedanceMeasurements;

            if (impedanceMeasurements != null)
            {
                impedanceMeasurements.ReflexList = reflexItems.Where(reflex => reflex != null).ToArray();
                TestData.Name = NameProvider?.GetName(TestData);
                return GetBuilder();
            }
        }

        Logger?.LogWarning(GetType(), "Tried to add a malformed reflex array or to a null reference of 'ImpedanceMeasurements'!");
        return GetBuilder();
    }

    public IImpedanceBuilder AddTympanogramItems(Tympanogram[] tympanogramItems)
    {
        if (tympanogramItems != null)
        {
            var impedanceMeasurements = TestData.Get<IImpedanceMeasurements>() as XML.Structure.ImpedanceMeasurements;

            if (impedanceMeasurements != null)
            {
                impedanceMeasurements.TympanogramList = tympanogramItems.Where(tymp => tymp != null).ToArray();
                TestData.Name = NameProvider?.GetName(TestData);
                return GetBuilder();
            }
        }

        Logger?.LogWarning(GetType(), "Tried to add a malformed tympanogram or to a null reference of 'ImpedanceMeasurements'!");
        return GetBuilder();
    }
}
