namespace DRATELIO.Database.Xml.Noah.Measurements
{
    using System.Diagnostics;
    using System.Xml.Serialization;

    //
    // Dieser Quellcode wurde automatisch generiert von xsd, Version=4.6.1590.0.
    // 

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class TympanogramTest_Type
    {

        private ComplianceCurve_Type complianceCurveField;

        private Compliance_Type maximumComplianceField;

        private Compliance_Type canalVolumeField;

        private Gradient_Type gradientField;

        private int resonanceFrequencyField;

        private TympanogramResult_Type resultField;

        private bool resultFieldSpecified;

        private TympanogramMeasurementConditions_Type measurementConditionField;

        public ComplianceCurve_Type ComplianceCurve
        {
            get
            {
                return this.complianceCurveField;
            }
            set
            {
                this.complianceCurveField = value;
            }
        }

        public Compliance_Type MaximumCompliance
        {
            get
            {
                return this.maximumComplianceField;
            }
            set
            {
                this.maximumComplianceField = value;
            }
        }

        public Compliance_Type CanalVolume
        {
            get
            {
                return this.canalVolumeField;
            }
            set
            {
                this.canalVolumeField = value;
            }
        }

        public Gradient_Type Gradient
        {
            get
            {
                return this.gradientField;
            }
            set
            {
                this.gradientField = value;
            }
        }

        public int ? Pressure { get; set; }

        public bool ShouldSerializePressure()
        {
            if ( Pressure != null)
                return true;

            return false;
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "int")]
        public int ResonanceFrequency
        {
            get
            {
                return this.resonanceFrequencyField;
            }
            set
            {
                this.resonanceFrequencyField = value;
            }
        }

        public TympanogramResult_Type Result
        {
            get
            {
                return this.resultField;
            }
            set
            {
                this.resultField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResultSpecified
        {
            get
            {
                return this.resultFieldSpecified;
            }
            set
            {
                this.resultFieldSpecified = value;
            }
        }

        public TympanogramMeasurementConditions_Type MeasurementCondition
        {
            get
            {
                return this.measurementConditionField;
            }
            set
            {
                this.measurementConditionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class ComplianceCurve_Type
    {

        private CompliancePoint_Type[] compliancePointField;

        private ComplianceUnit_Type complianceUnitField;

        [System.Xml.Serialization.XmlElementAttribute("CompliancePoint")]
        public CompliancePoint_Type[] CompliancePoint
        {
            get
            {
                return this.compliancePointField;
            }
            set
            {
                this.compliancePointField = value;
            }
        }

        public ComplianceUnit_Type ComplianceUnit
        {
            get
            {
                return this.complianceUnitField;
            }
            set
            {
                this.complianceUnitField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class CompliancePoint_Type
    {

        private int pressureField;

        private ComplianceValue_Type complianceField;

        [System.Xml.Serialization.XmlElementAttribute(DataType = "int")]
        public int Pressure
        {
            get
            {
                return this.pressureField;
            }
            set
            {
                this.pressureField = value;
            }
        }

        public ComplianceValue_Type Compliance
        {
            get
            {
                return this.complianceField;
            }
            set
            {
                this.complianceField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class ComplianceValue_Type
    {

        private int argumentCompliance1Field;

        private int argumentCompliance2Field;

        [System.Xml.Serialization.XmlElementAttribute(DataType = "int")]
        public int ArgumentCompliance1
        {
            get
            {
                return this.argumentCompliance1Field;
            }
            set
            {
                this.argumentCompliance1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "int")]
        public int ArgumentCompliance2
        {
            get
            {
                return this.argumentCompliance2Field;
            }
            set
            {
                this.argumentCompliance2Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class PressurePoint_Type
    {

        private decimal timeField;

        private int pressureField;

        public decimal Time
        {
            get
            {
                return this.timeField;
            }
            set
            {
                this.timeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "int")]
        public int Pressure
        {
            get
            {
                return this.pressureField;
            }
            set
            {
                this.pressureField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class EustachianTubeFunctionPerforatedEarDrumTest
    {

        private PressurePoint_Type[] pressurePointField;

        private int[] openPointField;

        private int[] closePointField;

        private decimal timeBaseField;

        private bool timeBaseFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute("PressurePoint")]
        public PressurePoint_Type[] PressurePoint
        {
            get
            {
                return this.pressurePointField;
            }
            set
            {
                this.pressurePointField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("OpenPoint", DataType = "int")]
        public int[] OpenPoint
        {
            get
            {
                return this.openPointField;
            }
            set
            {
                this.openPointField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ClosePoint", DataType = "int")]
        public int[] ClosePoint
        {
            get
            {
                return this.closePointField;
            }
            set
            {
                this.closePointField = value;
            }
        }

        public decimal TimeBase
        {
            get
            {
                return this.timeBaseField;
            }
            set
            {
                this.timeBaseField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeBaseSpecified
        {
            get
            {
                return this.timeBaseFieldSpecified;
            }
            set
            {
                this.timeBaseFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class EustachianTubeFunctionIntactEarDrumTest
    {

        private ComplianceCurve_Type[] complianceCurveField;

        private int[] pressureField;

        private Compliance_Type canalVolumeField;

        private TympanogramMeasurementConditions_Type measurementConditionField;

        [System.Xml.Serialization.XmlElementAttribute("ComplianceCurve")]
        public ComplianceCurve_Type[] ComplianceCurve
        {
            get
            {
                return this.complianceCurveField;
            }
            set
            {
                this.complianceCurveField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Pressure", DataType = "int")]
        public int[] Pressure
        {
            get
            {
                return this.pressureField;
            }
            set
            {
                this.pressureField = value;
            }
        }

        public Compliance_Type CanalVolume
        {
            get
            {
                return this.canalVolumeField;
            }
            set
            {
                this.canalVolumeField = value;
            }
        }

        public TympanogramMeasurementConditions_Type MeasurementCondition
        {
            get
            {
                return this.measurementConditionField;
            }
            set
            {
                this.measurementConditionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class Compliance_Type
    {

        private ComplianceValue_Type complianceValueField;

        private ComplianceUnit_Type complianceUnitField;

        public ComplianceValue_Type ComplianceValue
        {
            get
            {
                return this.complianceValueField;
            }
            set
            {
                this.complianceValueField = value;
            }
        }

        public ComplianceUnit_Type ComplianceUnit
        {
            get
            {
                return this.complianceUnitField;
            }
            set
            {
                this.complianceUnitField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class ComplianceUnit_Type
    {

        private Unit_Type argumentUnit1Field;

        private Unit_Type argumentUnit2Field;

        public Unit_Type ArgumentUnit1
        {
            get
            {
                return this.argumentUnit1Field;
            }
            set
            {
                this.argumentUnit1Field = value;
            }
        }

        public Unit_Type ArgumentUnit2
        {
            get
            {
                return this.argumentUnit2Field;
            }
            set
            {
                this.argumentUnit2Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class TympanogramMeasurementConditions_Type
    {
        public TympanogramMeasurementConditions_Type()
        {
            probeFrequencyField = 226;
        }
        private int sweepSpeedField;

        private RecordingMode_Type recordModeField;

        private int probeFrequencyField;

        [System.Xml.Serialization.XmlElementAttribute(DataType = "int")]
        public int SweepSpeed
        {
            get
            {
                return this.sweepSpeedField;
            }
            set
            {
                this.sweepSpeedField = value;
            }
        }

        public RecordingMode_Type RecordMode
        {
            get
            {
                return this.recordModeField;
            }
            set
            {
                this.recordModeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "int")]
        public int ProbeFrequency
        {
            get
            {
                return this.probeFrequencyField;
            }
            set
            {
                this.probeFrequencyField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class ImpedanceMeasurementCondition_Type
    {

        private SignalType_Type signalTypeField;

        private Enums.SignalOutput_Type signalOutputField;

        private int frequencyField;

        private int pressureField;

        private int probeFrequencyField;

        private ReflexTestType_Type testTypeField;

        private Compliance_Type canalVolumeField;

        public decimal SignalLevel { get; set; }


        public SignalType_Type SignalType
        {
            get
            {
                return this.signalTypeField;
            }
            set
            {
                this.signalTypeField = value;
            }
        }

        public Enums.SignalOutput_Type SignalOutput
        {
            get
            {
                return this.signalOutputField;
            }
            set
            {
                this.signalOutputField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "int")]
        public int Frequency
        {
            get
            {
                return this.frequencyField;
            }
            set
            {
                this.frequencyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "int")]
        public int Pressure
        {
            get
            {
                return this.pressureField;
            }
            set
            {
                this.pressureField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "int")]
        public int ProbeFrequency
        {
            get
            {
                return this.probeFrequencyField;
            }
            set
            {
                this.probeFrequencyField = value;
            }
        }

        public ReflexTestType_Type TestType
        {
            get
            {
                return this.testTypeField;
            }
            set
            {
                this.testTypeField = value;
            }
        }

        public Compliance_Type CanalVolume
        {
            get
            {
                return this.canalVolumeField;
            }
            set
            {
                this.canalVolumeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class ReflexPoint_Type
    {

        private decimal timeField;

        private ComplianceValue_Type complianceField;

        public decimal Time
        {
            get
            {
                return this.timeField;
            }
            set
            {
                this.timeField = value;
            }
        }

        public ComplianceValue_Type Compliance
        {
            get
            {
                return this.complianceField;
            }
            set
            {
                this.complianceField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class ReflexCurve_Type
    {

        private ReflexPoint_Type[] reflexPointField;

        private ComplianceUnit_Type complianceUnitField;

        [System.Xml.Serialization.XmlElementAttribute("ReflexPoint")]
        public ReflexPoint_Type[] ReflexPoint
        {
            get
            {
                return this.reflexPointField;
            }
            set
            {
                this.reflexPointField = value;
            }
        }

        public ComplianceUnit_Type ComplianceUnit
        {
            get
            {
                return this.complianceUnitField;
            }
            set
            {
                this.complianceUnitField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class ReflexTest_Type
    {

        private ReflexCurve_Type reflexCurveField;

        private int resultOfReflexTestField;

        private ImpedanceMeasurementCondition_Type impedanceMeasurementConditionField;

        public ReflexCurve_Type ReflexCurve
        {
            get
            {
                return this.reflexCurveField;
            }
            set
            {
                this.reflexCurveField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "int")]
        public int ResultOfReflexTest
        {
            get
            {
                return this.resultOfReflexTestField;
            }
            set
            {
                this.resultOfReflexTestField = value;
            }
        }

        public ImpedanceMeasurementCondition_Type ImpedanceMeasurementCondition
        {
            get
            {
                return this.impedanceMeasurementConditionField;
            }
            set
            {
                this.impedanceMeasurementConditionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public class Gradient_Type
    {

        private ComplianceValue_Type gradientValueField;

        private Unit_Type gradientUnitField;

        public ComplianceValue_Type GradientValue
        {
            get
            {
                return this.gradientValueField;
            }
            set
            {
                this.gradientValueField = value;
            }
        }

        public Unit_Type GradientUnit
        {
            get
            {
                return this.gradientUnitField;
            }
            set
            {
                this.gradientUnitField = value;
            }
        }
    }
}
