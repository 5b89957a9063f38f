/*
 * Loads the built-in default calibration XML for a transducer type from embedded resources and
 * returns its Audiometer/Outputs/Transducer element. All free-field variants share one resource,
 * chosen by whether high-frequency free field is available.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration
{
	#region Using Directives
	using System.Globalization;
	using System.Text;
	using System.Xml;

	using ZALNERO.Common.AudiometerCore.ResourceData;
	using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
	using ZALNERO.Common.XmlTools;
	#endregion

	public class DefaultCalibrationReader
	{
		private readonly bool hasHighFrequencyFreeField;

		public DefaultCalibrationReader(bool hasHighFrequencyFreeField)
		{
			this.hasHighFrequencyFreeField = hasHighFrequencyFreeField;
		}
	
		public XmlElement GetDefaultCalibration(TransducerType transducerType)
		{
			return XmlHelper.SelectSingleNode(XmlHelper.Load(GetDefaultCalibrationData(transducerType)).DocumentElement, "Audiometer/Outputs/Transducer");
		}

		private byte[] GetDefaultCalibrationData(TransducerType transducerType)
		{
			switch (transducerType)
			{
				case TransducerType.FreeField:
				case TransducerType.FreeFieldF5:
				case TransducerType.FreeFieldF2:
					if (!hasHighFrequencyFreeField)
					{
						return GetResource("FF");
					}

					return GetResource("FFHF");
				default:
					// Other types use a resource named after the enum value.
					return GetResource(transducerType.ToString());
			}
		}

		private static byte[] GetResource(string name)
		{
			// A missing resource yields a minimal "<None/>" document instead of null.
			return (byte[])StandardCalibration.ResourceManager.GetObject(name, CultureInfo.InvariantCulture) ??
				   Encoding.UTF8.GetBytes("<None/>");
		}
	}
}
