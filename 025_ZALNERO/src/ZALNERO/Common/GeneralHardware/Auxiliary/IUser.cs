/*
 * Holds a user's name and a password hash stored as a byte array.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface IUser
    {
        string Name { get; set; }

        byte[] PasswordHash { get; set; }

    }
}
