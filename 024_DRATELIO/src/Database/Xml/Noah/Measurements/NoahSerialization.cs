namespace DRATELIO.Database.Xml.Noah.Measurements {
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.himsa.com/Measurement/Audiogram")]
    public class ShortIncrementSensitivityIndexPoint {

        private string stimulusFrequencyField;

        private decimal stimulusLevelField;

        private string maskingFrequencyField;

        private decimal maskingLevelField;

        private bool maskingLevelFieldSpecified;

        private decimal modulationSizeField;

        private string numberOfAnswersField;

        private string numberOfIncrementsField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string StimulusFrequency {
            get {
                return this.stimulusFrequencyField;
            }
            set {
                this.stimulusFrequencyField = value;
            }
        }

        public decimal StimulusLevel {
            get {
                return this.stimulusLevelField;
            }
            set {
                this.stimulusLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string MaskingFrequency {
            get {
                return this.maskingFrequencyField;
            }
            set {
                this.maskingFrequencyField = value;
            }
        }

        public decimal MaskingLevel {
            get {
                return this.maskingLevelField;
            }
            set {
                this.maskingLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaskingLevelSpecified {
            get {
                return this.maskingLevelFieldSpecified;
            }
            set {
                this.maskingLevelFieldSpecified = value;
            }
        }

        public decimal ModulationSize {
            get {
                return this.modulationSizeField;
            }
            set {
                this.modulationSizeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NumberOfAnswers {
            get {
                return this.numberOfAnswersField;
            }
            set {
                this.numberOfAnswersField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NumberOfIncrements {
            get {
                return this.numberOfIncrementsField;
            }
            set {
                this.numberOfIncrementsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.himsa.com/Measurement/Audiogram")]
    public class DifferenceLimenFrequencyPoint_Type {

        private string stimulusFrequencyField;

        private decimal stimulusLevelField;

        private string maskingFrequencyField;

        private decimal maskingLevelField;

        private bool maskingLevelFieldSpecified;

        private decimal modulationSizeField;

        private PointStatus_Type differenceLimenFrequencyPointStatusField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string StimulusFrequency {
            get {
                return this.stimulusFrequencyField;
            }
            set {
                this.stimulusFrequencyField = value;
            }
        }

        public decimal StimulusLevel {
            get {
                return this.stimulusLevelField;
            }
            set {
                this.stimulusLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string MaskingFrequency {
            get {
                return this.maskingFrequencyField;
            }
            set {
                this.maskingFrequencyField = value;
            }
        }

        public decimal MaskingLevel {
            get {
                return this.maskingLevelField;
            }
            set {
                this.maskingLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaskingLevelSpecified {
            get {
                return this.maskingLevelFieldSpecified;
            }
            set {
                this.maskingLevelFieldSpecified = value;
            }
        }

        public decimal ModulationSize {
            get {
                return this.modulationSizeField;
            }
            set {
                this.modulationSizeField = value;
            }
        }

        public PointStatus_Type DifferenceLimenFrequencyPointStatus {
            get {
                return this.differenceLimenFrequencyPointStatusField;
            }
            set {
                this.differenceLimenFrequencyPointStatusField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.himsa.com/Measurement/Audiogram")]
    public class DifferenceLimenIntensityPoint_Type {

        private string stimulusFrequencyField;

        private decimal stimulusLevelField;

        private string maskingFrequencyField;

        private decimal maskingLevelField;

        private bool maskingLevelFieldSpecified;

        private decimal modulationSizeField;

        private PointStatus_Type differenceLimenIntensityPointStatusField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string StimulusFrequency {
            get {
                return this.stimulusFrequencyField;
            }
            set {
                this.stimulusFrequencyField = value;
            }
        }

        public decimal StimulusLevel {
            get {
                return this.stimulusLevelField;
            }
            set {
                this.stimulusLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string MaskingFrequency {
            get {
                return this.maskingFrequencyField;
            }
            set {
                this.maskingFrequencyField = value;
            }
        }

        public decimal MaskingLevel {
            get {
                return this.maskingLevelField;
            }
            set {
                this.maskingLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaskingLevelSpecified {
            get {
                return this.maskingLevelFieldSpecified;
            }
            set {
                this.maskingLevelFieldSpecified = value;
            }
        }

        public decimal ModulationSize {
            get {
                return this.modulationSizeField;
            }
            set {
                this.modulationSizeField = value;
            }
        }

        public PointStatus_Type DifferenceLimenIntensityPointStatus {
            get {
                return this.differenceLimenIntensityPointStatusField;
            }
            set {
                this.differenceLimenIntensityPointStatusField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.himsa.com/Measurement/Audiogram")]
    public class DecayPoint_Type {

        private string stimulusFrequencyField;

        private decimal stimulusLevelField;

        private string maskingFrequencyField;

        private decimal maskingLevelField;

        private bool maskingLevelFieldSpecified;

        private decimal startTimeField;

        private decimal endTimeField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string StimulusFrequency {
            get {
                return this.stimulusFrequencyField;
            }
            set {
                this.stimulusFrequencyField = value;
            }
        }

        public decimal StimulusLevel {
            get {
                return this.stimulusLevelField;
            }
            set {
                this.stimulusLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string MaskingFrequency {
            get {
                return this.maskingFrequencyField;
            }
            set {
                this.maskingFrequencyField = value;
            }
        }

        public decimal MaskingLevel {
            get {
                return this.maskingLevelField;
            }
            set {
                this.maskingLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaskingLevelSpecified {
            get {
                return this.maskingLevelFieldSpecified;
            }
            set {
                this.maskingLevelFieldSpecified = value;
            }
        }

        public decimal StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
            }
        }

        public decimal EndTime {
            get {
                return this.endTimeField;
            }
            set {
                this.endTimeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.himsa.com/Measurement/Audiogram")]
    public class FrequenciesUsedForToneAverage_Type {

        private FrequenciesUsedForToneAverage_TypeLeftEar1[] leftEar1Field;

        private FrequenciesUsedForToneAverage_TypeLeftEar1[] leftEar2Field;

        private FrequenciesUsedForToneAverage_TypeLeftEar1[] rightEar1Field;

        private FrequenciesUsedForToneAverage_TypeLeftEar1[] rightEar2Field;

        [System.Xml.Serialization.XmlElementAttribute("LeftEar1")]
        public FrequenciesUsedForToneAverage_TypeLeftEar1[] LeftEar1 {
            get {
                return this.leftEar1Field;
            }
            set {
                this.leftEar1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("LeftEar2")]
        public FrequenciesUsedForToneAverage_TypeLeftEar1[] LeftEar2 {
            get {
                return this.leftEar2Field;
            }
            set {
                this.leftEar2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("RightEar1")]
        public FrequenciesUsedForToneAverage_TypeLeftEar1[] RightEar1 {
            get {
                return this.rightEar1Field;
            }
            set {
                this.rightEar1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("RightEar2")]
        public FrequenciesUsedForToneAverage_TypeLeftEar1[] RightEar2 {
            get {
                return this.rightEar2Field;
            }
            set {
                this.rightEar2Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.himsa.com/Measurement/Audiogram")]
    public class MeasurementNotes_Type {

        private string audiometerMakeModelField;

        private string audiometerSerialNumberField;

        private System.DateTime audiometerLastCalibrationField;

        private bool audiometerLastCalibrationFieldSpecified;

        private string testMethodField;

        private string testReliabilityField;

        public string AudiometerMakeModel {
            get {
                return this.audiometerMakeModelField;
            }
            set {
                this.audiometerMakeModelField = value;
            }
        }

        public string AudiometerSerialNumber {
            get {
                return this.audiometerSerialNumberField;
            }
            set {
                this.audiometerSerialNumberField = value;
            }
        }

        public System.DateTime AudiometerLastCalibration {
            get {
                return this.audiometerLastCalibrationField;
            }
            set {
                this.audiometerLastCalibrationField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AudiometerLastCalibrationSpecified {
            get {
                return this.audiometerLastCalibrationFieldSpecified;
            }
            set {
                this.audiometerLastCalibrationFieldSpecified = value;
            }
        }

        public string TestMethod {
            get {
                return this.testMethodField;
            }
            set {
                this.testMethodField = value;
            }
        }

        public string TestReliability {
            get {
                return this.testReliabilityField;
            }
            set {
                this.testReliabilityField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.himsa.com/Measurement/Audiogram")]
    public class SpeechScorePoint_Type {

        private decimal stimulusLevelField;

        private decimal maskingLevelField;

        private bool maskingLevelFieldSpecified;

        private decimal scorePercentField;

        private string numberOfWordsField;

        public decimal StimulusLevel {
            get {
                return this.stimulusLevelField;
            }
            set {
                this.stimulusLevelField = value;
            }
        }

        public decimal MaskingLevel {
            get {
                return this.maskingLevelField;
            }
            set {
                this.maskingLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaskingLevelSpecified {
            get {
                return this.maskingLevelFieldSpecified;
            }
            set {
                this.maskingLevelFieldSpecified = value;
            }
        }

        public decimal ScorePercent {
            get {
                return this.scorePercentField;
            }
            set {
                this.scorePercentField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string NumberOfWords {
            get {
                return this.numberOfWordsField;
            }
            set {
                this.numberOfWordsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.himsa.com/Measurement/Audiogram")]
    public class TonePoints_Type {

        private string stimulusFrequencyField;

        private decimal stimulusLevelField;

        private string maskingFrequencyField;

        private decimal maskingLevelField;

        private bool maskingLevelFieldSpecified;

        private PointStatus_Type tonePointStatusField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string StimulusFrequency {
            get {
                return this.stimulusFrequencyField;
            }
            set {
                this.stimulusFrequencyField = value;
            }
        }

        public decimal StimulusLevel {
            get {
                return this.stimulusLevelField;
            }
            set {
                this.stimulusLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string MaskingFrequency {
            get {
                return this.maskingFrequencyField;
            }
            set {
                this.maskingFrequencyField = value;
            }
        }

        public decimal MaskingLevel {
            get {
                return this.maskingLevelField;
            }
            set {
                this.maskingLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaskingLevelSpecified {
            get {
                return this.maskingLevelFieldSpecified;
            }
            set {
                this.maskingLevelFieldSpecified = value;
            }
        }

        public PointStatus_Type TonePointStatus {
            get {
                return this.tonePointStatusField;
            }
            set {
                this.tonePointStatusField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="http://www.himsa.com/Measurement/Impedance")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.himsa.com/Measurement/Impedance", IsNullable=false)]
    public class AcousticImpedanceCompleteMeasurement {
        private TympanogramTest_Type[] tympanogramTestField;

        private ReflexTest_Type[] reflexTestField;

        private EustachianTubeFunctionIntactEarDrumTest eustachianTubeFunctionIntactEarDrumTestField;

        private EustachianTubeFunctionPerforatedEarDrumTest eustachianTubeFunctionPerforatedEarDrumTestField;

        private byte[] privateImpedanceDataField;

        private int versionField;

        private bool validatedByNOAHField;

        private bool validatedByNOAHFieldSpecified;

        public static AcousticImpedanceCompleteMeasurement FromByteArray(byte[] byteData) {
            AcousticImpedanceCompleteMeasurement result = new AcousticImpedanceCompleteMeasurement();

            if (byteData != null) {
                using (var msOld = new System.IO.MemoryStream(byteData)) {
                    XmlSerializer xsSubmit = new XmlSerializer(typeof(AcousticImpedanceCompleteMeasurement));
                    System.Xml.XmlReader xmlReader = new System.Xml.XmlTextReader(msOld) { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null };
                    result = (AcousticImpedanceCompleteMeasurement)xsSubmit.Deserialize(xmlReader);
                    msOld.Close();
                }
            }
            return result;

        }


        public AcousticImpedanceCompleteMeasurement() {
            this.versionField = ((int)(500));
        }

        [System.Xml.Serialization.XmlElementAttribute("TympanogramTest")]
        public TympanogramTest_Type[] TympanogramTest {
            get {
                return this.tympanogramTestField;
            }
            set {
                this.tympanogramTestField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ReflexTest")]
        public ReflexTest_Type[] ReflexTest {
            get {
                return this.reflexTestField;
            }
            set {
                this.reflexTestField = value;
            }
        }

        public EustachianTubeFunctionIntactEarDrumTest EustachianTubeFunctionIntactEarDrumTest {
            get {
                return this.eustachianTubeFunctionIntactEarDrumTestField;
            }
            set {
                this.eustachianTubeFunctionIntactEarDrumTestField = value;
            }
        }

        public EustachianTubeFunctionPerforatedEarDrumTest EustachianTubeFunctionPerforatedEarDrumTest {
            get {
                return this.eustachianTubeFunctionPerforatedEarDrumTestField;
            }
            set {
                this.eustachianTubeFunctionPerforatedEarDrumTestField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] PrivateImpedanceData {
            get {
                return this.privateImpedanceDataField;
            }
            set {
                this.privateImpedanceDataField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="int")]
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ValidatedByNOAH {
            get {
                return this.validatedByNOAHField;
            }
            set {
                this.validatedByNOAHField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValidatedByNOAHSpecified {
            get {
                return this.validatedByNOAHFieldSpecified;
            }
            set {
                this.validatedByNOAHFieldSpecified = value;
            }
        }
    }

}
