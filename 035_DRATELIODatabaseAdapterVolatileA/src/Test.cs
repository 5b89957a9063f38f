/*
 * Holds one test result in memory as plain settable fields, tied at construction to the session
 * that created it.
 */
using SELDAVEX.Common.DatabaseInterface;
using System;
using System.Collections.Generic;

namespace DRATELIO.Database.Adapter.VolatileAdapter
{
    public class Test :
        ITest
    {
        /// <summary>
        /// Internal. Session.GetInstance&lt;ITest&gt; creates each test and adds it to its own
        /// Tests list before returning it, so this Session reference and that list agree.
        /// </summary>
        internal Test(ISession session)
        {
            Session = session;
        }

        public IEnumerable<string> PropertyNames => throw new NotImplementedException();

        public object this[string propertyName]
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Never assigned, so every test reports zero.
        /// </summary>
        public int Id { get; }

        public string Name { get; set; }

        public string Settings { get; set; }

        public byte[] Data { get; set; }

        public string PublicData { get; set; }

        public string Image { get; set; }

        public int StatusId { get; set; }

        public string PathologyInfo { get; set; }

        public int EarSideId { get; set; }

        public ISession Session { get; }

        public bool PropertyExists(string propertyName)
        {
            throw new NotImplementedException();
        }

        public Type GetPropertyType(string propertyName)
        {
            throw new NotImplementedException();
        }
    }
}
