/*
 * Collects the measurement points of one session in nine typed lists, together with the start time
 * and how the last result was stored. Outside code can add to or clear the lists but cannot
 * replace them, because their setters are private. IsEmpty looks only at the lists. Freiburger
 * points reuse the speech audiometry point type but live in their own list.
 */
using Dratelio.Common.Communication;
using System;
using System.Collections.Generic;

namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Container containing information about the last session
	/// </summary>
	public class Session
	{
		/// <summary>
		/// A list of all the ToneAudiometryMeasurementPoints in the last session
		/// </summary>
		public List<ToneAudiometryMeasurementPoint> ToneAudiometryMeasurementPoints { get; private set; } = new List<ToneAudiometryMeasurementPoint>();

		/// <summary>
		/// A list of all the SpeechAudiometryMeasurementPoints in the last session
		/// </summary>
		public List<SpeechAudiometryMeasurementPoint> SpeechAudiometryMeasurementPoints { get; private set; } = new List<SpeechAudiometryMeasurementPoint>();

		/// <summary>
		/// A list of all the FreiburgerMeasurementPoints in the last session
		/// </summary>
		public List<SpeechAudiometryMeasurementPoint> FreiburgerMeasurementPoints { get; private set; } = new List<SpeechAudiometryMeasurementPoint>();

		/// <summary>
		/// A list of all the QuickSinMeasurementPoints in the last session
		/// </summary>
		public List<QuickSinMeasurementPoint> QuickSinMeasurementPoints { get; private set; } = new List<QuickSinMeasurementPoint>();

		/// <summary>
		/// A list of all the SisiMeasurementPoints in the last session
		/// </summary>
		public List<SisiMeasurementPoint> SisiMeasurementPoints { get; private set; } = new List<SisiMeasurementPoint>();

		/// <summary>
		/// A list of all the ToneDecayMeasurementPoints in the last session
		/// </summary>
		public List<ToneDecayMeasurementPoint> ToneDecayMeasurementPoints { get; private set; } = new List<ToneDecayMeasurementPoint>();

		/// <summary>
		/// A list of all the AblbMeasurementPoints in the last session
		/// </summary>
		public List<AblbMeasurementPoint> AblbMeasurementPoints { get; private set; } = new List<AblbMeasurementPoint>();

		/// <summary>
		/// A list of all the MlbMeasurementPoints in the last session
		/// </summary>
		public List<MlbMeasurementPoint> MlbMeasurementPoints { get; private set; } = new List<MlbMeasurementPoint>();

		/// <summary>
		/// A list of all the LangenbeckMeasurementPoints in the last session
		/// </summary>
		public List<LangenbeckMeasurementPoint> LangenbeckMeasurementPoints { get; private set; } = new List<LangenbeckMeasurementPoint>();

		/// <summary>
		/// Input
		/// </summary>
		public DateTime StartDate;

		/// <summary>
		/// Input
		/// </summary>
		public AppLibEnum<EarSide> LastStoredEarSide;

		/// <summary>
		/// Input
		/// </summary>
		public bool WasLastStoreBinaural;

		/// <summary>
		/// Constructs a new entirely empty <see cref="Session"/> instance
		/// </summary>
		public Session() { }

		/// <summary>
		/// Constructs a new <see cref="Session"/> instance holding the given tone audiometry measurement points.
		/// </summary>
		public Session(List<ToneAudiometryMeasurementPoint> toneAudiometryMeasurementPoints)
		{
			// The property initializers run first, so this replaces the fresh tone list with the
			// caller's own list, not a copy, and later changes to that list show up in the
			// session. A null argument makes IsEmpty throw NullReferenceException.
			ToneAudiometryMeasurementPoints = toneAudiometryMeasurementPoints;
		}

		/// <summary>
		/// Returns <c>true</c> if the object is empty
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// True only when all nine lists hold no points. StartDate and the last-store
				// fields are ignored, so a session with a start date but no points still counts as
				// empty.
				return
					ToneAudiometryMeasurementPoints.Count == 0 &&
					SpeechAudiometryMeasurementPoints.Count == 0 &&
					FreiburgerMeasurementPoints.Count == 0 &&
					QuickSinMeasurementPoints.Count == 0 &&
					SisiMeasurementPoints.Count == 0 &&
					ToneDecayMeasurementPoints.Count == 0 &&
					AblbMeasurementPoints.Count == 0 &&
					MlbMeasurementPoints.Count == 0 &&
					LangenbeckMeasurementPoints.Count == 0;
			}
			// Assignments are accepted and discarded, because the value is always derived from the
			// lists.
			set { }
		}
	}
}
