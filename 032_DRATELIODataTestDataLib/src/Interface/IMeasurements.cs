/*
 * Base contract for every measurement kind: a creation date, an ear side, data checks by kind and
 * by ear, and Merge to combine another set.
 */
using System;
using DRATELIO.Data.TestDataLib.Enums;

namespace DRATELIO.Data.TestDataLib.Interface
{
    public interface IMeasurements
    {
        /// <summary>
        /// The only settable member; TestDataFactory sets it when it creates a record.
        /// </summary>
        DateTime CreateDate { get; set; }
        
        EarSide EarSide { get; }
        
        bool? ShowsEarSidesInterchanged { get; }
        
        bool HasData<T>() where T: IMeasurements;

        bool HasData<T>(EarSide earSide) where T : IMeasurements;

        void Merge(IMeasurements measurements);
    }
}
