/*
 * An indexable, growable list of host actions; NOAHSession.Save reads it through LINQ to look up a
 * new record's ID. GetEnumerator is redeclared with new, so foreach over a variable of this type
 * yields object items. LINQ operators go through IEnumerable<INoahXAction> and stay typed.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Actions is a simple one dimensional array of action objects.
    /// </summary>
    public interface INoahXActions : IEnumerable<INoahXAction>
    {
        /// <summary>
        /// Returns the number of Action objects in the array
        /// </summary>
        int Count
        {
            get;
        }

        /// <summary>
        /// Returns the IAction object at the specified index.
        /// </summary>
        INoahXAction this[int lIndex]
        {
            // Unlike INoahXDataTypes, this list lets items be replaced through the indexer.
            get;
            set;
        }

        /// <summary>
        /// Returns the parent object of this collection.
        /// Either ISession or ISession.
        /// </summary>
        object Parent
        {
            get;
        }

        /// <summary>
        /// Adds a single IAction object to the array.
        /// </summary>
        /// <param name="newVal">The action to add.</param>
        void Add(INoahXAction newVal);

        /// <summary>
        /// Get all actions
        /// </summary>
        /// <returns>IEumerator</returns>
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// Removes an action from the list
        /// </summary>
        /// <param name="lIndex"></param>
        void Remove(int lIndex);
    }
}
