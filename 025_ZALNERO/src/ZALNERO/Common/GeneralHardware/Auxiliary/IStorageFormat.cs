/*
 * Formats storage, reporting progress as double values and completion with a bool.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface IStorageFormat
    {
        void Format();

        event Action<double> ProgressChanged;

        event Action<bool> Completed;
    }
}
