/*
 * Base of the measurement sets: the creation date, written to XML as it is.
 */
using System;

namespace DRATELIO.Data.TestDataLib.XML.Structure
{
    public abstract class Measurements
    {
        public DateTime CreateDate { get; set; }
    }
}
