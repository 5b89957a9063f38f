/*
 * Thrown by a database adapter when the host refuses an operation, such as saving without a
 * selected patient. The message is meant for the user.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    using System;

    public class GeneralDatabaseException : Exception
    {
        public GeneralDatabaseException(string message) : base(message)
        {
        }
    }
}
