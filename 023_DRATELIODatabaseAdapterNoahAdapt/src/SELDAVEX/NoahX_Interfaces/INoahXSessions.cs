/*
 * A read-only, indexable list of a patient's sessions, reached through INoahXClient.Sessions and
 * returning that client as Parent. Its Filter is shared state: changing it affects the action
 * queries made through this collection. GetEnumerator is redeclared with new, so foreach yields
 * object items, while LINQ over IEnumerable<INoahXSession> stays typed.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Sessions is simple a collection of ISessions objects.
    /// </summary>
    public interface INoahXSessions : IEnumerable<INoahXSession>
    {
        /// <summary>
        /// Gets the number of ISessions objects in the collection.
        /// </summary>
        int Count
        {
            get;
        }

        /// <summary>
        /// Provides filter settings for action queries and may be used to limit the actions returned by a query.
        /// </summary>
        INoahXSessionFilter Filter
        {
            get;
        }

        /// <summary>
        /// Returns the ISession object at the specified index.
        /// </summary>
        INoahXSession this[int lIndex]
        {
            get;
        }

        /// <summary>
        /// Returns the parent object of this collection.
        /// Either IClient or ISessionFilter.
        /// </summary>
        INoahXClient Parent
        {
            get;
        }

        /// <summary>
        /// Returns a collection enumerator.
        /// </summary>
        /// <returns>A simple, forward only, read only collection enumerator</returns>
        new System.Collections.IEnumerator GetEnumerator();
    }
}
