/*
 * Reads and writes one production date per UnitType, and GetUnitList gives the units this instance
 * covers.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;
    using System.Collections.Generic;

    public interface IProductionDates
    {
        DateTime GetProductionDate(UnitType unit);

        void SetProductionDate(UnitType unit, DateTime date);

        IEnumerable<UnitType> GetUnitList();
    }
}
