// Part of the OxyPlot.Wpf replacement: draws OxyPlot's render calls into a WPF DrawingContext.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace OxyPlot.Wpf
{
    internal class DrawingRenderContext : RenderContextBase
    {
        private readonly DrawingContext m_context;
        private int m_clipCount;

        public DrawingRenderContext(DrawingContext context)
        {
            m_context = context;
            RendersToScreen = true;
        }

        /// <summary>
        /// The aliased flag is ignored, so every line and polygon is drawn antialiased, whereas
        /// OxyPlot.Wpf's render context draws aliased figures with aliased edges.
        /// </summary>
        public override void DrawLine(IList<ScreenPoint> points, OxyColor stroke, double thickness, double[] dashArray,
            LineJoin lineJoin, bool aliased)
        {
            DrawFigure(points, false, OxyColors.Undefined, stroke, thickness, dashArray, lineJoin);
        }

        public override void DrawPolygon(IList<ScreenPoint> points, OxyColor fill, OxyColor stroke, double thickness,
            double[] dashArray, LineJoin lineJoin, bool aliased)
        {
            DrawFigure(points, true, fill, stroke, thickness, dashArray, lineJoin);
        }

        /// <summary>
        /// maxSize is ignored here, so text is not clipped to it, unlike OxyPlot.Wpf's render
        /// context.
        /// </summary>
        public override void DrawText(ScreenPoint p, string text, OxyColor fill, string fontFamily, double fontSize,
            double fontWeight, double rotate, HorizontalAlignment halign, VerticalAlignment valign, OxySize? maxSize)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            var formattedText = Format(text, fontFamily, fontSize, fontWeight, fill);
            var dx = halign == HorizontalAlignment.Center ? -formattedText.Width / 2
                : halign == HorizontalAlignment.Right ? -formattedText.Width : 0;
            var dy = valign == VerticalAlignment.Middle ? -formattedText.Height / 2
                : valign == VerticalAlignment.Bottom ? -formattedText.Height : 0;
            m_context.PushTransform(new TranslateTransform(p.X, p.Y));
            m_context.PushTransform(new RotateTransform(rotate));
            m_context.DrawText(formattedText, new Point(dx, dy));
            m_context.Pop();
            m_context.Pop();
        }

        public override OxySize MeasureText(string text, string fontFamily, double fontSize, double fontWeight)
        {
            if (string.IsNullOrEmpty(text))
            {
                return OxySize.Empty;
            }
            var formattedText = Format(text, fontFamily, fontSize, fontWeight, OxyColors.Black);
            return new OxySize(formattedText.Width, formattedText.Height);
        }

        public override bool SetClip(OxyRect clippingRectangle)
        {
            m_context.PushClip(new RectangleGeometry(new Rect(clippingRectangle.Left, clippingRectangle.Top,
                clippingRectangle.Width, clippingRectangle.Height)));
            m_clipCount++;
            return true;
        }

        public override void ResetClip()
        {
            for (; m_clipCount > 0; m_clipCount--)
            {
                m_context.Pop();
            }
        }

        private void DrawFigure(IList<ScreenPoint> points, bool isClosed, OxyColor fill, OxyColor stroke,
            double thickness, double[] dashArray, LineJoin lineJoin)
        {
            if (points.Count < 2)
            {
                return;
            }
            var geometry = new StreamGeometry();
            using (var figure = geometry.Open())
            {
                figure.BeginFigure(ToPoint(points[0]), fill.IsVisible(), isClosed);
                figure.PolyLineTo(points.Skip(1).Select(ToPoint).ToList(), true, true);
            }
            geometry.Freeze();
            Pen pen = null;
            if (stroke.IsVisible() && thickness > 0)
            {
                pen = new Pen(ToBrush(stroke), thickness)
                {
                    LineJoin = lineJoin == LineJoin.Round ? PenLineJoin.Round
                        : lineJoin == LineJoin.Bevel ? PenLineJoin.Bevel : PenLineJoin.Miter
                };
                if (dashArray != null)
                {
                    pen.DashStyle = new DashStyle(dashArray.Select(d => d / thickness), 0);
                }
            }
            m_context.DrawGeometry(fill.IsVisible() ? ToBrush(fill) : null, pen, geometry);
        }

        private static FormattedText Format(string text, string fontFamily, double fontSize, double fontWeight, OxyColor fill) =>
            new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(new FontFamily(fontFamily ?? "Segoe UI"), FontStyles.Normal,
                    FontWeight.FromOpenTypeWeight((int)fontWeight), FontStretches.Normal),
                fontSize, ToBrush(fill), 1.0);

        private static Point ToPoint(ScreenPoint point) => new Point(point.X, point.Y);

        private static Brush ToBrush(OxyColor color) => new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
    }
}
