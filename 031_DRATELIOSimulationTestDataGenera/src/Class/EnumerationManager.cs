namespace DRATELIO.Simulation.TestDataGenerator.Class
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Reflection;

	/// <summary>
	/// Class for enumeration
	/// </summary>
	public class EnumerationManager
	{
		#region Methods

		/// <summary>
		/// Get string values for enumeration to display differen values on PC and Handset
		/// </summary>
		/// <param name="enumeration">The enumeration.</param>
		/// <returns>Return string values for enumeration to display differen values on PC and Handset</returns>
		public static Array GetValues(Type enumeration)
		{
			// Get enumeration values. Function return a Array Value!
			Array enumValues = Enum.GetValues(enumeration);

			// Create a ArrayList
			ArrayList displayValues = new ArrayList();
			foreach (Enum val in enumValues)
			{
				// Get the field (name in the top e.g. IL_SRT_OLDNORMSCHOOL_IMP)
				FieldInfo descriptionField = enumeration.GetField(val.ToString());
				if (null != descriptionField)
				{
					// Get the browsable (browsable entrance if true or not if false)
					BrowsableAttribute[] attribute = descriptionField.GetCustomAttributes(typeof(BrowsableAttribute), true) as BrowsableAttribute[];

					// If attribute set to false then dont get Description value
					if ((null != attribute) && (0 != attribute.Length) && !attribute[0].Browsable)
					{
						continue;
					}

					// Get the Descriptionattribute
					DescriptionAttribute[] valueDescription = descriptionField.GetCustomAttributes(typeof(DescriptionAttribute), true) as DescriptionAttribute[];

					if ((null != valueDescription) && (0 != valueDescription.Length))
					{
						// Save the description(if available)
						displayValues.Add(valueDescription[0].Description);
					}
					else
					{
						// Save default is description is not available
						displayValues.Add(val);
					}
				}
			}

			return displayValues.ToArray();
		}
		#endregion
	}
}
