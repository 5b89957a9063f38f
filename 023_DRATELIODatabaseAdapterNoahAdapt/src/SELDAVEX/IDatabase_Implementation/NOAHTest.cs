/*
 * Holds one test's name, settings, raw and public data, image, status, pathology and ear side as
 * plain properties. NOAHSession.GetInstance<ITest> creates these tests and keeps them in the
 * session's Tests list. A test has no save of its own: its Session, Delete, Update and image
 * members all throw NotSupportedException.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation
{
    using System;
    using System.Collections.Generic;
    using global::SELDAVEX.Common.DatabaseInterface;

    /// <summary>
    /// Implementation of ITest interface. Stores test data.
    /// </summary>
    internal class NOAHTest :  EternalMarshalByRefObject, ITest
    {
        #region Constructors

        /// <summary>
        /// Every other property starts at its default value; NOAHSession creates tests with an
        /// empty name.
        /// </summary>
        public NOAHTest(string testName)
        {
            Name = testName;
        }

        #endregion

        #region Properties

        public IEnumerable<string> PropertyNames
        {
            get { return new string[0]; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The named-property API holds nothing: PropertyExists is always false, GetPropertyType
        /// always null, and the indexer returns null and drops writes.
        /// </summary>
        public bool PropertyExists(string propertyName)
        {
            return false;
        }

        public Type GetPropertyType(string propertyName)
        {
            return null;
        }

        public object this[string propertyName]
        {
            get { return null; }
            set { }
        }

        #endregion
        #region ITest interface related properties and methods

        /// <summary>
        /// Gets the test identifier.
        /// </summary>
        /// <value>The test identifier.</value>
        public int Id
        {
            get; set;
        }

        /// <summary>
        /// Gets the name of the test.
        /// </summary>
        /// <value>The name of the test.</value>
        public string Name
        {
            get; set;
        }

        public string Settings
        {
            get; set;
        }

        public byte[] Data
        {
            get; set;
        }

        public string PublicData
        {
            get; set;
        }

        public string Image
        {
            get; set;
        }

        public int StatusId
        {
            get; set;
        }

        public string PathologyInfo
        {
            get; set;
        }

        public int EarSideId
        {
            get; set;
        }

        public ISession Session
        {
            // A test keeps no link back to its session, so reaching the session through it throws.
            get { throw new NotSupportedException(); }
        }

        public void Delete()
        {
            throw new NotSupportedException();
        }

        public void Update()
        {
            throw new NotSupportedException();
        }
        public void AddImages<T>(IList<T> images)
        {
            throw new NotSupportedException();
        }
        public IList<T> GetImages<T>()
        {
              throw new NotSupportedException();
        }
        #endregion ITest interface related properties and methods

    }
}
