namespace DRATELIO.Simulation.TestDataGenerator.Class
{
	using DRATELIO.Common.TestData.Impedance.AdvancedData;

	public class OpenClose
	{
		public enum OpenCloseIndex
		{
			first,
			second,
			third,
			maximum,
		}

		#region Fields
		private OpenCloseListValues[] m_openValues;
		private OpenCloseListValues[] m_closeValues;
		#endregion

		#region Public
		/// <summary>
		/// This method is to set the Open Values
		/// </summary>
		/// <param name="inIndex">the enum of the value</param>
		/// <param name="inTime">the time of test</param>
		/// <param name="inPressure">the presure</param>
		public void SetOpenValue(OpenCloseIndex inIndex, double inTime, double inPressure)
		{
			if (OpenCloseIndex.maximum == inIndex)
			{
				return;
			}

			this.m_openValues[(int)inIndex].Pressure = inPressure;
			this.m_openValues[(int)inIndex].Time = (int)inTime;
		}


		/// <summary>
		/// This method is to set the Close Values
		/// </summary>
		/// <param name="inIndex">the enum of the value</param>
		/// <param name="inTime">the time of test</param>
		/// <param name="inPressure">the presure</param>
		public void SetCloseValue(OpenCloseIndex inIndex, double inTime, double inPressure)
		{
			if (OpenCloseIndex.maximum == inIndex)
			{
				return;
			}

			this.m_closeValues[(int)inIndex].Pressure = inPressure;
			this.m_closeValues[(int)inIndex].Time = (int)inTime;
		}
		#endregion

		#region Properties
		/// <summary>
		/// This method is get the open values.
		/// </summary>
		/// <returns>return the open values</returns>
		/// <seealso cref="OpenCloseListValues"/>
		public OpenCloseListValues[] GetOpenValues => this.m_openValues;

		/// <summary>
		/// This method is get the close values.
		/// </summary>
		/// <returns>return the close values</returns>
		/// <seealso cref="OpenCloseListValues"/>
		public OpenCloseListValues[] GetCloseValues => this.m_closeValues;

		#endregion
		#region Static
		/// <summary>
		/// This method is to go to the next value
		/// </summary>
		/// <param name="inOpenCloseIndex">the value of the enum</param>
		/// <returns>return the next enum</returns>
		public static OpenCloseIndex NextIndex(OpenCloseIndex inOpenCloseIndex)
		{
			switch (inOpenCloseIndex)
			{
				case OpenCloseIndex.first:
				{
					inOpenCloseIndex = OpenCloseIndex.second;
					break;
				}
				case OpenCloseIndex.second:
				{
					inOpenCloseIndex = OpenCloseIndex.third;
					break;
				}
				case OpenCloseIndex.third:
				{
					inOpenCloseIndex = OpenCloseIndex.maximum;
					break;
				}
			}

			return inOpenCloseIndex;
		}

		#endregion
		#region Constructor
		public OpenClose()
		{
			this.m_openValues = new OpenCloseListValues[(int)OpenCloseIndex.maximum];
			this.m_closeValues = new OpenCloseListValues[(int)OpenCloseIndex.maximum];

			for (OpenCloseIndex index = OpenCloseIndex.first; !(OpenCloseIndex.maximum == index); index = NextIndex(index))
			{
				this.m_openValues[(int)index].Pressure = double.MaxValue;
				this.m_closeValues[(int)index].Pressure = double.MaxValue;
			}
		}
		#endregion
	}
}
