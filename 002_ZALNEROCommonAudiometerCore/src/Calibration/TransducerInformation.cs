/*
 * Gets a transducer type's full name by calling the function given to the constructor, with no
 * caching, fallback or checks of its own.
 */
using System;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public class TransducerInformation : ITransducerInformation  
    {
        readonly Func<TransducerType, string> resolver;
        public TransducerInformation(Func<TransducerType, string> resolver)
        {
            this.resolver = resolver;
        }

        public string GetFullName(TransducerType transducerType)
        {
            return resolver(transducerType);
        }

    }
}
