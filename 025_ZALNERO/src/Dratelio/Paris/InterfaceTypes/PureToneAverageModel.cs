/*
 * Stores pure-tone averages for every pairing of the three transducers with the two ears, each as
 * a pair of an integer classic value and a double extended value. One dictionary holds all six
 * pairs, which the default constructor seeds with -100 in both halves to mean not calculated. The
 * twelve scalar properties each read or rewrite one half of one pair, GetPta picks a half by
 * calculation method, and the two collection properties return fresh copies that drop uncalculated
 * entries. Building with false leaves the dictionary empty, so the scalar properties and the
 * collections throw until all six entries exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Contains all 12 PTAs as shown at the right side of a tone audiogram screen
	/// </summary>
	public class PureToneAverageModel : IEquatable<PureToneAverageModel>
	{
		/// <summary>
		/// Unlike the properties, a missing key returns PtaNotCalculated instead of throwing.
		/// Standard selects the integer half widened to double, and any other method selects the
		/// extended half. For example, with (Phone, Right) holding (35, 32.5), Standard returns 35.0
		/// and the other method returns 32.5.
		/// </summary>
		internal double GetPta(EarSide earSide, Transducer transducer, PtaCalculationMethod ptaCalculationMethod)
		{
			var key = new ValueTuple<Transducer, EarSide>(transducer, earSide);
			return Values.ContainsKey(key)
				? (ptaCalculationMethod == PtaCalculationMethod.Standard
					? Values[key].Item1
					: Values[key].Item2)
				: PtaNotCalculated;
		}

		#region Old basic PTA functions
		/// <summary>
		/// The PTA for the right ear in phone transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public int PtaPhoneRight
		{
			// The dictionary hands back a copy of the tuple, so the setter must build a new pair
			// that carries over the current extended half; writing 35 to (-100, -100.0) stores
			// (35, -100.0). The key must already exist, or the indexer throws
			// KeyNotFoundException.
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Right)].Item1; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Right)] = new ValueTuple<int, double>(value, Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Right)].Item2); }
		}

		/// <summary>
		/// The PTA for the left ear in phone transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public int PtaPhoneLeft
		{
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Left)].Item1; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Left)] = new ValueTuple<int, double>(value, Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Left)].Item2); }
		}

		/// <summary>
		/// The PTA for the right ear in Insert transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public int PtaInsertRight
		{
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Right)].Item1; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Right)] = new ValueTuple<int, double>(value, Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Right)].Item2); }
		}

		/// <summary>
		/// The PTA for the left ear in Insert transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public int PtaInsertLeft
		{
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Left)].Item1; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Left)] = new ValueTuple<int, double>(value, Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Left)].Item2); }
		}

		/// <summary>
		/// The PTA for the right ear in bone transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public int PtaBoneRight
		{
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Right)].Item1; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Right)] = new ValueTuple<int, double>(value, Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Right)].Item2); }
		}

		/// <summary>
		/// The PTA for the left ear in bone transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public int PtaBoneLeft
		{
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Left)].Item1; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Left)] = new ValueTuple<int, double>(value, Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Left)].Item2); }
		}
		#endregion

		#region Extended basic PTA functions
		/// <summary>
		/// The Extended PTA for the right ear in phone transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public double ExtendedPtaPhoneRight
		{
			// Mirrors the classic setters: the integer half is kept and only the double half is
			// replaced, so setting 32.5 after 35 gives (35, 32.5).
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Right)].Item2; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Right)] = new ValueTuple<int, double>(Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Right)].Item1, value); }
		}

		/// <summary>
		/// The Extended PTA for the left ear in phone transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public double ExtendedPtaPhoneLeft
		{
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Left)].Item2; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Left)] = new ValueTuple<int, double>(Values[new ValueTuple<Transducer, EarSide>(Transducer.Phone, EarSide.Left)].Item1, value); }
		}

		/// <summary>
		/// The Extended PTA for the right ear in Insert transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public double ExtendedPtaInsertRight
		{
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Right)].Item2; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Right)] = new ValueTuple<int, double>(Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Right)].Item1, value); }
		}

		/// <summary>
		/// The Extended PTA for the left ear in Insert transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public double ExtendedPtaInsertLeft
		{
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Left)].Item2; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Left)] = new ValueTuple<int, double>(Values[new ValueTuple<Transducer, EarSide>(Transducer.Insert, EarSide.Left)].Item1, value); }
		}

		/// <summary>
		/// The Extended PTA for the right ear in bone transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public double ExtendedPtaBoneRight
		{
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Right)].Item2; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Right)] = new ValueTuple<int, double>(Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Right)].Item1, value); }
		}

		/// <summary>
		/// The Extended PTA for the left ear in bone transducer, or <see cref="PtaNotCalculated"/> if not calculated
		/// </summary>
		public double ExtendedPtaBoneLeft
		{
			get { return Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Left)].Item2; }
			set { Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Left)] = new ValueTuple<int, double>(Values[new ValueTuple<Transducer, EarSide>(Transducer.Bone, EarSide.Left)].Item1, value); }
		}
		#endregion

		/// <summary>
		/// Constructs an initialized <see cref="PureToneAverageModel"/>.
		/// </summary>
		public PureToneAverageModel() : this(true) { }

		/// <summary>
		/// Keys put the transducer first and the ear second, and every accessor builds its key in
		/// that order. Being internal, the field is not written by XML serialization; the public
		/// scalar properties carry the values instead.
		/// </summary>
		internal readonly Dictionary<ValueTuple<Transducer, EarSide>, ValueTuple<int, double>> Values = new Dictionary<ValueTuple<Transducer, EarSide>, ValueTuple<int, double>>();

		/// <summary>
		/// Value used for a PTA that has not been calculated
		/// </summary>
		public const int PtaNotCalculated = -100;

		/// <summary>
		/// Constructs a <see cref="PureToneAverageModel"/>. By using <paramref name="initialize"/>, you can
		/// choose to initialize the PTA model. This should not be necessary for normal use, but can be used
		/// by XML deserializers, which construct in two steps as well.
		/// </summary>
		public PureToneAverageModel(bool initialize)
		{
			// With false the dictionary stays empty: GetPta then returns the not-calculated value
			// for every key, while the properties throw.
			if (!initialize)
			{
				return;
			}
			// Six entries result: Phone, Insert and Bone, each with Left and Right.
			foreach (var transducer in new[] { Transducer.Phone, Transducer.Insert, Transducer.Bone })
			{
				foreach (var earSide in new[] { EarSide.Left, EarSide.Right })
				{
					Values.Add(new ValueTuple<Transducer, EarSide>(transducer, earSide),
						new ValueTuple<int, double>(PtaNotCalculated, PtaNotCalculated));
				}
			}
		}

		/// <summary>
		/// Indicates whether the current object is equal to another <see cref="PureToneAverageModel"/>.
		/// </summary>
		public bool Equals(PureToneAverageModel other)
		{
			if (other == null)
			{
				return false;
			}

			// Dictionary keys are unique, so equal counts plus no pair of this model missing from
			// the other means both hold the same pairs. Except compares each key and both halves
			// exactly, so 32.5 against 32.49 counts as different.
			if (Values.Count != other.Values.Count)
			{
				return false;
			}

			return !Values.Except(other.Values).Any();
		}

		/// <summary>
		/// Collection of PTA's
		/// </summary>
		[XmlIgnore()]
		public Dictionary<ValueTuple<Transducer, EarSide>, int> PTAs
		{
			get
			{
				// A new dictionary is built on every read, so adding to or removing from the
				// result leaves the model unchanged.
				var ptas = new Dictionary<ValueTuple<Transducer, EarSide>, int>();

				foreach (var transducer in new[] { Transducer.Phone, Transducer.Insert, Transducer.Bone })
				{
					foreach (var earSide in new[] { EarSide.Left, EarSide.Right })
					{
						var key = new ValueTuple<Transducer, EarSide>(transducer, earSide);
						var value = Values[key].Item1;

						// Example: after setting only PtaPhoneRight to 35, the result holds the
						// single entry (Phone, Right) mapped to 35, even though that pair's
						// extended half is still uncalculated.
						if (value != PtaNotCalculated)
						{
							ptas.Add(key, value);
						}
					}
				}

				return ptas;
			}
		}

		/// <summary>
		/// Collection of Extended PTA's
		/// </summary>
		[XmlIgnore()]
		public Dictionary<ValueTuple<Transducer, EarSide>, double> ExtendedPtas
		{
			get
			{
				var extendedPtas = new Dictionary<ValueTuple<Transducer, EarSide>, double>();
				foreach (var transducer in new[] { Transducer.Phone, Transducer.Insert, Transducer.Bone })
				{
					foreach (var earSide in new[] { EarSide.Left, EarSide.Right })
					{
						var key = new ValueTuple<Transducer, EarSide>(transducer, earSide);
						var value = Values[key].Item2;

						// The double is compared exactly with -100.0, so -99.5 is kept and only
						// the marker itself is dropped. The classic half plays no part here, so an
						// entry can appear in this collection but not in PTAs.
						if (!value.Equals(PtaNotCalculated))
						{
							extendedPtas.Add(key, value);
						}
					}
				}

				return extendedPtas;
			}
		}

	}
}
