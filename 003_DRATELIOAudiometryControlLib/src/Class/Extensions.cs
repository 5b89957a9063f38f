/*
 * Helpers and types that turn measured audiometry data into points and decorations on an OxyPlot
 * audiogram. Tone thresholds and speech scores become IAudiogramItem objects, either through the
 * extension methods or directly as ThresholdItem and ScoreItem. Each item carries a connection
 * strategy that decides whether it is joined to a neighbouring point. The Freiburger factory
 * builds the fixed norm curves and the percent label, and FreiburgerLine draws a short sloped line
 * at a single-point SRT. RenderContext clips drawing to a rectangle until it is disposed, so
 * callers should hold it in a using block.
 */
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.TranslationLib;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using DRATELIO.AudiometryControlLib.Enums;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.AudiometryControlLib.Class
{
	public static class Extensions
	{
		#region Methods

		/// <summary>
		/// Either axis comes back null when the model has no horizontal or no vertical axis, and
		/// callers get no error until they use it.
		/// </summary>
		public static (Axis, Axis) GetModelAxes(this PlotModel plotModel)
		{
			var xAxis = plotModel.Axes.
				FirstOrDefault(a => a.IsHorizontal());

			var yAxis = plotModel.Axes.
				FirstOrDefault(a => a.IsVertical());

			return (xAxis, yAxis);
		}

		/// <summary>
		/// The result is the vertical screen distance between yStart and yEnd. Only the Y
		/// coordinates of the two transformed points are compared. Axes that are not passed in fall
		/// back to the annotation's own axes.
		/// </summary>
		public static double GetPixelWidth(this Annotation annotation,
			double yStart, double yEnd,
			Axis xAxis = null, Axis yAxis = null)
		{
			xAxis = xAxis ?? annotation.XAxis;
			yAxis = yAxis ?? annotation.YAxis;

			var screenPointStart = xAxis.Transform(100, yStart, yAxis);
			var screenPointEnd = xAxis.Transform(100, yEnd, yAxis);

			return Math.Abs(screenPointStart.Y - screenPointEnd.Y);
		}

		public static IEnumerable<IAudiogramItem> GetItemsForFrequencyRange(
			this IEnumerable<IAudiogramItem> audiogramItems, FrequencyRange frequencyRange)
		{
			// The last default frequency is the boundary. Standard keeps positions at or below it
			// and High keeps those strictly above it, so every item lands in exactly one range.
			// Any other enum value throws.
			switch (frequencyRange)
			{
				case FrequencyRange.Standard:
					return audiogramItems.Where(p => p.Position <= AudiometryDeviceSettingsViewModel.DefaultFrequencies.Last());
				case FrequencyRange.High:
					return audiogramItems.Where(p => p.Position > AudiometryDeviceSettingsViewModel.DefaultFrequencies.Last());
				default:
					throw new ArgumentOutOfRangeException(nameof(frequencyRange), frequencyRange, null);
			}
		}

		/// <summary>
		/// Masking entries and thresholds whose status is None are skipped. Each remaining
		/// threshold becomes one item through AudiogramItemFactory.Get(item, threshold).
		/// </summary>
		public static IEnumerable<IAudiogramItem> ToAudiogramItems(
			this IEnumerable<ToneAudiometryItem> toneAudiometryItems) =>
			toneAudiometryItems.
				Where(a => !a.IsMask).
				SelectMany(a => a.ViewModel.Thresholds.
					Where(t => t.Status != ToneAudiometryStatus.None),
					AudiogramItemFactory.Get);

		/// <summary>
		/// Each score of each view model yields one audiogram item.
		/// </summary>
		public static IEnumerable<IAudiogramItem> ToAudiogramItems(
			this IEnumerable<SpeechAudiometryViewModel> speechAudiometryViewModels) => speechAudiometryViewModels.
			SelectMany(a => a.Scores, AudiogramItemFactory.Get);

		/// <summary>
		/// The first sequence is kept whole. From the second, entries whose ear side is
		/// MonauralLeft are dropped before the two are concatenated. Evaluation is deferred until
		/// the result is enumerated.
		/// </summary>
		public static IEnumerable<ToneAudiometryItem> Merge(
			this IEnumerable<ToneAudiometryItem> toneAudiometryItems,
			IEnumerable<ToneAudiometryItem> otherToneAudiometryItems) => toneAudiometryItems.Concat(otherToneAudiometryItems.
			Where(a => EarSide.MonauralLeft != a.ViewModel.EarSide));

		public static IEnumerable<SpeechAudiometryViewModel> Merge(
			this IEnumerable<SpeechAudiometryViewModel> speechAudiometryViewModels,
			IEnumerable<SpeechAudiometryViewModel> otherSpeechAudiometryViewModels) => speechAudiometryViewModels.
			Concat(otherSpeechAudiometryViewModels.Where(a => EarSide.MonauralLeft != a.EarSide));
		#endregion
	}

	/// <summary>
	/// The base constructor receives the ear side and whether the item is air conduction. Only a
	/// single-point SRT produces a visible line. In every other case IsVisible stays false and
	/// Start and End keep their defaults.
	/// </summary>
	internal class FreiburgerLine : AudiogramLine
	{
		public const double Gradient = 7.017_543_859_649_122;

		internal FreiburgerLine(FreiburgerItem freiburgerItem,
			Func<DataPoint, ScreenPoint> transformFunc) : base(freiburgerItem.EarSide,
				ConductionTypes.AirConduction == freiburgerItem.ConductionType)
		{
			if (freiburgerItem.FreiburgerSrt.IsSinglePoint)
			{
				// The vertical offset is 2.85 × Gradient = 20. With LevelSPL 40, the line runs
				// from data point (37.15, 30) to (42.85, 70), centred on 50 percent.
				const double horizontalOffset = 2.85;
				var verticalOffset =
					horizontalOffset * Gradient;

				Start = transformFunc.Invoke(new DataPoint(
					freiburgerItem.FreiburgerSrt.LevelSPL - horizontalOffset,
					50 - verticalOffset));
				End = transformFunc.Invoke(new DataPoint(
					freiburgerItem.FreiburgerSrt.LevelSPL + horizontalOffset,
					50 + verticalOffset));

				Color = freiburgerItem.Color;
				IsVisible = true;
			}
		}

		#region Properties

		public Color Color { get; }

		public override bool IsVisible { get; }

		public ScreenPoint Start { get; }

		public ScreenPoint End { get; }

		#endregion Properties

		#region Public Methods

		public override void DrawLine(RenderContext rc, double markerSize,
			BCLineStyleEnum bcLineStyle, IAudiometryMarkerProvider markerProvider)
		{
			if (!IsVisible)
				return;

			// The alpha of the WPF colour is dropped, so the line is always opaque.
			// StrokeThickness is not set here, so the line uses whatever thickness the render
			// context already holds.
			rc.FillColor = OxyColor.FromRgb(Color.R, Color.G, Color.B);
			rc.StrokeColor = rc.FillColor;
			rc.LineStyle = LineStyle.Solid;
			rc.DrawLine(Start, End);
		}

		#endregion Public Methods
	}

	public static class FreiburgerAudiogramAnnotationFactory
	{
		#region Methods

		/// <summary>
		/// The annotations are yielded lazily, so each enumeration creates new annotation objects.
		/// </summary>
		public static IEnumerable<Annotation> GetAll(double fontSize)
		{
			yield return GetSingleSyllabicNormCurve();
			yield return GetMultiSyllabicNormCurve();
			yield return GetCenterAxisTitle(fontSize);
		}

		public static PolylineAnnotation GetSingleSyllabicNormCurve() =>
			CreatePolylineAnnotation(m_singleSyllabicNormCurve);

		public static PolylineAnnotation GetMultiSyllabicNormCurve() =>
			CreatePolylineAnnotation(m_multiSyllabicNormCurve);

		/// <summary>
		/// AddRange copies the points into the annotation's own list, so the shared static arrays
		/// are not exposed to later edits. The canonical spline smooths the curve between the
		/// listed points.
		/// </summary>
		public static PolylineAnnotation CreatePolylineAnnotation(
			IEnumerable<DataPoint> dataPoints)
		{
			var annotation = new PolylineAnnotation
			{
				Color = OxyColors.DarkGray,
				LineStyle = LineStyle.Solid,
				StrokeThickness = 2,
				InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline,
				Layer = AnnotationLayer.BelowSeries
			};

			annotation.Points.AddRange(dataPoints);

			return annotation;
		}

		/// <summary>
		/// TextPosition is in data coordinates: x 115, y 35 on the plot's axes.
		/// </summary>
		public static TextAnnotation GetCenterAxisTitle(double fontSize)
		{
			var annotation = new TextAnnotation()
			{
				Text = $"[{LanguageReader.Instance.GetString(StringIDEnum.IDS_PERCENT)}]",
				TextPosition = new DataPoint(115, 35),
				TextVerticalAlignment = VerticalAlignment.Middle,
				FontSize = fontSize,
				StrokeThickness = 0,
				Layer = AnnotationLayer.BelowSeries
			};

			return annotation;
		}

		#endregion Methods

		#region Fields

		/// <summary>
		/// Each point is (level, percent). The curve rises from 0 to 100 percent between levels
		/// 16.5 and 46.
		/// </summary>
		private static readonly DataPoint[] m_singleSyllabicNormCurve = {
			new DataPoint(16.5, 0),
			new DataPoint(20, 11),
			new DataPoint(22.5, 20),
			new DataPoint(25, 33),
			new DataPoint(26, 40),
			new DataPoint(30, 55),
			new DataPoint(31, 60),
			new DataPoint(35, 72),
			new DataPoint(40, 84),
			new DataPoint(46, 100),
		};

		/// <summary>
		/// This curve reaches 100 percent at level 30, earlier than the single-syllable curve.
		/// </summary>
		private static readonly DataPoint[] m_multiSyllabicNormCurve = {
			new DataPoint(12, 0),
			new DataPoint(15, 20),
			new DataPoint(18.5, 50),
			new DataPoint(20, 58),
			new DataPoint(22, 70),
			new DataPoint(24, 80),
			new DataPoint(27, 90),
			new DataPoint(30, 100),
		};

		#endregion Fields
	}

	public class FreiburgerItem : ScoreItem
	{
		#region Constructors

		public FreiburgerItem(Score score, FreiburgerSrt freiburgerSrt,
			EarSide earSide, ConductionTypes conductionType, ConditionEnum condition,
			SubMeasurementTypesEnum subMeasurementType) : base(score,
				earSide, conductionType, condition, subMeasurementType) =>
			FreiburgerSrt = freiburgerSrt;
		#endregion Constructors

		#region Properties

		public FreiburgerSrt FreiburgerSrt { get; }

		#endregion Properties
	}
	/// <summary>
	/// The constructor sets the clip on the wrapped context and Dispose resets it. Drawing after
	/// Dispose is no longer clipped.
	/// </summary>
	internal class RenderContext : IDisposable
	{
		#region Constructors

		public RenderContext(IRenderContext rc, OxyRect clippingRect)
		{
			m_rc = rc;
			m_clippingRect = clippingRect;
			m_rc.SetClip(m_clippingRect);
		}

		#endregion Constructors

		#region Properties

		public OxyColor FillColor { get; set; }

		public OxyColor StrokeColor { get; set; }

		public double StrokeThickness { get; set; }

		public LineStyle LineStyle { get; set; }
		#endregion Properties

		#region Methods

		/// <summary>
		/// An unfilled marker gets the transparent fill. The stroke keeps its own alpha only for
		/// circles whose stroke is already translucent. Every other case forces alpha to 254.
		/// </summary>
		public void DrawMarker(MarkerType type, ScreenPoint position, double size,
			bool filled = false)
		{
			m_rc.DrawMarker(m_clippingRect, position, type,
				null,
				size,
				filled ? FillColor : m_transparentColor,
				type == MarkerType.Circle && StrokeColor.A < 255
					? StrokeColor
					: OxyColor.FromAColor(254, StrokeColor),
				StrokeThickness);
		}

		/// <summary>
		/// The custom shape is filled with FillColor and has no visible outline, because the
		/// transparent colour is passed as its stroke.
		/// </summary>
		public void DrawMarker(IList<ScreenPoint> shape, ScreenPoint position, double size) =>
			m_rc.DrawMarker(m_clippingRect, position, MarkerType.Custom, shape,
				size, FillColor, m_transparentColor, StrokeThickness);

		/// <summary>
		/// The text colour comes from StrokeColor, and the font family is left as the default
		/// (null).
		/// </summary>
		public void DrawText(string text, ScreenPoint position, double size) => m_rc.DrawText(
			position, text,
			StrokeColor, null,
			size, 70);


		/// <summary>
		/// A new pen is built on each call from the current StrokeColor, StrokeThickness and
		/// LineStyle, with round joins.
		/// </summary>
		public void DrawLine(ScreenPoint start, ScreenPoint end) => m_rc.DrawLine(
			start.X, start.Y,
			end.X, end.Y,
			OxyPen.Create(StrokeColor, StrokeThickness, LineStyle, LineJoin.Round), false);
		
		public void Dispose()
		{
			m_rc.ResetClip();
		}
		#endregion Methods

		#region Fields

		private readonly IRenderContext m_rc;

		private readonly OxyRect m_clippingRect;

		private readonly OxyColor m_transparentColor = OxyColor.FromUInt32(0x00);
		#endregion Fields
	}

	public class ScoreConnectionStrategy : ViewModelsLib.Interface.IConnectionStrategy<IAudiogramItem>
	{
		/// <summary>
		/// The checks run in order. Any item that is no-travel, free field, an additional point or
		/// not tested, or any pair at the same position, stays unconnected. Past those exclusions,
		/// every remaining path returns true.
		/// </summary>
		public bool AreItemsConnected(IAudiogramItem item1, IAudiogramItem item2)
		{
			// do not connect no travel items
			if (SubMeasurementTypesEnum.NoTravelCurve == item2.SubMeasurementType ||
				SubMeasurementTypesEnum.NoTravelCurve == item1.SubMeasurementType)
				return false;

			// do not connect free field items
			if (SubMeasurementTypesEnum.FreeField == item2.SubMeasurementType ||
				SubMeasurementTypesEnum.FreeField == item1.SubMeasurementType)
				return false;

			// do not connect additional points
			if (SubMeasurementTypesEnum.AdditionalPoints == item2.SubMeasurementType ||
			    SubMeasurementTypesEnum.AdditionalPoints == item1.SubMeasurementType)
				return false;

			// do not connect not tested
			if (ToneAudiometryStatus.NotTested == item2.Status ||
				ToneAudiometryStatus.NotTested == item1.Status)
				return false;

			// do not connect items with the same position
			if (item2.Position == item1.Position)
				return false;

			// do connect categorical contour markings
			if (SubMeasurementTypesEnum.Categorical == item2.SubMeasurementType ||
				SubMeasurementTypesEnum.Categorical == item1.SubMeasurementType)
				return true;

			// do connect supra threshold items
			if (SubMeasurementTypesEnum.SupraThreshold == item2.SubMeasurementType ||
				SubMeasurementTypesEnum.SupraThreshold == item1.SubMeasurementType)
				return true;

			// do connect freiburger items
			if (SubMeasurementTypesEnum.FreiburgerItem == item2.SubMeasurementType ||
				SubMeasurementTypesEnum.FreiburgerItem == item1.SubMeasurementType)
				return true;

			// do connect the items of a speech curve (numbers, words, SRT, WRS, MCL, UCL)
			return true;
		}
	}

	public class ScoreItem : IAudiogramItem
	{
		#region Constructors

		public ScoreItem(Score score, EarSide earSide, ConductionTypes conductionType,
			ConditionEnum condition, SubMeasurementTypesEnum subMeasurementType)
		{
			// A score without intensity is placed at position 1000. The cast truncates the
			// percentage, so 72.9 becomes 72.
			Position = score.Intensity ?? 1000;
			Value = (int)score.Percentage;
			EarSide = earSide;
			Color = EarSideBrushes.Get(earSide).Color;
			ConductionType = conductionType;
			Condition = condition;
			SubMeasurementType = subMeasurementType;
			// A score counts as masked only when it has both an intensity and a masked intensity.
			HasMask = score.Intensity.HasValue && score.IntensityMasked.HasValue;
			Status = score.Status;
			InputType = score.SignalType;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Each item creates its own strategy instance.
		/// </summary>
		public ViewModelsLib.Interface.IConnectionStrategy<IAudiogramItem> ConnectionStrategy { get; } =
			new ScoreConnectionStrategy();

		public int Position { get; }

		public int Value { get; }

		public EarSide EarSide { get; }

		public Color Color { get; }

		public ConductionTypes ConductionType { get; }

		public bool HasMask { get; }

		public SubMeasurementTypesEnum SubMeasurementType { get; }

		public ConditionEnum Condition { get; }

		public ToneAudiometryStatus Status { get; }

		public InputTypesEnum InputType { get; }

		#endregion Properties
	}
	/// <summary>
	/// Symbol sets without a case here, and values that are not AudiogramSymbolSetEnum, convert to
	/// null.
	/// </summary>
	public class SymbolSetEnumToLocalisedStringConverter : System.Windows.Data.IValueConverter
	{
		#region Methods

		public object Convert(object value, Type targetType, object parameter,
			System.Globalization.CultureInfo culture)
		{
			if (value is AudiogramSymbolSetEnum symbolSet)
			{
				switch (symbolSet)
				{
					case AudiogramSymbolSetEnum.FreiburgerSrt:
						return LanguageReader.Instance.GetString(StringIDEnum.IDS_FREIBURGER_SRT);
					case AudiogramSymbolSetEnum.AudiogramStandard:
						return LanguageReader.Instance.GetString(StringIDEnum.IDS_AUDIOGRAM_STANDARD);
					case AudiogramSymbolSetEnum.AudiogramPediatric:
						return LanguageReader.Instance.GetString(StringIDEnum.IDS_AUDIOGRAM_PEDIATRIC);
					case AudiogramSymbolSetEnum.AudiogramTwoWay:
						return LanguageReader.Instance.GetString(StringIDEnum.IDS_AUDIOGRAM_TWOWAY);
					case AudiogramSymbolSetEnum.AudiogramBekessy:
						return LanguageReader.Instance.GetString(StringIDEnum.IDS_AUDIOGRAM_BEKESSY);
				}
			}

			return null;
		}
		/// <summary>
		/// The conversion is one-way: converting back always yields null.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter,
			System.Globalization.CultureInfo culture) => null;
		#endregion Methods
	}
	public class ThresholdConnectionStrategy : ViewModelsLib.Interface.IConnectionStrategy<IAudiogramItem>
	{
		/// <summary>
		/// The exclusions come first. After them, the octave-span rules apply to frequencies at or
		/// below the default range. A pair in which both positions are above it is connected
		/// without those rules.
		/// </summary>
		public bool AreItemsConnected(IAudiogramItem item1, IAudiogramItem item2)
		{
			// do not connect no travel items
			if (SubMeasurementTypesEnum.NoTravelCurve == item2.SubMeasurementType ||
				SubMeasurementTypesEnum.NoTravelCurve == item1.SubMeasurementType)
				return false;

			// do not connect free field items
			if (SubMeasurementTypesEnum.FreeField == item2.SubMeasurementType ||
				SubMeasurementTypesEnum.FreeField == item1.SubMeasurementType)
				return false;

			// do not connect not tested
			if (ToneAudiometryStatus.NotTested == item2.Status ||
				ToneAudiometryStatus.NotTested == item1.Status)
				return false;

			// do not connect items with the same position
			if (item2.Position == item1.Position)
				return false;

			// do not connect octaves with more then one octave
			if (HasHighFrequency(item2) && HasHighFrequency(item1))
				return true;
			// This check only looks in one direction: it rejects item2 when it lies above twice
			// item1's position. For example, 1000 and 3000 are rejected because 3000 > 2000, while
			// 1000 and 1500 pass this check.
			if (item2.Position > 2 * item1.Position)
				return false;
			// Two intermediate frequencies, such as 750 and 1500, are not joined. A pair with at
			// least one octave frequency, such as 1000 and 1500, stays connected.
			if (HasInteractiveFrequency(item2) && HasInteractiveFrequency(item1))
				return false;

			return true;
		}

		private static bool HasHighFrequency(IAudiogramItem item)
		{
			return item.Position > AudiometryDeviceSettingsViewModel.DefaultFrequencies.Last();
		}

		private static bool HasInteractiveFrequency(IAudiogramItem item)
		{
			return !HasOctaveFrequency(item);
		}

		/// <summary>
		/// Only the listed positions are recognised. Any other position reached here throws
		/// ArgumentOutOfRangeException, which propagates out of AreItemsConnected.
		/// </summary>
		private static bool HasOctaveFrequency(IAudiogramItem item)
		{
			switch (item.Position)
			{
				case 125:
				case 250:
				case 500:
				case 1000:
				case 2000:
				case 4000:
				case 8000:
				case 16000:
					return true;
				case 750:
				case 1500:
				case 3000:
				case 6000:
				case 9000:
				case 10000:
				case 11200:
				case 12500:
				case 14000:
					return false;
				default:
					throw new ArgumentOutOfRangeException("Position");
			}
		}
	}
	public class ThresholdItem : IAudiogramItem
	{
		#region Constructors

		/// <summary>
		/// Only frequency, intensity, mask, status and signal type come from the view model. Ear
		/// side, colour, conduction type, sub-measurement type and condition keep their defaults
		/// until they are assigned through the internal setters.
		/// </summary>
		internal ThresholdItem(ThresholdViewModel viewModel)
		{
			Position = viewModel.Frequency;
			Value = viewModel.Intensity;
			HasMask = viewModel.HasMask;
			Status = viewModel.Status;
			InputType = viewModel.SignalType;
		}

		#endregion Constructors

		#region Properties

		public ViewModelsLib.Interface.IConnectionStrategy<IAudiogramItem> ConnectionStrategy { get; } =
			new ThresholdConnectionStrategy();

		public int Position { get; }

		public int Value { get; }

		public EarSide EarSide { get; internal set; }

		public Color Color { get; internal set; }

		public ConductionTypes ConductionType { get; internal set; }

		public bool HasMask { get; }

		public SubMeasurementTypesEnum SubMeasurementType { get; internal set; }

		public ConditionEnum Condition { get; internal set; }

		public ToneAudiometryStatus Status { get; }

		public InputTypesEnum InputType { get; }

		#endregion Properties
	}
}
