/*
 * Exposes a Noah user's name and initials through INoahXUser by reading them from the wrapped User
 * on each access.
 */
using System;
using Himsa.Noah.Modules;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah4_Implementation
{
    internal class Noah4User : INoahXUser
    {
        private readonly User m_user;

        public Noah4User(User user)
        {
            m_user = user;
        }

        public string Initials => m_user.Initials;

        public string Name => m_user.Name;

        public object Setup
        {
            get => throw new NotImplementedException(); 
            set => throw new NotImplementedException();
        }
    }
}
