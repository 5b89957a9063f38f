/*
 * A growable list of INoahXDataType entries, which INoahXSessionFilter.DataTypes holds for its
 * queries. Copy gives an independent list to edit. GetEnumerator is redeclared with new, so
 * foreach over this type yields object items, while LINQ over IEnumerable<INoahXDataType> stays
 * typed.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// A data type object is used when querying for data in a session.
    /// Example:
    /// 
    /// Example 1:
    /// Both objects are equivivalent. The first returns all client Abc 3.x files since data type 0,3,-1 actually means
    /// OtoAccess Pro Client Module files and the last means "all client data" i.e. no filter for ext (abc).
    /// datatypes.add(app.datatype(6,3,65537))
    /// datatypes.add(app.datatype(6,3,65536))
    /// 
    /// datatypes.add(app.datatype(6,3,65537))
    /// datatypes.add(app.datatype(6,3,-1))
    /// 
    /// NOTE: A combination of true reftypcode and ext will be unavailable in a future version of NOAH ("65535" combined with 3)
    /// </summary>
    public interface INoahXDataTypes : IEnumerable<INoahXDataType>
    {
        /// <summary>
        /// Returns the number of IDataType objects in the array.
        /// </summary>
        int Count
        {
            get;
        }

        /// <summary>
        /// Returns the IDataType object at the specified index.
        /// </summary>
        INoahXDataType this[int lIndex]
        {
            // There is no setter, unlike INoahXActions, so an entry is changed only by Remove
            // followed by Add.
            get;
        }

        /// <summary>
        /// Returns the parent collection of the datatype array
        /// </summary>
        object Parent
        {
            // Typed object, so callers must cast the parent before using it.
            get;
        }

        /// <summary>
        /// Adds a single IDataType object to the array.
        /// </summary>
        /// <param name="newVal"></param>
        void Add(INoahXDataType newVal);

        /// <summary>
        /// Returns a copy of the object
        /// </summary>
        /// <returns>IDataTypes</returns>
        INoahXDataTypes Copy();

        /// <summary>
        /// Returns an eumerator
        /// </summary>
        /// <returns>IEnumerator</returns>
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// Removes an object from the list
        /// </summary>
        /// <param name="lIndex">The index of the object to remove</param>
        void Remove(int lIndex);
    }
}
