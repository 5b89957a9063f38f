/*
 * Picks an OxyPlot marker shape and a custom outline of ScreenPoint vertices for each result
 * marker, keyed by ear side, conduction type, condition, sub-measurement and response status. Each
 * outline is a virtual property that builds a new array on every read, and several of them simply
 * return another outline, so overriding one in a derived class can change what more than one ear
 * side draws. GetDefaultMarkerItem is the router: it drops status None, then sends aided
 * conditions, MCL and UCL sub-measurements, and finally each conduction type to its own builder.
 * Each builder starts from NewEmptyMarker and sets Shape and ScreenPoints by ear side, by whether
 * the status equals Responded and, for air and bone conduction, by hasMask. GetLegendNrMarkerItem
 * works apart from that path and returns a filled item built from one of three small outlines.
 */
using System.Linq;
using System.Windows;
using DRATELIO.Common.TestData.Enums;
using OxyPlot;

namespace DRATELIO.MeasurementViewModels.Class {
	/// <summary>
	/// The class holds no fields. Every member builds a new array or a new MarkerItem each time it
	/// is read or called, so a caller may change a returned item or array without affecting what
	/// the next call returns. Derived classes customise it by overriding the virtual outline
	/// properties or the protected virtual builders for air, bone and sound field.
	/// </summary>
	internal class MarkerProviderBase {
		#region Air Conduction

		/// <summary>
		/// GetAcMarkerItem returns these points for a left-ear, unmasked, responded result and
		/// pairs them with Shape Custom. All 12 vertices stay within ±10 on both axes. Because the
		/// property is expression-bodied, each read allocates a fresh array.
		/// </summary>
		protected virtual ScreenPoint[] LeftAir => new[] {
			new ScreenPoint ( 0d, -1.99d ), new ScreenPoint ( 8, -10 ), new ScreenPoint ( 10, -8 ), new ScreenPoint ( 2, 0 ),
			new ScreenPoint ( 10, 8 ), new ScreenPoint ( 8, 10 ), new ScreenPoint ( 0, 2 ), new ScreenPoint ( -8, 10 ),
			new ScreenPoint ( -10, 8 ), new ScreenPoint ( -1.99, 0 ), new ScreenPoint ( -10, -8 ), new ScreenPoint ( -8, -10 )
		};

		/// <summary>
		/// GetAcMarkerItem uses this set for a left-ear, masked, non-responded result. Because
		/// hasMask also selects the shape there, it is paired with Shape Square rather than Custom.
		/// Every one of the seven vertices has x of at least 6.17 and y of at least 6.13, so the
		/// set lies wholly in the positive quadrant, apart from the origin. It matches the part of
		/// LeftAirNr that reaches beyond 10, where (17.28, 6.13) here corresponds to (17.28, 6.15)
		/// there.
		/// </summary>
		protected virtual ScreenPoint[] LeftAirMaskedNr => new[] {
			new ScreenPoint ( 17.26, 17.22 ), new ScreenPoint ( 6.17, 17.2 ), new ScreenPoint ( 10.86, 12.52 ), new ScreenPoint ( 8.3, 10.03 ),
			new ScreenPoint ( 10.01, 8.24 ), new ScreenPoint ( 12.59, 10.8 ), new ScreenPoint ( 17.28, 6.13 )
		};

		/// <summary>
		/// Builds a zero-length array with LINQ rather than with an array literal. An override can
		/// supply real points.
		/// </summary>
		protected virtual ScreenPoint[] LeftAirMasked => Enumerable.Empty<ScreenPoint> ().ToArray ();

		/// <summary>
		/// GetBcMarkerItem uses this outline for a left-ear, unmasked, responded result. Its six
		/// vertices have x between 0.99 and 10.97, so the outline lies right of the origin,
		/// opposite RightBone.
		/// </summary>
		protected virtual ScreenPoint[] LeftBone => new[] {
			new ScreenPoint ( 10.97, -0.02 ), new ScreenPoint ( 3.24, 9.96 ), new ScreenPoint ( 0.99, 8.22 ), new ScreenPoint ( 7.37, -0.02 ),
			new ScreenPoint ( 0.99, -8.24 ), new ScreenPoint ( 3.24, -9.99 )
		};

		/// <summary>
		/// GetBcMarkerItem uses this outline for a left-ear, masked, responded result. Its 15
		/// vertices span x from 1.01 to 11.01 and y from -9.99 to 10.01, so it keeps to the same
		/// right-hand side as LeftBone.
		/// </summary>
		protected virtual ScreenPoint[] LeftBoneMasked => new[] {
			new ScreenPoint ( 2.42, -9.99 ), new ScreenPoint ( 11.01, -9.99 ), new ScreenPoint ( 11.01, 7.19 ), new ScreenPoint ( 11.01, 10.01 ),
			new ScreenPoint ( 9.59, 10.01 ), new ScreenPoint ( 8.18, 10.01 ), new ScreenPoint ( 2.42, 10.01 ), new ScreenPoint ( 1.01, 10.01 ),
			new ScreenPoint ( 1.01, 7.19 ), new ScreenPoint ( 2.42, 7.19 ), new ScreenPoint ( 8.18, 7.19 ), new ScreenPoint ( 8.18, -7.16 ),
			new ScreenPoint ( 2.42, -7.16 ), new ScreenPoint ( 1.01, -7.16 ), new ScreenPoint ( 1.01, -9.99 )
		};

		/// <summary>
		/// Only GetLegendNrMarkerItem reads this set, for EarSide.Left. Its seven vertices lie in
		/// the negative-x, negative-y quadrant, with x from -9.61 to -5.1 and y from -9.64 to
		/// -5.07. RightNr covers the same bounds.
		/// </summary>
		protected virtual ScreenPoint[] LeftNr => new[] {
			new ScreenPoint ( -6.82, -7.42 ), new ScreenPoint ( -5.1, -9.13 ), new ScreenPoint ( -5.11, -5.07 ),
			new ScreenPoint ( -9.17, -5.08 ), new ScreenPoint ( -7.45, -6.79 ), new ScreenPoint ( -9.61, -8.99 ), new ScreenPoint ( -8.98, -9.64 )
		};

		/// <summary>
		/// GetAcMarkerItem uses this set for a left-ear, unmasked, non-responded result, with Shape
		/// Custom. The 15 vertices keep the ±10 body seen in LeftAir and extend it up to (17.25,
		/// 17.25). That extension is the same region LeftAirMaskedNr draws on its own.
		/// </summary>
		protected virtual ScreenPoint[] LeftAirNr => new[] {
			new ScreenPoint ( 10.04, -7.99 ), new ScreenPoint ( 2.04, 0.03 ), new ScreenPoint ( 12.59, 10.82 ), new ScreenPoint ( 17.28, 6.15 ),
			new ScreenPoint ( 17.25, 17.25 ), new ScreenPoint ( 6.16, 17.22 ), new ScreenPoint ( 10.59, 12.81 ), new ScreenPoint ( 0.05, 2.02 ),
			new ScreenPoint ( -7.97, 10.02 ), new ScreenPoint ( -9.96, 8.03 ), new ScreenPoint ( -1.95, 0.03 ), new ScreenPoint ( -9.96, -7.99 ),
			new ScreenPoint ( -7.97, -9.98 ), new ScreenPoint ( 0.05, -1.97 ), new ScreenPoint ( 8.05, -9.98 )
		};

		/// <summary>
		/// GetBcMarkerItem uses this set for a left-ear, unmasked, non-responded result. Its 14
		/// vertices follow LeftBone's right-hand outline and add points that reach x 13.30 and y
		/// 17.24.
		/// </summary>
		protected virtual ScreenPoint[] LeftBoneNr => new[] {
			new ScreenPoint ( 11.01, 0 ), new ScreenPoint ( 4.80, 8.01 ), new ScreenPoint ( 8.44, 11.08 ), new ScreenPoint ( 13.30, 6.21 ),
			new ScreenPoint ( 13.22, 17.24 ), new ScreenPoint ( 2.12, 17.22 ), new ScreenPoint ( 6.67, 12.80 ), new ScreenPoint ( 3.26, 10 ),
			new ScreenPoint ( 3.26, 10 ), new ScreenPoint ( 1.01, 8.26 ), new ScreenPoint ( 7.41, 0 ), new ScreenPoint ( 1.01, -8.25 ),
			new ScreenPoint ( 3.26, -10 ), new ScreenPoint ( 3.26, -10 )
		};

		/// <summary>
		/// GetBcMarkerItem uses this set for a left-ear, masked, non-responded result. Its 14
		/// vertices follow the LeftBoneMasked bounds (x from 1 to 11) and extend to (18.24, 6.11)
		/// and (18.22, 17.2).
		/// </summary>
		protected virtual ScreenPoint[] LeftBoneMaskedNr => new[] {
			new ScreenPoint ( 11, -9.98 ), new ScreenPoint ( 11, 7.89 ), new ScreenPoint ( 13.70, 10.63 ), new ScreenPoint ( 18.24, 6.11 ),
			new ScreenPoint ( 18.22, 17.2 ), new ScreenPoint ( 7.12, 17.18 ), new ScreenPoint ( 11.66, 12.66 ), new ScreenPoint ( 9.07, 10.02 ),
			new ScreenPoint ( 1, 10.02 ), new ScreenPoint ( 1, 7.2 ), new ScreenPoint ( 8.18, 7.2 ), new ScreenPoint ( 8.18, -7.15 ),
			new ScreenPoint ( 1, -7.15 ), new ScreenPoint ( 1, -9.98 )
		};

		#endregion

		#region Bone Conduction

		/// <summary>
		/// GetBcMarkerItem uses this outline for a right-ear, unmasked, responded result. Its six
		/// vertices have x between -11 and -1, which puts it left of the origin, where LeftBone
		/// lies right of it.
		/// </summary>
		protected virtual ScreenPoint[] RightBone => new[] {
			new ScreenPoint ( -1, -8.24 ), new ScreenPoint ( -7.40, 0.01 ), new ScreenPoint ( -1, 8.27 ), new ScreenPoint ( -3.25, 10.01 ),
			new ScreenPoint ( -11, 0.01 ), new ScreenPoint ( -3.25, -9.99 )
		};

		/// <summary>
		/// GetBcMarkerItem uses this outline for a right-ear, masked, responded result. Its 15
		/// vertices span x from -11 to -1 and y from -10 to 10.
		/// </summary>
		protected virtual ScreenPoint[] RightBoneMasked => new[] {
			new ScreenPoint ( -2.41, -10 ), new ScreenPoint ( -1, -10 ), new ScreenPoint ( -1, -7.17 ), new ScreenPoint ( -2.41, -7.17 ),
			new ScreenPoint ( -8.17, -7.17 ), new ScreenPoint ( -8.17, 7.18 ), new ScreenPoint ( -2.41, 7.18 ), new ScreenPoint ( -1, 7.18 ),
			new ScreenPoint ( -1, 10 ), new ScreenPoint ( -2.41, 10 ), new ScreenPoint ( -8.17, 10 ), new ScreenPoint ( -9.59, 10 ),
			new ScreenPoint ( -11, 10 ), new ScreenPoint ( -11, 7.18 ), new ScreenPoint ( -11, -10 )
		};

		/// <summary>
		/// Only GetLegendNrMarkerItem reads this set, for EarSide.Right. Its seven vertices cover
		/// the same bounds as LeftNr: x from -9.61 to -5.10 and y from -9.64 to -5.07.
		/// </summary>
		protected virtual ScreenPoint[] RightNr => new[] {
			new ScreenPoint ( -5.10, -8.99 ), new ScreenPoint ( -7.26, -6.79 ), new ScreenPoint ( -5.54, -5.08 ),
			new ScreenPoint ( -9.60, -5.07 ), new ScreenPoint ( -9.61, -9.13 ), new ScreenPoint ( -7.89, -7.42 ), new ScreenPoint ( -5.73, -9.64 )
		};

		/// <summary>
		/// GetAcMarkerItem uses this set for a right-ear, unmasked, non-responded result and pairs
		/// it with Shape Circle, not Custom. Its seven vertices span x from -17.17 to -4.86 and y
		/// from 4.69 to 17.18. None of them surround the origin.
		/// </summary>
		protected virtual ScreenPoint[] RightAirNr => new[] {
			new ScreenPoint ( -4.86, 6.47 ), new ScreenPoint ( -10.75, 12.48 ), new ScreenPoint ( -6.05, 17.16 ), new ScreenPoint ( -17.15, 17.18 ),
			new ScreenPoint ( -17.17, 6.09 ), new ScreenPoint ( -12.47, 10.76 ), new ScreenPoint ( -6.57, 4.69 )
		};

		/// <summary>
		/// GetBcMarkerItem uses this set for a right-ear, unmasked, non-responded result. Its 13
		/// vertices extend RightBone's left-hand outline out to x -12.65 and y 17.22.
		/// </summary>
		protected virtual ScreenPoint[] RightBoneNr => new[] {
			new ScreenPoint ( -1.01, -8.25 ), new ScreenPoint ( -7.41, 0 ), new ScreenPoint ( -1.01, 8.26 ), new ScreenPoint ( -1.05, 8.29 ),
			new ScreenPoint ( -1.02, 8.33 ), new ScreenPoint ( -5.85, 12.94 ), new ScreenPoint ( -1.47, 17.20 ), new ScreenPoint ( -12.57, 17.22 ),
			new ScreenPoint ( -12.65, 6.20 ), new ScreenPoint ( -7.91, 10.94 ), new ScreenPoint ( -4.84, 7.95 ), new ScreenPoint ( -11.01, 0 ),
			new ScreenPoint ( -3.26, -10d )
		};

		/// <summary>
		/// GetBcMarkerItem uses this set for a right-ear, masked, non-responded result. Its 14
		/// vertices keep RightBoneMasked's x range of -11 to -1 and extend to (-18.41, 6.13) and
		/// (-18.39, 17.22).
		/// </summary>
		protected virtual ScreenPoint[] RightBoneMaskedNr => new[] {
			new ScreenPoint ( -1, -9.98 ), new ScreenPoint ( -1, -7.15 ), new ScreenPoint ( -8.13, -7.14 ), new ScreenPoint ( -8.17, 7.2 ),
			new ScreenPoint ( -1, 7.2 ), new ScreenPoint ( -1, 10.02 ), new ScreenPoint ( -9.06, 10.02 ), new ScreenPoint ( -11.84, 12.68 ),
			new ScreenPoint ( -7.30, 17.2 ), new ScreenPoint ( -18.39, 17.22 ), new ScreenPoint ( -18.41, 6.13 ), new ScreenPoint ( -13.88, 10.65 ),
			new ScreenPoint ( -11, 7.89 ), new ScreenPoint ( -11, -9.98 )
		};

		/// <summary>
		/// GetAcMarkerItem uses this set for a right-ear, masked, non-responded result and pairs it
		/// with Shape Triangle. Its seven vertices span x from -17.24 to -6.13 and y from 6.04 to
		/// 17.13.
		/// </summary>
		protected virtual ScreenPoint[] RightAirMaskedNr => new[] {
			new ScreenPoint ( -12.55, 10.71 ), new ScreenPoint ( -8.04, 6.12 ), new ScreenPoint ( -6.33, 7.9 ), new ScreenPoint ( -10.82, 12.44 ),
			new ScreenPoint ( -6.13, 17.11 ), new ScreenPoint ( -17.22, 17.13 ), new ScreenPoint ( -17.24, 6.04 )
		};

		/// <summary>
		/// Builds a zero-length array in the same way as LeftAirMasked. An override can supply real
		/// points.
		/// </summary>
		protected virtual ScreenPoint[] RightAirMasked => Enumerable.Empty<ScreenPoint> ().ToArray ();

		#endregion

		#region Aided

		/// <summary>
		/// LeftAided and BinauralAided both return this property. Overriding it in a derived class
		/// therefore also changes those two, unless they are overridden as well. The 21 vertices
		/// stay within ±9.84 vertically and ±9.21 horizontally.
		/// </summary>
		protected virtual ScreenPoint[] RightAided {
			get {
				// This uses a block-bodied getter, but it still allocates a new array on every
				// read, just like the expression-bodied outlines.
				return new[] {
					// Top Part
					new ScreenPoint ( 1.15, -9.84 ), new ScreenPoint ( 5.9, 1.74 ), new ScreenPoint ( 3.14, 1.74 ), new ScreenPoint ( 1.09, -3.69 ),
					new ScreenPoint ( 0.46, -5.35 ), new ScreenPoint ( 0, -6.71 ), new ScreenPoint ( -0.31, -7.78 ), new ScreenPoint ( -0.56, -6.51 ),
					new ScreenPoint ( -0.91, -5.26 ), new ScreenPoint ( -1.37, -4.02 ), new ScreenPoint ( -3.53, 1.76 ),

					// Bottom Part
					new ScreenPoint ( 3.14, 1.76 ), new ScreenPoint ( 3.14, 1.76 ), new ScreenPoint ( 5.9, 1.76 ), new ScreenPoint ( 9.21, 9.84 ),
					new ScreenPoint ( 6.24, 9.84 ), new ScreenPoint ( 3.95, 3.88 ), new ScreenPoint ( -4.28, 3.88 ), new ScreenPoint ( -6.45, 9.84 ),
					new ScreenPoint ( -9.21, 9.84 ), new ScreenPoint ( -1.65, -9.84 )
				};
			}
		}

		/// <summary>
		/// GetAidedMarkerItem uses this set for a right-ear, non-responded aided result. Its 27
		/// vertices extend the aided outline toward negative x, out to (-19.43, 19.99) and (-19.43,
		/// 9.99).
		/// </summary>
		protected virtual ScreenPoint[] RightAidedNr => new[] {
			new ScreenPoint ( 1.70, -9.86 ), new ScreenPoint ( 6.45, 1.74 ), new ScreenPoint ( 3.69, 1.74 ), new ScreenPoint ( 1.63, -3.71 ),
			new ScreenPoint ( 1.01, -5.36 ), new ScreenPoint ( 0.54, -6.72 ), new ScreenPoint ( 0.24, -7.79 ), new ScreenPoint ( -0.01, -6.53 ),
			new ScreenPoint ( -0.37, -5.27 ), new ScreenPoint ( -0.82, -4.03 ), new ScreenPoint ( -2.98, 1.75 ), new ScreenPoint ( 3.69, 1.75 ),
			new ScreenPoint ( 3.69, 1.74 ), new ScreenPoint ( 6.45, 1.74 ), new ScreenPoint ( 9.76, 9.83 ), new ScreenPoint ( 6.79, 9.83 ),
			new ScreenPoint ( 4.49, 3.87 ), new ScreenPoint ( -3.74, 3.87 ), new ScreenPoint ( -5.90, 9.83 ), new ScreenPoint ( -7.88, 9.83 ),
			new ScreenPoint ( -13.74, 15.68 ), new ScreenPoint ( -9.43, 19.99 ), new ScreenPoint ( -19.43, 19.99 ), new ScreenPoint ( -19.43, 9.99 ),
			new ScreenPoint ( -15.15, 14.27 ), new ScreenPoint ( -7.39, 6.51 ), new ScreenPoint ( -1.11, -9.86 )
		};

		/// <summary>
		/// Left and right responded aided markers share RightAided's coordinates. Virtual dispatch
		/// means an override of RightAided flows through to this property.
		/// </summary>
		protected virtual ScreenPoint[] LeftAided => RightAided;
		/// <summary>
		/// GetAidedMarkerItem uses this set for a left-ear, non-responded aided result. Its 27
		/// vertices extend toward positive x, out to (20.54, 20.01) and (20.54, 10.01), which
		/// mirrors the side RightAidedNr extends to.
		/// </summary>
		protected virtual ScreenPoint[] LeftAidedNr => new[] {
			new ScreenPoint ( 1.70, -9.84 ), new ScreenPoint ( 6.44, 1.76 ), new ScreenPoint ( 3.68, 1.76 ), new ScreenPoint ( 1.63, -3.69 ),
			new ScreenPoint ( 1.00, -5.34 ), new ScreenPoint ( 0.54, -6.70 ), new ScreenPoint ( 0.23, -7.77 ), new ScreenPoint ( -0.02, -6.51 ),
			new ScreenPoint ( -0.37, -5.25 ), new ScreenPoint ( -0.83, -4.01 ), new ScreenPoint ( -2.99, 1.77 ), new ScreenPoint ( 3.68, 1.77 ),
			new ScreenPoint ( 3.68, 1.76 ), new ScreenPoint ( 6.44, 1.76 ), new ScreenPoint ( 8.32, 6.35 ), new ScreenPoint ( 16.26, 14.29 ),
			new ScreenPoint ( 20.54, 10.01 ), new ScreenPoint ( 20.54, 20.01 ), new ScreenPoint ( 10.54, 20.01 ), new ScreenPoint ( 14.84, 15.70 ),
			new ScreenPoint ( 8.99, 9.85 ), new ScreenPoint ( 6.79, 9.85 ), new ScreenPoint ( 4.49, 3.89 ), new ScreenPoint ( -3.74, 3.89 ),
			new ScreenPoint ( -5.90, 9.85 ), new ScreenPoint ( -8.67, 9.85 ), new ScreenPoint ( -1.11, -9.84 )
		};

		/// <summary>
		/// This property reads RightMcl even though it is declared earlier in the file; declaration
		/// order does not matter for properties. BinauralMcl also returns RightMcl, so all three
		/// ear sides draw the same responded MCL outline.
		/// </summary>
		protected virtual ScreenPoint[] LeftMcl => RightMcl;

		/// <summary>
		/// GetMclMarkerItem uses this set for a left-ear, non-responded MCL result. Its 25 vertices
		/// extend to the upper right, up to (20.04, 20) and (20.04, 10).
		/// </summary>
		protected virtual ScreenPoint[] LeftMclNr => new[] {
			new ScreenPoint ( -5.85, -9.85 ), new ScreenPoint ( -1.14, 3.85 ), new ScreenPoint ( -0.66, 5.24 ), new ScreenPoint ( -0.31, 6.29 ),
			new ScreenPoint ( -0.09, 7.01 ), new ScreenPoint ( 0.11, 6.36 ), new ScreenPoint ( 0.42, 5.39 ), new ScreenPoint ( 0.85, 4.09 ),
			new ScreenPoint ( 5.51, -9.85 ), new ScreenPoint ( 9.43, -9.85 ), new ScreenPoint ( 9.43, 8.07 ), new ScreenPoint ( 15.7, 14.34 ),
			new ScreenPoint ( 20.04, 10 ), new ScreenPoint ( 20.04, 20 ), new ScreenPoint ( 10.04, 20 ), new ScreenPoint ( 14.28, 15.75 ),
			new ScreenPoint ( 8.37, 9.84 ), new ScreenPoint ( 6.92, 9.84 ), new ScreenPoint ( 6.92, -6.92 ), new ScreenPoint ( 1.22, 9.84 ),
			new ScreenPoint ( -1.12, 9.84 ), new ScreenPoint ( -6.84, -6.64 ), new ScreenPoint ( -6.84, 9.84 ), new ScreenPoint ( -9.36, 9.84 ),
			new ScreenPoint ( -9.36, -9.85 )
		};

		/// <summary>
		/// This is the single responded MCL outline. GetMclMarkerItem reaches it for the left side
		/// through LeftMcl, for the right side directly, and for binaural through BinauralMcl. Its
		/// 19 vertices stay within ±9.39 horizontally and ±9.84 vertically.
		/// </summary>
		protected virtual ScreenPoint[] RightMcl => new[] {
			new ScreenPoint ( -5.47, -9.84 ), new ScreenPoint ( -0.81, 4.1 ), new ScreenPoint ( -0.38, 5.39 ), new ScreenPoint ( -0.07, 6.36 ),
			new ScreenPoint ( 0.13, 7.01 ), new ScreenPoint ( 0.35, 6.29 ), new ScreenPoint ( 0.7, 5.24 ), new ScreenPoint ( 1.17, 3.85 ),
			new ScreenPoint ( 5.89, -9.84 ), new ScreenPoint ( 9.39, -9.84 ), new ScreenPoint ( 9.39, 9.84 ), new ScreenPoint ( 6.88, 9.84 ),
			new ScreenPoint ( 6.88, -6.63 ), new ScreenPoint ( 1.16, 9.84 ), new ScreenPoint ( -1.19, 9.84 ), new ScreenPoint ( -6.88, -6.92 ),
			new ScreenPoint ( -6.88, 9.84 ), new ScreenPoint ( -9.39, 9.84 ), new ScreenPoint ( -9.39, -9.84 )
		};

		/// <summary>
		/// GetMclMarkerItem uses this set for a right-ear, non-responded MCL result. Its 25
		/// vertices follow RightMcl with y raised by about 0.09, for example 4.18 against 4.1. They
		/// extend to the upper left, out to (-19.99, 20.09).
		/// </summary>
		protected virtual ScreenPoint[] RightMclNr => new[] {
			new ScreenPoint ( -5.47, -9.75 ), new ScreenPoint ( -0.81, 4.18 ), new ScreenPoint ( -0.38, 5.48 ), new ScreenPoint ( -0.06, 6.45 ),
			new ScreenPoint ( 0.13, 7.1 ), new ScreenPoint ( 0.36, 6.38 ), new ScreenPoint ( 0.71, 5.33 ), new ScreenPoint ( 1.18, 3.94 ),
			new ScreenPoint ( 5.9, -9.75 ), new ScreenPoint ( 9.4, -9.75 ), new ScreenPoint ( 9.4, 9.93 ), new ScreenPoint ( 6.89, 9.93 ),
			new ScreenPoint ( 6.89, -6.55 ), new ScreenPoint ( 1.17, 9.93 ), new ScreenPoint ( -1.18, 9.93 ), new ScreenPoint ( -6.87, -6.83 ),
			new ScreenPoint ( -6.87, 9.93 ), new ScreenPoint ( -8.33, 9.93 ), new ScreenPoint ( -14.24, 15.84 ), new ScreenPoint ( -9.99, 20.09 ),
			new ScreenPoint ( -19.99, 20.09 ), new ScreenPoint ( -19.99, 10.09 ), new ScreenPoint ( -15.65, 14.43 ),
			new ScreenPoint ( -9.39, 8.16 ), new ScreenPoint ( -9.39, -9.75 )
		};

		/// <summary>
		/// This is the single responded UCL outline. RightUcl returns it, and BinauralUcl returns
		/// RightUcl, so all three ear sides draw these 39 vertices. They stay within ±7.57
		/// horizontally and ±9.78 vertically.
		/// </summary>
		protected virtual ScreenPoint[] LeftUcl => new[] {
			new ScreenPoint ( -5.02, -9.78 ), new ScreenPoint ( -5.02, 1.32 ), new ScreenPoint(-5.02,2.99), new ScreenPoint(-4.87,4.22), new ScreenPoint(-4.56,5.02), new ScreenPoint(-4.25,5.81),
			new ScreenPoint(-3.71,6.41), new ScreenPoint(-2.96,6.84),new ScreenPoint(-2.2,7.27),new ScreenPoint(-1.27,7.49), new ScreenPoint(-0.18,7.49),new ScreenPoint(1.69,7.49),
			new ScreenPoint(3.03,7.06), new ScreenPoint(3.83,6.21), new ScreenPoint(4.62,5.36), new ScreenPoint(5.02,3.73), new ScreenPoint(5.02,1.32), new ScreenPoint(5.02,-9.78),
			new ScreenPoint(7.57,-9.78), new ScreenPoint(7.57,1.33), new ScreenPoint(7.57,3.27), new ScreenPoint(7.35,4.8),new ScreenPoint(6.91,5.94),new ScreenPoint(6.47,7.08),
			new ScreenPoint(5.68,8), new ScreenPoint(4.53,8.72), new ScreenPoint(3.4,9.43), new ScreenPoint(1.9,9.78), new ScreenPoint(0.05,9.78), new ScreenPoint(-1.76,9.78), 
			new ScreenPoint(-3.23,9.47), new ScreenPoint(-4.38,8.85), new ScreenPoint(-5.52,8.23), new ScreenPoint(-6.34,7.33), new ScreenPoint(-6.83,6.16), new ScreenPoint(-7.32,4.98), 
			new ScreenPoint(-7.57,3.37), new ScreenPoint(-7.57,1.33), new ScreenPoint(-7.57,-9.78)
		};

		/// <summary>
		/// GetUclMarkerItem uses this set for a left-ear, non-responded UCL result. It extends the
		/// UCL outline to the upper right, out to (20.16, 20) and (20.16, 10).
		/// </summary>
		protected virtual ScreenPoint[] LeftUclNr => new[] {
			new ScreenPoint ( -4.86, -9.78 ), new ScreenPoint ( -4.86, 1.32 ), new ScreenPoint(-4.86,3.73), new ScreenPoint(-4.46,5.36), new ScreenPoint(-3.67,6.21), new ScreenPoint(-2.87,7.06),
			new ScreenPoint(-1.54,7.49), new ScreenPoint(0.34,7.49), new ScreenPoint(1.43,7.49), new ScreenPoint(2.36,7.27), new ScreenPoint(3.12,6.84), new ScreenPoint(3.87,6.42),
			new ScreenPoint(4.4,5.81), new ScreenPoint(4.72,5.02), new ScreenPoint(5.02,4.22), new ScreenPoint(5.18,2.99), new ScreenPoint(5.18,1.32), new ScreenPoint(5.18,-9.78),
			new ScreenPoint(7.72,-9.78), new ScreenPoint(7.72,1.33), new ScreenPoint(7.72,3.12), new ScreenPoint(7.52,4.56), new ScreenPoint(7.14,5.69), new ScreenPoint(15.8,14.35), 
			new ScreenPoint(20.16,10), new ScreenPoint(20.16,20), new ScreenPoint(10.16,20), new ScreenPoint(14.39,15.77), new ScreenPoint(6.15,7.53), new ScreenPoint(5.71,8.05), 
			new ScreenPoint(5.18,8.5), new ScreenPoint(4.53,8.85), new ScreenPoint(3.39,9.47), new ScreenPoint(1.91,9.78), new ScreenPoint(0.11,9.78), new ScreenPoint(-1.74,9.78), 
			new ScreenPoint(-3.24,9.43), new ScreenPoint(-4.38,8.72), new ScreenPoint(-5.52,8), new ScreenPoint(-6.31,7.07), new ScreenPoint(-6.75,5.94), new ScreenPoint(-7.19,4.8), 
			new ScreenPoint(-7.41,3.27), new ScreenPoint(-7.41,1.33), new ScreenPoint(-7.41,-9.78)
		};

		/// <summary>
		/// The aliasing runs the other way here compared with MCL and aided, where the left
		/// property reads the right one. Overriding RightUcl alone changes the right and binaural
		/// UCL markers but leaves LeftUcl untouched.
		/// </summary>
		protected virtual ScreenPoint[] RightUcl => LeftUcl;

		/// <summary>
		/// GetUclMarkerItem uses this set for a right-ear, non-responded UCL result. Its leading
		/// vertices equal LeftUcl's shifted by +0.46 in x and +0.04 in y: (-5.02, -9.78) becomes
		/// (-4.56, -9.74). The set then extends to the upper left, out to (-19.54, 20.04).
		/// </summary>
		protected virtual ScreenPoint[] RightUclNr => new[] {
			new ScreenPoint ( -4.56, -9.74 ), new ScreenPoint ( -4.56, 1.36 ), new ScreenPoint(-4.56,3.03), new ScreenPoint(-4.4,4.26), new ScreenPoint(-4.1,5.06), new ScreenPoint(-3.78,5.85),
			new ScreenPoint(-3.25,6.46), new ScreenPoint(-2.5,6.89), new ScreenPoint(-1.73,7.31), new ScreenPoint(-0.81,7.53), new ScreenPoint(0.29,7.53), new ScreenPoint(2.16,7.53), 
			new ScreenPoint(3.49,7.1), new ScreenPoint(4.29,6.25), new ScreenPoint(5.09,5.41), new ScreenPoint(5.48,3.77), new ScreenPoint(5.48,1.36), new ScreenPoint(5.48,-9.74),
			new ScreenPoint(8.03,-9.74), new ScreenPoint(8.03,1.37), new ScreenPoint(8.03,3.31), new ScreenPoint(7.81,4.84), new ScreenPoint(7.37,5.98), new ScreenPoint(6.93,7.12),
			new ScreenPoint(6.14,8.04), new ScreenPoint(5,8.76), new ScreenPoint(3.86,9.47), new ScreenPoint(2.36,9.82), new ScreenPoint(0.51,9.82), new ScreenPoint(-1.29,9.82), 
			new ScreenPoint(-2.77,9.51), new ScreenPoint(-3.91,8.89), new ScreenPoint(-4.56,8.54), new ScreenPoint(-5.09,8.09), new ScreenPoint(-5.53,7.57), new ScreenPoint(-13.77,15.81), 
			new ScreenPoint(-9.54,20.04), new ScreenPoint(-19.54,20.04), new ScreenPoint(-19.54,10.04), new ScreenPoint(-15.18,14.39), new ScreenPoint(-6.52,5.73), new ScreenPoint(-6.9,4.61), 
			new ScreenPoint(-7.1,3.17), new ScreenPoint(-7.1,1.37), new ScreenPoint(-7.1,-9.74)
		};

		/// <summary>
		/// GetSoundFieldMarkerItem uses this outline for a left-ear, responded sound-field result.
		/// The vertices stay within ±7.66 horizontally and ±9.95 vertically.
		/// </summary>
		protected virtual ScreenPoint[] LeftSoundField => new[] {
			new ScreenPoint ( 1.28, -9.95 ), new ScreenPoint ( 2.53, -9.72 ), new ScreenPoint(3.62,-9.25), new ScreenPoint(4.71,-8.8), new ScreenPoint(5.55,-8.12), new ScreenPoint(6.13,-7.23),
			new ScreenPoint(6.72,-6.34), new ScreenPoint(7.04,-5.33), new ScreenPoint(7.08,-4.2), new ScreenPoint(4.51,-5.23), new ScreenPoint(4.06,-6.15), new ScreenPoint(3.3,-6.77),
			new ScreenPoint(2.55,-7.39), new ScreenPoint(1.43,-7.7), new ScreenPoint(-0.05,-7.7), new ScreenPoint(-1.59,-7.7), new ScreenPoint(-2.71,-7.42), new ScreenPoint(-3.42,-6.85), 
			new ScreenPoint(-4.12,-6.29), new ScreenPoint(-4.47,-5.61), new ScreenPoint(-4.47,-4.82), new ScreenPoint(-4.47,-4.12), new ScreenPoint(-4.22,-3.56), new ScreenPoint(-3.72,-3.11), 
			new ScreenPoint(-3.23,-2.66), new ScreenPoint(-1.95,-2.2), new ScreenPoint(0.11,-1.73), new ScreenPoint(2.18,-1.27), new ScreenPoint(3.61,-0.86), new ScreenPoint(4.38,-0.51), 
			new ScreenPoint(5.5,0), new ScreenPoint(6.32,0.66), new ScreenPoint(6.86,1.46), new ScreenPoint(7.39,2.24), new ScreenPoint(7.66,3.15), new ScreenPoint(7.66,4.19), 
			new ScreenPoint(7.66,5.21), new ScreenPoint(7.36,6.18), new ScreenPoint(6.78,7.09), new ScreenPoint(6.19,7.99), new ScreenPoint(5.35,8.69), new ScreenPoint(4.25,9.20), 
			new ScreenPoint(3.15,9.70), new ScreenPoint(1.92,9.95), new ScreenPoint(0.54,9.95), new ScreenPoint(-1.2,9.95), new ScreenPoint(-2.66,9.69), new ScreenPoint(-3.84,9.19), 
			new ScreenPoint(-5.01,8.68), new ScreenPoint(-5.93,7.92), new ScreenPoint(-6.61,6.90), new ScreenPoint(-7.27,5.88), new ScreenPoint(-7.62,4.72), new ScreenPoint(-7.66,3.44), 
			new ScreenPoint(-5.14,4.19), new ScreenPoint(-4.88,4.98), new ScreenPoint(-4.47,5.6), new ScreenPoint(-4.05,6.22), new ScreenPoint(-3.4,6.71), new ScreenPoint(-2.53,7.10), 
			new ScreenPoint(-1.65,7.48), new ScreenPoint(-0.67,7.66), new ScreenPoint(0.43,7.66), new ScreenPoint(1.4,7.66), new ScreenPoint(2.25,7.52), new ScreenPoint(3,7.23), 
			new ScreenPoint(3.74,6.94), new ScreenPoint(4.29,6.55), new ScreenPoint(4.65,6.05), new ScreenPoint(5.02,5.54), new ScreenPoint(5.2,4.99), new ScreenPoint(5.2,4.40), 
			new ScreenPoint(5.2,3.79), new ScreenPoint(5.03,3.27), new ScreenPoint(4.68,2.82), new ScreenPoint(4.33,2.37), new ScreenPoint(3.75,1.99), new ScreenPoint(2.95,1.68), new ScreenPoint(2.43,1.48), new ScreenPoint(1.29,1.17), new ScreenPoint(-0.48,0.75), new ScreenPoint(-2.25,0.32), new ScreenPoint(-3.48,-0.08), new ScreenPoint(-4.19,-0.46), new ScreenPoint(-5.11,-0.94), new ScreenPoint(-5.8,-1.54), new ScreenPoint(-6.25,-2.24), new ScreenPoint(-6.7,-2.96), new ScreenPoint(-6.92,-3.76), new ScreenPoint(-6.92,-4.65), new ScreenPoint(-6.92,-5.62), new ScreenPoint(-6.65,-6.52), new ScreenPoint(-6.1,-7.36), new ScreenPoint(-5.54,-8.21), 
			new ScreenPoint(-4.74,-8.85), new ScreenPoint(-3.68,-9.29), new ScreenPoint(-2.62,-9.73), new ScreenPoint(-1.45,-9.95), new ScreenPoint(-0.15,-9.95)
		};

		/// <summary>
		/// GetSoundFieldMarkerItem uses this set for a left-ear, non-responded sound-field result.
		/// It extends the outline to the upper right, out to (20.62, 20.02). The comma after the
		/// last point is legal in a C# array initializer and adds no element.
		/// </summary>
		protected virtual ScreenPoint[] LeftSoundFieldNr => new[] {
			new ScreenPoint ( 1.98, -9.93  ), new ScreenPoint ( 3.23, -9.70  ), new ScreenPoint ( 4.32, -9.23  ), new ScreenPoint ( 5.41, -8.78  ), new ScreenPoint ( 6.25, -8.11  ), new ScreenPoint ( 6.84, -7.21  ),
			new ScreenPoint ( 7.42, -6.32  ), new ScreenPoint ( 7.74, -5.31  ), new ScreenPoint ( 7.78, -4.18  ), new ScreenPoint ( 5.21, -5.21  ), new ScreenPoint ( 4.76, -6.13  ), new ScreenPoint ( 4, -6.75  ), 
			new ScreenPoint ( 3.25, -7.37  ), new ScreenPoint ( 2.13, -7.69  ), new ScreenPoint ( 0.66, -7.69  ), new ScreenPoint ( -0.88, -7.69  ), new ScreenPoint ( -2.01, -7.40  ), new ScreenPoint ( -2.72, -6.83  ), 
			new ScreenPoint ( -3.42, -6.27  ), new ScreenPoint ( -3.77, -5.59  ), new ScreenPoint ( -3.77, -4.80  ), new ScreenPoint ( -3.77, -4.11  ), new ScreenPoint ( -3.52, -3.54  ), new ScreenPoint ( -3.02, -3.09  ), new ScreenPoint ( -2.53, -2.65  ), new ScreenPoint ( -1.25, -2.19  ), new ScreenPoint ( 0.81, -1.71  ), new ScreenPoint ( 2.89, -1.25  ), 
			new ScreenPoint ( 4.31, -0.84  ), new ScreenPoint ( 5.08, -0.49  ), new ScreenPoint ( 6.20, 0.02  ), new ScreenPoint ( 7.03, 0.68  ), new ScreenPoint ( 7.56, 1.47  ), new ScreenPoint ( 8.09, 2.26  ), new ScreenPoint ( 8.36, 3.17  ), new ScreenPoint ( 8.36, 4.20  ), new ScreenPoint ( 8.36, 4.88  ), new ScreenPoint ( 8.22, 5.54  ), new ScreenPoint ( 7.96, 6.17  ), 
			new ScreenPoint ( 16.31, 14.34  ), new ScreenPoint ( 20.62, 10.02  ), new ScreenPoint ( 20.62, 20.02  ), new ScreenPoint ( 10.62, 20.02  ), new ScreenPoint ( 14.83, 15.82  ), new ScreenPoint ( 6.78, 7.94  ), new ScreenPoint ( 6.28, 8.45  ), new ScreenPoint ( 5.68, 8.88  ), new ScreenPoint ( 4.95, 9.22  ), new ScreenPoint ( 3.86, 9.72  ), new ScreenPoint ( 2.62, 9.97  ), new ScreenPoint ( 1.25, 9.97  ), new ScreenPoint ( -0.49, 9.97  ), new ScreenPoint ( -1.95, 9.71  ), new ScreenPoint ( -3.14, 9.20  ), new ScreenPoint ( -4.31, 8.70  ), new ScreenPoint ( -5.23, 7.93  ), new ScreenPoint ( -5.9, 6.92  ), new ScreenPoint ( -6.57, 5.90  ), new ScreenPoint ( -6.92, 4.74  ), new ScreenPoint ( -6.95, 3.46  ), new ScreenPoint ( -4.44, 4.21  ), new ScreenPoint ( -4.18, 5  ), new ScreenPoint ( -3.77, 5.62  ), new ScreenPoint ( -3.35, 6.23  ), new ScreenPoint ( -2.7, 6.73  ), new ScreenPoint ( -1.82, 7.12  ), new ScreenPoint ( -0.95, 7.49  ), new ScreenPoint ( 0.03, 7.68  ), new ScreenPoint ( 1.13, 7.68  ), new ScreenPoint ( 2.1, 7.68  ), new ScreenPoint ( 2.96, 7.54  ), new ScreenPoint ( 3.7, 7.25  ), new ScreenPoint ( 4.44, 6.96  ), new ScreenPoint ( 5.00, 6.57  ), new ScreenPoint ( 5.35, 6.07  ), new ScreenPoint ( 5.72, 5.56  ), new ScreenPoint ( 5.91, 5.01  ), new ScreenPoint ( 5.91, 4.41  ), new ScreenPoint ( 5.91, 3.81  ), new ScreenPoint ( 5.73, 3.29  ), new ScreenPoint ( 5.38, 2.84  ), new ScreenPoint ( 5.03, 2.39  ), new ScreenPoint ( 4.45, 2  ), new ScreenPoint ( 3.65, 1.70  ), new ScreenPoint ( 3.13, 1.50  ), new ScreenPoint ( 1.99, 1.19  ), new ScreenPoint ( 0.22, 0.77  ), new ScreenPoint ( -1.54, 0.34  ), new ScreenPoint ( -2.78, -0.07  ), new ScreenPoint ( -3.49, -0.44  ), new ScreenPoint ( -4.41, -0.92  ), new ScreenPoint ( -5.09, -1.52  ), new ScreenPoint ( -5.55, -2.23  ), new ScreenPoint ( -6, -2.94  ), new ScreenPoint ( -6.22, -3.74  ), new ScreenPoint ( -6.22, -4.63  ), new ScreenPoint ( -6.22, -5.6  ), new ScreenPoint ( -5.94, -6.5  ), new ScreenPoint ( -5.39, -7.34  ), new ScreenPoint ( -4.84, -8.19  ), new ScreenPoint ( -4.04, -8.84  ), new ScreenPoint ( -2.98, -9.27  ), new ScreenPoint ( -1.92, -9.71  ), new ScreenPoint ( -0.74, -9.93  ), new ScreenPoint ( 0.55, -9.93  ), 
		};

		/// <summary>
		/// This holds the same coordinates as LeftSoundField, written as a separate literal, so
		/// overriding one of the two does not change the other. BinauralSoundField returns this
		/// property.
		/// </summary>
		protected virtual ScreenPoint[] RightSoundField => new[] {
			new ScreenPoint ( 1.28, -9.95 ), new ScreenPoint ( 2.53, -9.72 ), new ScreenPoint ( 3.62, -9.25 ), new ScreenPoint ( 4.71, -8.8 ), new ScreenPoint ( 5.55, -8.12 ), new ScreenPoint ( 6.13, -7.23 ),
			new ScreenPoint ( 6.72, -6.34 ), new ScreenPoint ( 7.04, -5.33 ), new ScreenPoint ( 7.08, -4.2 ), new ScreenPoint ( 4.51, -5.23 ), new ScreenPoint ( 4.06, -6.15 ), new ScreenPoint ( 3.3, -6.77 ),
			new ScreenPoint ( 2.55, -7.39 ), new ScreenPoint ( 1.43, -7.7 ), new ScreenPoint ( -0.05, -7.7 ), new ScreenPoint ( -1.59, -7.7 ), new ScreenPoint ( -2.71, -7.42 ), new ScreenPoint ( -3.42, -6.85 ),
			new ScreenPoint ( -4.12, -6.29 ), new ScreenPoint ( -4.47, -5.61 ), new ScreenPoint ( -4.47, -4.82 ), new ScreenPoint ( -4.47, -4.12 ), new ScreenPoint ( -4.22, -3.56 ), new ScreenPoint ( -3.72, -3.11 ), 
			new ScreenPoint ( -3.23, -2.66 ), new ScreenPoint ( -1.95, -2.2 ), new ScreenPoint ( 0.11, -1.73 ), new ScreenPoint ( 2.18, -1.27 ), new ScreenPoint ( 3.61, -0.86 ), new ScreenPoint ( 4.38, -0.51 ),
			new ScreenPoint ( 5.5, 0 ), new ScreenPoint ( 6.32, 0.66 ), new ScreenPoint ( 6.86, 1.46 ), new ScreenPoint ( 7.39, 2.24 ), new ScreenPoint ( 7.66, 3.15 ), new ScreenPoint ( 7.66, 4.19 ),
			new ScreenPoint ( 7.66, 5.21 ), new ScreenPoint ( 7.36, 6.18 ), new ScreenPoint ( 6.78, 7.09 ), new ScreenPoint ( 6.19, 7.99 ), new ScreenPoint ( 5.35, 8.69 ), new ScreenPoint ( 4.25, 9.20 ),
			new ScreenPoint ( 3.15, 9.70 ), new ScreenPoint ( 1.92, 9.95 ), new ScreenPoint ( 0.54, 9.95 ), new ScreenPoint ( -1.2, 9.95 ), new ScreenPoint ( -2.66, 9.69 ), new ScreenPoint ( -3.84, 9.19 ),
			new ScreenPoint ( -5.01, 8.68 ), new ScreenPoint ( -5.93, 7.92 ), new ScreenPoint ( -6.61, 6.90 ), new ScreenPoint ( -7.27, 5.88 ), new ScreenPoint ( -7.62, 4.72 ), new ScreenPoint ( -7.66, 3.44 ),
			new ScreenPoint ( -5.14, 4.19 ), new ScreenPoint ( -4.88, 4.98 ), new ScreenPoint ( -4.47, 5.6 ), new ScreenPoint ( -4.05, 6.22 ), new ScreenPoint ( -3.4, 6.71 ), new ScreenPoint ( -2.53, 7.10 ),
			new ScreenPoint ( -1.65, 7.48 ), new ScreenPoint ( -0.67, 7.66 ), new ScreenPoint ( 0.43, 7.66 ), new ScreenPoint ( 1.4, 7.66 ), new ScreenPoint ( 2.25, 7.52 ), new ScreenPoint ( 3, 7.23 ),
			new ScreenPoint ( 3.74, 6.94 ), new ScreenPoint ( 4.29, 6.55 ), new ScreenPoint ( 4.65, 6.05 ), new ScreenPoint ( 5.02, 5.54 ), new ScreenPoint ( 5.2, 4.99 ), new ScreenPoint ( 5.2, 4.40 ),
			new ScreenPoint ( 5.2, 3.79 ), new ScreenPoint ( 5.03, 3.27 ), new ScreenPoint ( 4.68, 2.82 ), new ScreenPoint ( 4.33, 2.37 ), new ScreenPoint ( 3.75, 1.99 ), new ScreenPoint ( 2.95, 1.68 ),
			new ScreenPoint ( 2.43, 1.48 ), new ScreenPoint ( 1.29, 1.17 ), new ScreenPoint ( -0.48, 0.75 ), new ScreenPoint ( -2.25, 0.32 ), new ScreenPoint ( -3.48, -0.08 ), new ScreenPoint ( -4.19, -0.46 ),
			new ScreenPoint ( -5.11, -0.94 ), new ScreenPoint ( -5.8, -1.54 ), new ScreenPoint ( -6.25, -2.24 ), new ScreenPoint ( -6.7, -2.96 ), new ScreenPoint ( -6.92, -3.76 ), new ScreenPoint ( -6.92, -4.65 ),
			new ScreenPoint ( -6.92, -5.62 ), new ScreenPoint ( -6.65, -6.52 ), new ScreenPoint ( -6.1, -7.36 ), new ScreenPoint ( -5.54, -8.21 ), new ScreenPoint ( -4.74, -8.85 ), new ScreenPoint ( -3.68, -9.29 ),
			new ScreenPoint ( -2.62, -9.73 ), new ScreenPoint ( -1.45, -9.95 ), new ScreenPoint ( -0.15, -9.95 )
		};

		/// <summary>
		/// GetSoundFieldMarkerItem uses this set for a right-ear, non-responded sound-field result.
		/// It extends the outline to the upper left, out to (-19.71, 20.03) and (-19.71, 10.03).
		/// </summary>
		protected virtual ScreenPoint[] RightSoundFieldNr => new[] {
			new ScreenPoint ( 1.56, -9.92 ), new ScreenPoint ( 2.82, -9.69 ), new ScreenPoint ( 3.9, -9.23 ), new ScreenPoint ( 5, -8.77 ), new ScreenPoint ( 5.84, -8.1 ), new ScreenPoint ( 6.42, -7.2 ),
			new ScreenPoint ( 7.01, -6.31 ), new ScreenPoint ( 7.32, -5.3 ), new ScreenPoint ( 7.37, -4.17 ), new ScreenPoint ( 4.8, -5.21 ), new ScreenPoint ( 4.35, -6.12 ), new ScreenPoint ( 3.59, -6.75 ),
			new ScreenPoint ( 2.84, -7.37 ), new ScreenPoint ( 1.72, -7.68 ), new ScreenPoint ( 0.24, -7.68 ), new ScreenPoint ( -1.3, -7.68 ), new ScreenPoint ( -2.42, -7.39 ), new ScreenPoint ( -3.13, -6.82 ),
			new ScreenPoint ( -3.83, -6.26 ), new ScreenPoint ( -4.18, -5.59 ), new ScreenPoint ( -4.18, -4.79 ), new ScreenPoint ( -4.18, -4.10 ), new ScreenPoint ( -3.93, -3.53 ), new ScreenPoint ( -3.43, -3.08 ),
			new ScreenPoint ( -2.94, -2.64 ), new ScreenPoint ( -1.67, -2.18 ), new ScreenPoint ( 0.40, -1.71 ), new ScreenPoint ( 2.47, -1.24 ), new ScreenPoint ( 3.9, -0.84 ), new ScreenPoint ( 4.66, -0.49 ),
			new ScreenPoint ( 5.78, 0.03 ), new ScreenPoint ( 6.61, 0.69 ), new ScreenPoint ( 7.15, 1.48 ), new ScreenPoint ( 7.68, 2.27 ), new ScreenPoint ( 7.94, 3.18 ), new ScreenPoint ( 7.94, 4.21 ),
			new ScreenPoint ( 7.94, 5.24 ), new ScreenPoint ( 7.65, 6.20 ), new ScreenPoint ( 7.07, 7.11 ), new ScreenPoint ( 6.48, 8.01 ), new ScreenPoint ( 5.64, 8.72 ), new ScreenPoint ( 4.53, 9.23 ),
			new ScreenPoint ( 3.44, 9.72 ), new ScreenPoint ( 2.21, 9.97 ), new ScreenPoint ( 0.83, 9.97 ), new ScreenPoint ( -0.91, 9.97 ), new ScreenPoint ( -2.37, 9.72 ), new ScreenPoint ( -3.55, 9.21 ),
			new ScreenPoint ( -4.34, 8.87 ), new ScreenPoint ( -5.01, 8.40 ), new ScreenPoint ( -5.58, 7.82 ), new ScreenPoint ( -13.83, 15.90 ), new ScreenPoint ( -9.71, 20.03 ), new ScreenPoint ( -19.71, 20.03 ),
			new ScreenPoint ( -19.71, 10.03 ), new ScreenPoint ( -15.31, 14.43 ), new ScreenPoint ( -6.78, 6.08 ), new ScreenPoint ( -4.85, 4.22 ), new ScreenPoint ( -4.59, 5.01 ), new ScreenPoint ( -4.18, 5.63 ),
			new ScreenPoint ( -3.76, 6.24 ), new ScreenPoint ( -3.11, 6.74 ), new ScreenPoint ( -2.24, 7.13 ), new ScreenPoint ( -1.36, 7.50 ), new ScreenPoint ( -0.38, 7.69 ), new ScreenPoint ( 0.71, 7.69 ),
			new ScreenPoint ( 1.68, 7.69 ), new ScreenPoint ( 2.54, 7.55 ), new ScreenPoint ( 3.29, 7.26 ), new ScreenPoint ( 4.03, 6.97 ), new ScreenPoint ( 4.58, 6.57 ), new ScreenPoint ( 4.94, 6.07 ),
			new ScreenPoint ( 5.31, 5.57 ), new ScreenPoint ( 5.49, 5.02 ), new ScreenPoint ( 5.49, 4.42 ), new ScreenPoint ( 5.49, 3.82 ), new ScreenPoint ( 5.32, 3.29 ), new ScreenPoint ( 4.97, 2.85 ),
			new ScreenPoint ( 4.62, 2.39 ), new ScreenPoint ( 4.04, 2.01 ), new ScreenPoint ( 3.23, 1.71 ), new ScreenPoint ( 2.72, 1.50 ), new ScreenPoint ( 1.58, 1.19 ), new ScreenPoint ( -0.19, 0.77 ),
			new ScreenPoint ( -1.96, 0.35 ), new ScreenPoint ( -3.20, -0.06 ), new ScreenPoint ( -3.91, -0.43 ), new ScreenPoint ( -4.82, -0.91 ), new ScreenPoint ( -5.51, -1.51 ), new ScreenPoint ( -5.96, -2.22 ),
			new ScreenPoint ( -6.41, -2.94 ), new ScreenPoint ( -6.63, -3.73 ), new ScreenPoint ( -6.63, -4.62 ), new ScreenPoint ( -6.63, -5.59 ), new ScreenPoint ( -6.36, -6.50 ), new ScreenPoint ( -5.81, -7.34 ),
			new ScreenPoint ( -5.26, -8.18 ), new ScreenPoint ( -4.45, -8.83 ), new ScreenPoint ( -3.39, -9.26 ), new ScreenPoint ( -2.34, -9.70 ), new ScreenPoint ( -1.16, -9.92 ), new ScreenPoint ( 0.14, -9.92 )
		};

		/// <summary>
		/// Only GetLegendNrMarkerItem reads this set, for EarSide.Binaural. Its seven vertices stay
		/// within ±8.99 horizontally, with a single top vertex at (0, 8).
		/// </summary>
		protected virtual ScreenPoint[] BinauralNr => new[] {
			new ScreenPoint(1.33, -8), new ScreenPoint(1.4,-1), new ScreenPoint(8.99,-1), new ScreenPoint(0, 8), new ScreenPoint(-8.99,-0.99), new ScreenPoint(-1.4,-0.99), new ScreenPoint(-1.48,-8)
		};
		#endregion

		#region Binaural

		/// <summary>
		/// GetAcMarkerItem uses this outline for a binaural, unmasked, responded air result. The
		/// blank line splits the list into two runs of vertices that together form one outline,
		/// spanning x from -6.83 to 6.83 and y from -9.97 to 9.97. The trailing comma adds no
		/// element.
		/// </summary>
		protected virtual ScreenPoint[] BinauralAir => new[] {
			new ScreenPoint(-0.83,-9.97), new ScreenPoint(-0.21,-9.97), new ScreenPoint(0.37,-9.94), new ScreenPoint(0.91,-9.89), new ScreenPoint(1.44,-9.84), new ScreenPoint(1.94,-9.77), new ScreenPoint(2.39,-9.67), new ScreenPoint(2.84,-9.57), new ScreenPoint(3.25,-9.44),
			new ScreenPoint(3.61,-9.29), new ScreenPoint(3.98,-9.14), new ScreenPoint(4.3,-8.97), new ScreenPoint(4.58,-8.77), new ScreenPoint(4.86,-8.57), new ScreenPoint(5.11,-8.34), new ScreenPoint(5.32,-8.08), new ScreenPoint(5.53,-7.82), new ScreenPoint(5.71,-7.53),
			new ScreenPoint(5.85,-7.21), new ScreenPoint(5.99,-6.89), new ScreenPoint(6.1,-6.54), new ScreenPoint(6.17,-6.16), new ScreenPoint(6.24,-5.78), new ScreenPoint(6.27,-5.37), new ScreenPoint(6.27,-4.92), new ScreenPoint(6.27,-4.63), new ScreenPoint(6.25,-4.35),
			new ScreenPoint(6.21,-4.09), new ScreenPoint(6.16,-3.82), new ScreenPoint(6.09,-3.57), new ScreenPoint(6,-3.32), new ScreenPoint(5.91,-3.08), new ScreenPoint(5.80,-2.85), new ScreenPoint(5.67,-2.63), new ScreenPoint(5.53,-2.42), new ScreenPoint(5.37,-2.21),
			new ScreenPoint(5.20,-2.02), new ScreenPoint(5.02,-1.82), new ScreenPoint(4.82,-1.65), new ScreenPoint(4.62,-1.5), new ScreenPoint(4.41,-1.34), new ScreenPoint(4.18,-1.20), new ScreenPoint(3.94,-1.09), new ScreenPoint(3.70,-0.97), new ScreenPoint(3.44,-0.87),
			new ScreenPoint(3.17,-0.79), new ScreenPoint(2.9,-0.71), new ScreenPoint(2.61,-0.65), new ScreenPoint(2.3,-0.61), new ScreenPoint(2.3,-0.58), new ScreenPoint(2.3,-0.54), new ScreenPoint(2.3,-0.51), new ScreenPoint(2.3,-0.48), new ScreenPoint(3.06,-0.35),
			new ScreenPoint(3.72,-0.16), new ScreenPoint(4.29,0.09), new ScreenPoint(4.85,0.35), new ScreenPoint(5.32,0.67), new ScreenPoint(5.70,1.06), new ScreenPoint(6.08,1.45), new ScreenPoint(6.36,1.9), new ScreenPoint(6.55,2.42), new ScreenPoint(6.74,2.94),
			new ScreenPoint(6.83,3.53), new ScreenPoint(6.83,4.19), new ScreenPoint(6.83,4.64), new ScreenPoint(6.8,5.06), new ScreenPoint(6.72,5.46), new ScreenPoint(6.65,5.87), new ScreenPoint(6.54,6.24), new ScreenPoint(6.4,6.6), new ScreenPoint(6.25,6.95),
			new ScreenPoint(6.07,7.28), new ScreenPoint(5.85,7.58), new ScreenPoint(5.63,7.89), new ScreenPoint(5.38,8.17), new ScreenPoint(5.09,8.43), new ScreenPoint(4.8,8.68), new ScreenPoint(4.48,8.91), new ScreenPoint(4.14,9.1), new ScreenPoint(3.80,9.29),
			new ScreenPoint(3.43,9.46), new ScreenPoint(3.04,9.58), new ScreenPoint(2.64,9.71), new ScreenPoint(2.22,9.81), new ScreenPoint(1.78,9.87), new ScreenPoint(1.33,9.94), new ScreenPoint(0.86,9.97), new ScreenPoint(0.36,9.97),
			
			new ScreenPoint(-6.83,9.97), new ScreenPoint(-6.83,0.63), new ScreenPoint(-4.28,0.63), new ScreenPoint(-4.28,7.81), new ScreenPoint(-0.1,7.81), new ScreenPoint(0.61,7.81), new ScreenPoint(1.23,7.74), new ScreenPoint(1.76,7.58), new ScreenPoint(2.29,7.43), 
			new ScreenPoint(2.73,7.19), new ScreenPoint(3.09,6.88), new ScreenPoint(3.44, 6.57), new ScreenPoint(3.7,6.18), new ScreenPoint(3.88,5.71), new ScreenPoint(4.06,5.25),
			new ScreenPoint(4.15,4.7), new ScreenPoint(4.15,4.08), new ScreenPoint(4.15,3.5), new ScreenPoint(4.05,3), new ScreenPoint(3.87,2.56), new ScreenPoint(3.69,2.13), 
			new ScreenPoint(3.41,1.77), new ScreenPoint(3.04,1.48), new ScreenPoint(2.67,1.19), new ScreenPoint(2.21,0.97), new ScreenPoint(1.66,0.83), new ScreenPoint(1.11,0.69), 
			new ScreenPoint(0.46,0.61), new ScreenPoint(-0.27,0.61), new ScreenPoint(-4.28,0.61), new ScreenPoint(-4.28,0.62), new ScreenPoint(-6.83,0.62), new ScreenPoint(-6.83,-7.78),
			new ScreenPoint(-4.28,-7.78), new ScreenPoint(-4.28,-1.51), new ScreenPoint(-0.41,-1.51), new ScreenPoint(-0.05,-1.51),
			new ScreenPoint(0.28,-1.53), new ScreenPoint(0.58,-1.56), new ScreenPoint(0.89,-1.59), new ScreenPoint(1.17,-1.64), new ScreenPoint(1.43,-1.7), new ScreenPoint(1.69,-1.76), 
			new ScreenPoint(1.92,-1.84), new ScreenPoint(2.13,-1.94), new ScreenPoint(2.34,-2.03), new ScreenPoint(2.52,-2.14), new ScreenPoint(2.69,-2.26), new ScreenPoint(2.85,-2.39), 
			new ScreenPoint(2.99,-2.53), new ScreenPoint(3.12,-2.7), new ScreenPoint(3.24,-2.87), new ScreenPoint(3.34,-3.05), new ScreenPoint(3.42,-3.26), new ScreenPoint(3.5,-3.47), 
			new ScreenPoint(3.57,-3.69), new ScreenPoint(3.61,-3.94), new ScreenPoint(3.65,-4.19), new ScreenPoint(3.67,-4.46), new ScreenPoint(3.67,-4.75), new ScreenPoint(3.67,-5.02), 
			new ScreenPoint(3.65,-5.27), new ScreenPoint(3.6,-5.51), new ScreenPoint(3.56,-5.74), new ScreenPoint(3.49,-5.96), new ScreenPoint(3.41,-6.15), new ScreenPoint(3.32,-6.35), 
			new ScreenPoint(3.21,-6.52), new ScreenPoint(3.08,-6.68), new ScreenPoint(2.95,-6.84), new ScreenPoint(2.79,-6.97), new ScreenPoint(2.62,-7.09), new ScreenPoint(2.45,-7.21), 
			new ScreenPoint(2.25,-7.31), new ScreenPoint(2.02,-7.4), new ScreenPoint(1.8,-7.49), new ScreenPoint(1.55,-7.56), new ScreenPoint(1.28,-7.62), new ScreenPoint(1,-7.68), 
			new ScreenPoint(0.7,-7.73), new ScreenPoint(0.37,-7.76), new ScreenPoint(0.05,-7.79), new ScreenPoint(-0.3,-7.8), new ScreenPoint(-0.68,-7.8), new ScreenPoint(-4.28,-7.8),
			new ScreenPoint(-4.28,-7.79), new ScreenPoint(-6.83,-7.79), new ScreenPoint(-6.83,-9.97),
			};
		
		/// <summary>
		/// GetAcMarkerItem uses this set for a binaural, unmasked, non-responded air result. Its
		/// opening vertices match BinauralAir up to (5.09, 8.43). It then inserts a run rising to
		/// (0, 22.66) before rejoining BinauralAir's second run.
		/// </summary>
		protected virtual ScreenPoint[] BinauralAirNr => new[] {
			new ScreenPoint(-0.83,-9.97), new ScreenPoint(-0.21,-9.97), new ScreenPoint(0.37,-9.94), new ScreenPoint(0.91,-9.89), new ScreenPoint(1.44,-9.84), new ScreenPoint(1.94,-9.77), new ScreenPoint(2.39,-9.67), new ScreenPoint(2.84,-9.57), new ScreenPoint(3.25,-9.44),
			new ScreenPoint(3.61,-9.29), new ScreenPoint(3.98,-9.14), new ScreenPoint(4.3,-8.97), new ScreenPoint(4.58,-8.77), new ScreenPoint(4.86,-8.57), new ScreenPoint(5.11,-8.34), new ScreenPoint(5.32,-8.08), new ScreenPoint(5.53,-7.82), new ScreenPoint(5.71,-7.53),
			new ScreenPoint(5.85,-7.21), new ScreenPoint(5.99,-6.89), new ScreenPoint(6.1,-6.54), new ScreenPoint(6.17,-6.16), new ScreenPoint(6.24,-5.78), new ScreenPoint(6.27,-5.37), new ScreenPoint(6.27,-4.92), new ScreenPoint(6.27,-4.63), new ScreenPoint(6.25,-4.35),
			new ScreenPoint(6.21,-4.09), new ScreenPoint(6.16,-3.82), new ScreenPoint(6.09,-3.57), new ScreenPoint(6,-3.32), new ScreenPoint(5.91,-3.08), new ScreenPoint(5.80,-2.85), new ScreenPoint(5.67,-2.63), new ScreenPoint(5.53,-2.42), new ScreenPoint(5.37,-2.21),
			new ScreenPoint(5.20,-2.02), new ScreenPoint(5.02,-1.82), new ScreenPoint(4.82,-1.65), new ScreenPoint(4.62,-1.5), new ScreenPoint(4.41,-1.34), new ScreenPoint(4.18,-1.20), new ScreenPoint(3.94,-1.09), new ScreenPoint(3.70,-0.97), new ScreenPoint(3.44,-0.87),
			new ScreenPoint(3.17,-0.79), new ScreenPoint(2.9,-0.71), new ScreenPoint(2.61,-0.65), new ScreenPoint(2.3,-0.61), new ScreenPoint(2.3,-0.58), new ScreenPoint(2.3,-0.54), new ScreenPoint(2.3,-0.51), new ScreenPoint(2.3,-0.48), new ScreenPoint(3.06,-0.35),
			new ScreenPoint(3.72,-0.16), new ScreenPoint(4.29,0.09), new ScreenPoint(4.85,0.35), new ScreenPoint(5.32,0.67), new ScreenPoint(5.70,1.06), new ScreenPoint(6.08,1.45), new ScreenPoint(6.36,1.9), new ScreenPoint(6.55,2.42), new ScreenPoint(6.74,2.94),
			new ScreenPoint(6.83,3.53), new ScreenPoint(6.83,4.19), new ScreenPoint(6.83,4.64), new ScreenPoint(6.8,5.06), new ScreenPoint(6.72,5.46), new ScreenPoint(6.65,5.87), new ScreenPoint(6.54,6.24), new ScreenPoint(6.4,6.6), new ScreenPoint(6.25,6.95),
			new ScreenPoint(6.07,7.28), new ScreenPoint(5.85,7.58), new ScreenPoint(5.63,7.89), new ScreenPoint(5.38,8.17), new ScreenPoint(5.09,8.43), new ScreenPoint(4.83,8.65), new ScreenPoint(4.56,8.86), new ScreenPoint(4.26,9.03), new ScreenPoint(3.97,9.21),
			new ScreenPoint(3.65,9.36), new ScreenPoint(3.32,9.49), new ScreenPoint(2.98,9.61), new ScreenPoint(2.62,9.71), new ScreenPoint(2.25,9.79), new ScreenPoint(1.87,9.87), new ScreenPoint(1.47,9.92), new ScreenPoint(1.06,9.95),
			new ScreenPoint(1.11,15.53), new ScreenPoint(7.13,15.53), new ScreenPoint(0,22.66), new ScreenPoint(-7.13,15.54), new ScreenPoint(-1.11,15.54), new ScreenPoint(-1.18,9.97), new ScreenPoint(-6.83,9.97), new ScreenPoint(-6.83,0.63),
			new ScreenPoint(-4.28,0.63), new ScreenPoint(-4.28,7.81), new ScreenPoint(-0.1,7.81), new ScreenPoint(0.61,7.81), new ScreenPoint(1.23,7.74), new ScreenPoint(1.76,7.58), new ScreenPoint(2.29,7.43), 
			new ScreenPoint(2.73,7.19), new ScreenPoint(3.09,6.88), new ScreenPoint(3.44, 6.57), new ScreenPoint(3.7,6.18), new ScreenPoint(3.88,5.71), new ScreenPoint(4.06,5.25),
			new ScreenPoint(4.15,4.7), new ScreenPoint(4.15,4.08), new ScreenPoint(4.15,3.5), new ScreenPoint(4.05,3), new ScreenPoint(3.87,2.56), new ScreenPoint(3.69,2.13), 
			new ScreenPoint(3.41,1.77), new ScreenPoint(3.04,1.48), new ScreenPoint(2.67,1.19), new ScreenPoint(2.21,0.97), new ScreenPoint(1.66,0.83), new ScreenPoint(1.11,0.69), 
			new ScreenPoint(0.46,0.61), new ScreenPoint(-0.27,0.61), new ScreenPoint(-4.28,0.61), new ScreenPoint(-4.28,0.62), new ScreenPoint(-6.83,0.62), new ScreenPoint(-6.83,-7.78),
			new ScreenPoint(-4.28,-7.78), new ScreenPoint(-4.28,-1.51), new ScreenPoint(-0.41,-1.51), new ScreenPoint(-0.05,-1.51),
			new ScreenPoint(0.28,-1.53), new ScreenPoint(0.58,-1.56), new ScreenPoint(0.89,-1.59), new ScreenPoint(1.17,-1.64), new ScreenPoint(1.43,-1.7), new ScreenPoint(1.69,-1.76), 
			new ScreenPoint(1.92,-1.84), new ScreenPoint(2.13,-1.94), new ScreenPoint(2.34,-2.03), new ScreenPoint(2.52,-2.14), new ScreenPoint(2.69,-2.26), new ScreenPoint(2.85,-2.39), 
			new ScreenPoint(2.99,-2.53), new ScreenPoint(3.12,-2.7), new ScreenPoint(3.24,-2.87), new ScreenPoint(3.34,-3.05), new ScreenPoint(3.42,-3.26), new ScreenPoint(3.5,-3.47), 
			new ScreenPoint(3.57,-3.69), new ScreenPoint(3.61,-3.94), new ScreenPoint(3.65,-4.19), new ScreenPoint(3.67,-4.46), new ScreenPoint(3.67,-4.75), new ScreenPoint(3.67,-5.02), 
			new ScreenPoint(3.65,-5.27), new ScreenPoint(3.6,-5.51), new ScreenPoint(3.56,-5.74), new ScreenPoint(3.49,-5.96), new ScreenPoint(3.41,-6.15), new ScreenPoint(3.32,-6.35), 
			new ScreenPoint(3.21,-6.52), new ScreenPoint(3.08,-6.68), new ScreenPoint(2.95,-6.84), new ScreenPoint(2.79,-6.97), new ScreenPoint(2.62,-7.09), new ScreenPoint(2.45,-7.21), 
			new ScreenPoint(2.25,-7.31), new ScreenPoint(2.02,-7.4), new ScreenPoint(1.8,-7.49), new ScreenPoint(1.55,-7.56), new ScreenPoint(1.28,-7.62), new ScreenPoint(1,-7.68), 
			new ScreenPoint(0.7,-7.73), new ScreenPoint(0.37,-7.76), new ScreenPoint(0.05,-7.79), new ScreenPoint(-0.3,-7.8), new ScreenPoint(-0.68,-7.8), new ScreenPoint(-4.28,-7.8),
			new ScreenPoint(-4.28,-7.79), new ScreenPoint(-6.83,-7.79), new ScreenPoint(-6.83,-9.97),
			};

		/// <summary>
		/// Binaural responded sound-field markers draw RightSoundField's coordinates, so an
		/// override of RightSoundField changes them too.
		/// </summary>
		protected virtual ScreenPoint[] BinauralSoundField => RightSoundField;

		/// <summary>
		/// GetSoundFieldMarkerItem uses this set for a binaural, non-responded sound-field result.
		/// It follows the sound-field outline and inserts a run between (1.11, 15.42) and (-7.13,
		/// 15.43) that peaks at (0, 22.55).
		/// </summary>
		protected virtual ScreenPoint[] BinauralSoundFieldNr => new[] {
			new ScreenPoint ( 1.28, -9.95 ), new ScreenPoint ( 2.53, -9.72 ), new ScreenPoint ( 3.62, -9.25 ), new ScreenPoint ( 4.71, -8.8 ), new ScreenPoint ( 5.55, -8.12 ), new ScreenPoint ( 6.13, -7.23 ),
			new ScreenPoint ( 6.72, -6.34 ), new ScreenPoint ( 7.04, -5.33 ), new ScreenPoint ( 7.08, -4.2 ), new ScreenPoint ( 4.64, -4.02 ), new ScreenPoint ( 4.51, -5.23 ), new ScreenPoint ( 4.06, -6.15 ),
			new ScreenPoint ( 3.3, -6.77 ), new ScreenPoint ( 2.55, -7.39 ), new ScreenPoint ( 1.43, -7.7 ), new ScreenPoint ( -0.05, -7.7 ), new ScreenPoint ( -1.59, -7.7 ), new ScreenPoint ( -2.71, -7.42 ), new ScreenPoint ( -3.42, -6.85 ),
			new ScreenPoint ( -4.12, -6.29 ), new ScreenPoint ( -4.47, -5.61 ), new ScreenPoint ( -4.47, -4.82 ), new ScreenPoint ( -4.47, -4.13 ), new ScreenPoint ( -4.22, -3.56 ), new ScreenPoint ( -3.72, -3.11 ), 
			new ScreenPoint ( -3.23, -2.66 ), new ScreenPoint ( -1.95, -2.2 ), new ScreenPoint ( 0.11, -1.73 ), new ScreenPoint ( 2.18, -1.27 ), new ScreenPoint ( 3.61, -0.86 ), new ScreenPoint ( 4.38, -0.51 ),
			new ScreenPoint ( 5.5, 0 ), new ScreenPoint ( 6.32, 0.66 ), new ScreenPoint ( 6.86, 1.46 ), new ScreenPoint ( 7.39, 2.24 ), new ScreenPoint ( 7.66, 3.15 ), new ScreenPoint ( 7.66, 4.19 ),
			new ScreenPoint ( 7.66, 5.21 ), new ScreenPoint ( 7.36, 6.18 ), new ScreenPoint ( 6.78, 7.09 ), new ScreenPoint ( 6.19, 7.99 ), new ScreenPoint ( 5.35, 8.69 ), new ScreenPoint ( 4.25, 9.20 ),
			new ScreenPoint ( 3.29, 9.64 ), new ScreenPoint ( 2.23, 9.88 ), new ScreenPoint ( 1.06, 9.94 ), new ScreenPoint ( 1.11, 15.42 ), new ScreenPoint ( 7.13, 15.42 ), new ScreenPoint ( 0, 22.55 ), new ScreenPoint ( -7.13, 15.43 ), new ScreenPoint ( -1.11, 15.42 ), new ScreenPoint ( -1.18, 9.86 ),
			new ScreenPoint ( -6.83, 9.86 ), new ScreenPoint ( -6.83, 9.85 ), new ScreenPoint ( -1.2, 9.85 ), new ScreenPoint ( -2.20, 9.73 ), new ScreenPoint ( -3.08, 9.51 ), new ScreenPoint ( -3.84, 9.19 ), new ScreenPoint ( -5.01, 8.68 ), new ScreenPoint ( -5.93, 7.92 ), new ScreenPoint ( -6.61, 6.90 ),
			new ScreenPoint ( -7.27, 5.88 ), new ScreenPoint ( -7.62, 4.72 ), new ScreenPoint ( -7.66, 3.44 ), new ScreenPoint ( -5.26, 3.23 ), new ScreenPoint ( -5.14, 4.19 ), new ScreenPoint ( -4.88, 4.98 ), new ScreenPoint ( -4.47, 5.6 ), new ScreenPoint ( -4.05, 6.22 ),
			new ScreenPoint ( -3.4, 6.71 ), new ScreenPoint ( -2.53, 7.10 ), new ScreenPoint ( -1.65, 7.48 ), new ScreenPoint ( -0.67, 7.66 ), new ScreenPoint ( 0.43, 7.66 ), new ScreenPoint ( 1.4, 7.66 ), new ScreenPoint ( 2.25, 7.52 ), new ScreenPoint ( 3, 7.23 ), new ScreenPoint ( 3.74, 6.94 ),
			new ScreenPoint ( 4.29, 6.55 ), new ScreenPoint ( 4.65, 6.05 ), new ScreenPoint ( 5.02, 5.54 ), new ScreenPoint ( 5.2, 4.99 ), new ScreenPoint ( 5.2, 4.40 ), new ScreenPoint ( 5.2, 3.79 ), new ScreenPoint ( 5.03, 3.27 ), new ScreenPoint ( 4.68, 2.82 ), new ScreenPoint ( 4.33, 2.37 ),
			new ScreenPoint ( 3.75, 1.99 ), new ScreenPoint ( 2.95, 1.68 ), new ScreenPoint ( 2.43, 1.48 ), new ScreenPoint ( 1.29, 1.17 ), new ScreenPoint ( -0.48, 0.75 ), new ScreenPoint ( -2.25, 0.32 ), new ScreenPoint ( -3.48, -0.08 ), new ScreenPoint ( -4.19, -0.46 ),
			new ScreenPoint ( -5.11, -0.94 ), new ScreenPoint ( -5.8, -1.54 ), new ScreenPoint ( -6.25, -2.24 ), new ScreenPoint ( -6.7, -2.96 ), new ScreenPoint ( -6.92, -3.76 ), new ScreenPoint ( -6.92, -4.64 ), new ScreenPoint ( -6.92, -5.62 ), new ScreenPoint ( -6.65, -6.52 ), new ScreenPoint ( -6.1, -7.36 ),
			new ScreenPoint ( -5.54, -8.21 ), new ScreenPoint ( -4.74, -8.85 ), new ScreenPoint ( -3.68, -9.29 ), new ScreenPoint ( -2.62, -9.73 ), new ScreenPoint ( -1.45, -9.95 ), new ScreenPoint ( -0.15, -9.95 )
		};

		/// <summary>
		/// Binaural responded aided markers draw RightAided's 21 vertices, the same coordinates
		/// LeftAided returns.
		/// </summary>
		protected virtual ScreenPoint[] BinauralAided => RightAided;

		/// <summary>
		/// GetAidedMarkerItem uses this set for a binaural, non-responded aided result. It has 36
		/// vertices. The run through (7.13, 15.29), (0, 22.43) and (-7.13, 15.3) has the same
		/// coordinates as the one in BinauralMclNr.
		/// </summary>
		protected virtual ScreenPoint[] BinauralAidedNr => new[] {
			new ScreenPoint ( 1.15, -9.84 ), new ScreenPoint ( 9.21, 9.84 ), new ScreenPoint ( 6.56, 9.84 ), new ScreenPoint ( 6.56, 9.85 ),
			new ScreenPoint ( 1.06, 9.85 ), new ScreenPoint ( 1.11, 15.29 ), new ScreenPoint ( 7.13, 15.29 ), new ScreenPoint ( 0, 22.43 ),
			new ScreenPoint ( -7.13, 15.3 ), new ScreenPoint ( -1.11, 15.3 ), new ScreenPoint ( -1.17, 9.85 ), new ScreenPoint ( -7.1, 9.85 ),
			new ScreenPoint ( -7.10, 9.84 ), new ScreenPoint ( -9.21, 9.84 ), new ScreenPoint ( -7.86, 6.31 ), new ScreenPoint ( -5.17, 6.31 ),
			new ScreenPoint ( -6.44, 9.84 ), new ScreenPoint ( 6.24, 9.84 ), new ScreenPoint ( 3.95, 3.88 ), new ScreenPoint ( -4.28, 3.88 ),
			new ScreenPoint ( -5.16, 6.31 ), new ScreenPoint ( -7.86, 6.31 ), new ScreenPoint ( -4.64, -2.06 ), new ScreenPoint ( -2.1, -2.06 ),
			new ScreenPoint ( -3.53, 1.76 ), new ScreenPoint ( 3.14, 1.76 ), new ScreenPoint ( 1.09, -3.69 ), new ScreenPoint ( 0.46, -5.35 ),
			new ScreenPoint ( 0, -6.71 ), new ScreenPoint ( -0.31, -7.78 ), new ScreenPoint ( -0.56, -6.51 ), new ScreenPoint ( -0.91, -5.26 ),
			new ScreenPoint ( -1.37, -4.02 ), new ScreenPoint ( -2.1, -2.07 ), new ScreenPoint ( -4.64, -2.07 ), new ScreenPoint ( -1.65, -9.84 )
		};

		// Weiteres Beispiel für diese Art Marker: MclNr
		protected virtual ScreenPoint[] BinauralMcl => RightMcl;

		/// <summary>
		/// GetMclMarkerItem uses this set for a binaural, non-responded MCL result. Its 26 vertices
		/// are RightMcl's outline with a run inserted after (1.16, 9.84) that climbs to (0, 22.43)
		/// and returns at (-1.17, 9.84).
		/// </summary>
		protected virtual ScreenPoint[] BinauralMclNr => new[] {
			new ScreenPoint ( -5.47, -9.84 ), new ScreenPoint ( -0.81, 4.1 ), new ScreenPoint ( -0.38, 5.39 ), new ScreenPoint ( -0.07, 6.37 ),
			new ScreenPoint ( 0.13, 7.01 ), new ScreenPoint ( 0.35, 6.29 ), new ScreenPoint ( 0.7, 5.24 ), new ScreenPoint ( 1.18, 3.85 ),
			new ScreenPoint ( 5.89, -9.84 ), new ScreenPoint ( 9.39, -9.84 ), new ScreenPoint ( 9.39, 9.84 ), new ScreenPoint ( 6.88, 9.84 ),
			new ScreenPoint ( 6.88, -6.63 ), new ScreenPoint ( 1.16, 9.84 ), new ScreenPoint ( 1.06, 9.84 ), new ScreenPoint ( 1.11, 15.29 ),
			new ScreenPoint ( 7.13, 15.29 ), new ScreenPoint ( 0, 22.43 ), new ScreenPoint ( -7.13, 15.3 ), new ScreenPoint ( -1.11, 15.3 ),
			new ScreenPoint ( -1.17, 9.84 ), new ScreenPoint ( -1.19, 9.84 ), new ScreenPoint ( -6.88, -6.92 ), new ScreenPoint ( -6.88, 9.84 ),
			new ScreenPoint ( -9.39, 9.84 ), new ScreenPoint ( -9.39, -9.84 )
		};

		// Weiteres Beispiel für diese Art Marker: RightUclNr
		protected virtual ScreenPoint[] BinauralUcl => RightUcl;

		/// <summary>
		/// GetUclMarkerItem uses this set for a binaural, non-responded UCL result. Its 45 vertices
		/// follow LeftUcl's outline and insert a run peaking at (0, 22.30) between (1.06, 9.74) and
		/// (-1.17, 9.73).
		/// </summary>
		protected virtual ScreenPoint[] BinauralUclNr => new[] {
			new ScreenPoint ( -5.02, -9.78 ), new ScreenPoint ( -5.02, 1.32 ), new ScreenPoint ( -5.02, 2.99 ), new ScreenPoint ( -4.87, 4.22 ),
			new ScreenPoint ( -4.56, 5.02 ), new ScreenPoint ( -4.25, 5.81 ), new ScreenPoint ( -3.71, 6.42 ), new ScreenPoint ( -2.96, 6.84 ),
			new ScreenPoint ( -2.2, 7.27 ), new ScreenPoint ( -1.27, 7.49 ), new ScreenPoint ( -0.18, 7.49 ), new ScreenPoint ( 1.69, 7.49 ),
			new ScreenPoint ( 3.03, 7.06 ), new ScreenPoint ( 3.83, 6.21 ), new ScreenPoint ( 4.62, 5.36 ), new ScreenPoint ( 5.02, 3.73 ),
			new ScreenPoint ( 5.02, 1.32 ), new ScreenPoint ( 5.02, -9.78 ), new ScreenPoint ( 7.56, -9.78 ), new ScreenPoint ( 7.56, 1.33 ),
			new ScreenPoint ( 7.56, 3.27 ), new ScreenPoint ( 7.35, 4.8 ), new ScreenPoint ( 6.91, 5.94 ), new ScreenPoint ( 6.47, 7.07 ),
			new ScreenPoint ( 5.68, 8 ), new ScreenPoint ( 4.53, 8.72 ), new ScreenPoint ( 3.61, 9.29 ), new ScreenPoint ( 2.45, 9.63 ),
			new ScreenPoint ( 1.06, 9.74 ), new ScreenPoint ( 1.11, 15.17 ), new ScreenPoint ( 7.13, 15.16 ), new ScreenPoint ( 0, 22.30 ),
			new ScreenPoint ( -7.13, 15.17 ), new ScreenPoint ( -1.11, 15.17 ), new ScreenPoint ( -1.17, 9.73 ), new ScreenPoint ( -2.43, 9.62 ),
			new ScreenPoint ( -3.5, 9.33 ), new ScreenPoint ( -4.38, 8.85 ), new ScreenPoint ( -5.52, 8.23 ), new ScreenPoint ( -6.34, 7.33 ),
			new ScreenPoint ( -6.83, 6.16 ), new ScreenPoint ( -7.32, 4.98 ), new ScreenPoint ( -7.56, 3.37 ), new ScreenPoint ( -7.56, 1.33 ),
			new ScreenPoint ( -7.56, -9.78 )
		};
		#endregion

		#region Markers create methods

		/// <summary>
		/// Each read returns a new MarkerItem with Shape Custom and a zero-length point array, so
		/// builders can change it in place without touching other markers. IsFilled is not set
		/// here. It is the result for status None and for unmatched conduction types. It also
		/// survives unchanged from a builder for binaural masked air, binaural bone, and any ear
		/// side a builder's switch does not list.
		/// </summary>
		public MarkerItem NewEmptyMarker => new MarkerItem { Shape = MarkerType.Custom, ScreenPoints = new ScreenPoint[0] };

		/// <summary>
		/// This path does not go through NewEmptyMarker, so Shape keeps MarkerItem's own default
		/// rather than being set to Custom. The result is marked filled.
		/// </summary>
		public MarkerItem GetLegendNrMarkerItem(EarSide earSide) {
			var retMarkerItem = new MarkerItem { IsFilled = true };

			// An EarSide value other than Left, Right or Binaural matches no case, so ScreenPoints
			// keeps MarkerItem's own default.
			switch ( earSide ) {
				case EarSide.Left:
					retMarkerItem.ScreenPoints = LeftNr;
					break;
				case EarSide.Right:
					retMarkerItem.ScreenPoints = RightNr;
					break;
				case EarSide.Binaural:
					retMarkerItem.ScreenPoints = BinauralNr;
					break;
			}

			return retMarkerItem;
		}

		/// <summary>
		/// The checks run in a fixed order, and each one ignores the inputs that later checks would
		/// look at. For example, Right, Bone, Aided, Mcl and Responded yields RightAided's outline:
		/// the aided test wins before the sub-measurement or the conduction type is read.
		/// </summary>
		protected MarkerItem GetDefaultMarkerItem(EarSide earSide, ConductionTypes conductionType, ConditionEnum conditionEnum, SubMeasurementTypesEnum subMeasurementTypes,
			ToneAudiometryStatus status, bool hasMask ) {
			// Status None is tested before everything else, so even aided, MCL or UCL requests
			// return the empty marker.
			if ( status == ToneAudiometryStatus.None )
				return NewEmptyMarker;

			// For an aided condition, conductionType, subMeasurementTypes and hasMask play no part
			// in the result.
			if ( ConditionEnum.Aided == conditionEnum )
				return GetAidedMarkerItem(earSide, conditionEnum, status);

			// Only Mcl and Ucl return from this switch. Any other sub-measurement falls through to
			// the conduction switch. MCL and UCL markers ignore both the conduction type and
			// hasMask.
			switch ( subMeasurementTypes ) {
				case SubMeasurementTypesEnum.Mcl:
					return GetMclMarkerItem(earSide, status);
				case SubMeasurementTypesEnum.Ucl:
					return GetUclMarkerItem(earSide, status);
			}

			switch ( conductionType ) {
				case ConductionTypes.Air:
				// MaskedAir and IP share the Air path. The masked look comes only from hasMask, so
				// MaskedAir passed with hasMask false gets the unmasked air shapes.
				case ConductionTypes.MaskedAir:
				case ConductionTypes.IP:
					return GetAcMarkerItem(earSide, status, hasMask);
				case ConductionTypes.Bone:
					return GetBcMarkerItem(earSide, status, hasMask);
				// The sound-field builder takes no masking argument, so hasMask has no effect
				// here.
				case ConductionTypes.SoundField:
					return GetSoundFieldMarkerItem(earSide, status);
				// Any other conduction type gets a Custom marker with no points.
				default:
					return NewEmptyMarker;
			}
		}

		/// <summary>
		/// Any status other than Responded selects the non-responded set. The only caller,
		/// GetDefaultMarkerItem, has already filtered out None. An ear side outside the three cases
		/// returns NewEmptyMarker unchanged.
		/// </summary>
		private MarkerItem GetUclMarkerItem(EarSide earSide, ToneAudiometryStatus status) {
			var retMarkerItem = NewEmptyMarker;
			switch ( earSide ) {
				case EarSide.Left:
					retMarkerItem.Shape = MarkerType.Custom;
					// Responded reads LeftUcl directly. RightUcl and BinauralUcl below also end at
					// LeftUcl's vertices.
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? LeftUcl : LeftUclNr;
					break;
				case EarSide.Right:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? RightUcl : RightUclNr;
					break;
				case EarSide.Binaural:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? BinauralUcl : BinauralUclNr;
					break;
			}
			return retMarkerItem;
		}

		/// <summary>
		/// This follows the same status rule as GetUclMarkerItem. For example, Binaural with
		/// Responded reads BinauralMcl, which returns RightMcl's 19 vertices. Binaural with any
		/// other status reads BinauralMclNr's 26.
		/// </summary>
		private MarkerItem GetMclMarkerItem(EarSide earSide, ToneAudiometryStatus status) {
			var retMarkerItem = NewEmptyMarker;
			switch ( earSide ) {
				case EarSide.Left:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? LeftMcl : LeftMclNr;
					break;
				case EarSide.Right:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? RightMcl : RightMclNr;
					break;
				case EarSide.Binaural:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? BinauralMcl : BinauralMclNr;
					break;
			}
			return retMarkerItem;
		}


		/// <summary>
		/// Left outcomes: responded and masked gives Square with no points; responded and unmasked
		/// gives Custom with LeftAir's 12 points; non-responded and masked gives Square with
		/// LeftAirMaskedNr; non-responded and unmasked gives Custom with LeftAirNr's 15 points.
		/// Derived classes may override this method.
		/// </summary>
		protected virtual MarkerItem GetAcMarkerItem(EarSide earSide, ToneAudiometryStatus status, bool hasMask ) {
			var retMarkerItem = NewEmptyMarker;
			switch ( earSide ) {
				case EarSide.Left:
					// hasMask alone chooses the shape, whatever the status. A masked left marker
					// therefore carries Square even when LeftAirMaskedNr supplies points.
					retMarkerItem.Shape = hasMask ? MarkerType.Square : MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status
						? hasMask
							? new ScreenPoint[0]
							: LeftAir
						: hasMask
							? LeftAirMaskedNr
							: LeftAirNr;
					break;
				case EarSide.Right:
					// Right air never uses Custom. Masked gives Triangle and unmasked gives
					// Circle. A responded result carries a zero-length point array, and other
					// statuses carry the offset set for their masking state.
					retMarkerItem.Shape = hasMask ? MarkerType.Triangle : MarkerType.Circle;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? new ScreenPoint[0] : hasMask ? RightAirMaskedNr : RightAirNr;
					break;
				case EarSide.Binaural:
					// Binaural masked air leaves the switch before any assignment, so the caller
					// receives NewEmptyMarker's Custom shape with zero points.
					if ( hasMask )
						break;
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? BinauralAir : BinauralAirNr;
					break;
			}

			return retMarkerItem;
		}

		/// <summary>
		/// Only Left and Right are handled. Binaural, or any other ear side, leaves the switch
		/// untouched and returns a Custom marker with no points. Each side picks one of four
		/// outlines from status and hasMask, with the same pattern as the left air case.
		/// </summary>
		protected virtual MarkerItem GetBcMarkerItem(EarSide earSide, ToneAudiometryStatus status, bool hasMask ) {
			var retMarkerItem = NewEmptyMarker;
			switch ( earSide ) {
				case EarSide.Left:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status
						? hasMask
							? LeftBoneMasked
							: LeftBone
						: hasMask
							? LeftBoneMaskedNr
							: LeftBoneNr;
					break;
				case EarSide.Right:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status
						? hasMask
							? RightBoneMasked
							: RightBone
						: hasMask
							? RightBoneMaskedNr
							: RightBoneNr;
					break;
			}

			return retMarkerItem;
		}

		/// <summary>
		/// All three ear sides use Shape Custom. Masking is not an input, so masked and unmasked
		/// sound-field results draw the same outline.
		/// </summary>
		protected virtual MarkerItem GetSoundFieldMarkerItem(EarSide earSide, ToneAudiometryStatus status ) {
			var retMarkerItem = NewEmptyMarker;
			switch ( earSide ) {
				case EarSide.Left:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? LeftSoundField : LeftSoundFieldNr;
					break;
				case EarSide.Right:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? RightSoundField : RightSoundFieldNr;
					break;
				case EarSide.Binaural:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? BinauralSoundField : BinauralSoundFieldNr;
					break;
			}
			return retMarkerItem;
		}

		/// <summary>
		/// All three sides use Shape Custom. For example, Left with Responded returns RightAided's
		/// 21 vertices through LeftAided. Left with any other status returns LeftAidedNr's 27. An
		/// unlisted ear side returns the empty marker.
		/// </summary>
		private MarkerItem GetAidedMarkerItem(EarSide earSide, ConditionEnum conditionEnum, ToneAudiometryStatus status ) {
			var retMarkerItem = NewEmptyMarker;
			switch ( earSide ) {
				case EarSide.Left:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? LeftAided : LeftAidedNr;
					break;
				case EarSide.Right:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? RightAided : RightAidedNr;
					break;
				case EarSide.Binaural:
					retMarkerItem.Shape = MarkerType.Custom;
					retMarkerItem.ScreenPoints = ToneAudiometryStatus.Responded == status ? BinauralAided : BinauralAidedNr;
					break;
			}
			return retMarkerItem;
		}

		#endregion
	}
}
