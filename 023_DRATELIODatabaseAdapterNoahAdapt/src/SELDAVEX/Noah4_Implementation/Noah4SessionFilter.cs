/*
 * Adapts a Noah session filter to INoahXSessionFilter, passing reads and writes of its data types
 * through to the wrapped filter.
 */
using System;
using Himsa.Noah.Modules;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah4_Implementation
{
    internal class Noah4SessionFilter : INoahXSessionFilter
    {
        private readonly SessionFilter m_sessionFilter;

        public Noah4SessionFilter(SessionFilter sessionFilter)
        {
            m_sessionFilter = sessionFilter;
            m_sessionFilter.DataTypes = sessionFilter.DataTypes;
        }

        public void Reset() 
        {
            // Does nothing when no filter was wrapped.
            m_sessionFilter?.Reset();
        }

        public INoahXSessionFilter Copy()
        {
            throw new NotImplementedException();
        }

        public INoahXDataTypes DataTypes
        {
            get
            {
                return new Noah4DataTypes(m_sessionFilter.DataTypes);
            }
            // Accepts only a Noah4DataTypes and stores its inner collection in the wrapped filter,
            // so the change reaches the Noah filter itself rather than a copy held here.
            set => m_sessionFilter.DataTypes = ((Noah4DataTypes) value).DataTypes;
        }

        public INoahXModule Module
        {
            get => throw new NotImplementedException(); 
            set => throw new NotImplementedException();
        }

        public INoahXSessions Parent => throw new NotImplementedException();
    }
}
