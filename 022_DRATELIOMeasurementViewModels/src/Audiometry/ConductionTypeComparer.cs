/*
 * Orders conduction types by their position in a fixed list, for use in sorting.
 */
using DRATELIO.Common.TestData.Enums;
using System.Collections.Generic;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class ConductionTypeComparer : IComparer<ConductionTypes>
    {
        #region Private Properties

        /// <summary>
        /// Any type missing from this list gets index -1, so it sorts before every listed type, and
        /// two unlisted types compare as equal.
        /// </summary>
        private IList<ConductionTypes> m_orderedTypes = new List<ConductionTypes>()
        {
            ConductionTypes.CptPrimary,
            ConductionTypes.CptConfirmation,
            ConductionTypes.BonePrimary,
            ConductionTypes.BoneMasking,
            ConductionTypes.MaskingCompleted,
        };

        #endregion

        #region Public methods

        public int Compare(ConductionTypes x, ConductionTypes y)
        {
            var xIndex = m_orderedTypes.IndexOf(x);
            var yIndex = m_orderedTypes.IndexOf(y);
            // Example: CptPrimary (index 0) against BoneMasking (index 3) gives a negative result,
            // so CptPrimary comes first.
            return xIndex.CompareTo(yIndex);
        }

        #endregion
    }
}
