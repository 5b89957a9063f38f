/*
 * Pairs a frequency with its maximum level and compares two such pairs by value. The fields are
 * writable so that XML serialization can restore them, and the parameterless constructor leaves both
 * at zero.
 */
using System;

namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Keeps track of a maximum level and the accompanying frequency
	/// </summary>
	public class MaximumLevel : IEquatable<MaximumLevel>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MaximumLevel"/> class.
		/// </summary>
		/// <remarks>
		/// This is required for the XML serailzation, so don't use it. Always use the constructor with initial values.
		/// </remarks>
		public MaximumLevel()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MaximumLevel"/> class.
		/// </summary>
		public MaximumLevel(int frequency, int level)
		{
			Frequency = frequency;
			Level = level;
		}

		/// <summary>
		/// Frequency to which <see cref="Level"/> belongs
		/// </summary>
		public int Frequency;

		/// <summary>
		/// Maximum level for the given frequency
		/// </summary>
		public int Level;

		/// <summary>
		/// Indicates whether the current object is equal to another <see cref="MaximumLevel"/>.
		/// </summary>
		public bool Equals(MaximumLevel other)
		{
			// A null argument gives false; otherwise both numbers must match, so (1000, 120)
			// equals (1000, 120) but not (1000, 115).
			if (other == null)
			{
				return false;
			}
			return Frequency == other.Frequency && Level == other.Level;
		}
	}
}
