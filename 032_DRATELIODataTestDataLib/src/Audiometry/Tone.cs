/*
 * Describes one audiometry curve: its ear, conduction, transducer and signal settings, the
 * threshold points it holds, and how it is drawn, including which frequencies are offered.
 */
using DRATELIO.Data.TestDataLib.Enums;

namespace DRATELIO.Data.TestDataLib.Audiometry
{
    using System;
    
    public class Tone
    {
        public ConductionTypes ConductionTypes { get; set; }
        public EarSide EarSide { get; set; }
        public SubMeasurementTypesEnum MeasurementType { get; set; }
        public InputTypesEnum SignalTypeMasking { get; set; }
        
        // ReSharper disable once RedundantDefaultMemberInitializer
        public Threshold[] Thresholds  { get; set; } = null;
        public TransducerType Transducer { get; set; }
        public ThresholdMethodEnum ThresholdMethod { get; set; }
        
        public bool? ShowEarSidesInterchanged { get; set; }
        public AudiogramSymbolSetEnum SymbolSet { get; set; }
        public DisplayTypeEnum DisplayType { get; set; }
        
        /// <summary>
        /// New curves start Unaided with a dashed bone line; the other enum properties start at
        /// their 0 member, such as None for SymbolSet and DisplayType.
        /// </summary>
        public ConditionEnum Condition { get; set; } = ConditionEnum.Unaided;

        public BCLineStyleEnum BoneLineStyle { get; set; } = BCLineStyleEnum.Dashed;
        
        /// <summary>
        /// Each instance gets new arrays of the same eleven values, 125 to 8000, so changing one
        /// Tone's list leaves the others alone.
        /// </summary>
        public int[] AvailableAirFrequencies { get; set; } = {125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000};
        public int[] AvailableBoneFrequencies { get; set; } = {125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000};
        public int[] AvailableHwFrequencies { get; set; } = {125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000};

        public String DratelioDBIDMessen { get; set; }
    }
}
