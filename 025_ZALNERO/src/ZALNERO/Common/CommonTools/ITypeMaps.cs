/*
 * Supplies two groups of TypeMap entries, single and multi, to callers.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.CommonTools
{
    public interface ITypeMaps
    {
        IEnumerable<TypeMap> GetSingleTypes();
        IEnumerable<TypeMap> GetMultiTypes();
    }
}
