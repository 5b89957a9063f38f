/*
 * Accepts an IProgress<double?> sink, whose type allows a null report value.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface IProgressReporter
    {
        void SetProgress(IProgress<double?> progress);
    }
}
