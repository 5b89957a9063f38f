/*
 * Exposes Users alongside Load, and saves a given sequence of users.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System.Collections.Generic;

    public interface IUserList
    {
        IEnumerable<IUser> Users { get; }

        void Load();

        void Save(IEnumerable<IUser> users);
    }
}
