/*
 * Builds OxyPlot annotations for chart backgrounds and labels: left-aligned text, filled
 * rectangles, a filled area under a curve, and a vertical bar of coloured bands made of
 * rectangles. Colours are passed as separate byte channels, with alpha defaulting to fully opaque.
 * Shapes are drawn below the axes and text below the series, so the data stays on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using OxyPlot.Annotations;

namespace DRATELIO.ViewModelsLib.Class;

public class AnnotationFactory
{
    public static Annotation GetText(string text, DataPoint position, double fontSize, OxyColor color) =>
        new TextAnnotation
        {
            Text                    = text,
            TextPosition            = position,
            TextVerticalAlignment   = VerticalAlignment.Middle,
            TextHorizontalAlignment = HorizontalAlignment.Left,
            FontSize                = fontSize,
            TextColor               = color,
            StrokeThickness         = 0,
            Layer                   = AnnotationLayer.BelowSeries
        };

    /// <summary>
    /// Min and Max make the rectangle independent of argument order, so xStart 5 and xEnd 1 cover x
    /// from 1 to 5.
    /// </summary>
    public static Annotation GetRectangle(double xStart, double xEnd, double yStart, double yEnd,
        byte r, byte g, byte b, byte a = 255) => new RectangleAnnotation
    {
        Fill    = OxyColor.FromArgb(a, r, g, b),
        Layer   = AnnotationLayer.BelowAxes,
        MinimumX    = Math.Min(xStart, xEnd),
        MaximumX    = Math.Max(xStart, xEnd),
        MinimumY    = Math.Min(yStart, yEnd),
        MaximumY    = Math.Max(yStart, yEnd)
    };
    
    public static Annotation GetArea(IEnumerable<(double x, double y)> values, double xMin, double xMax,
        double yBottom, byte r, byte g, byte b, byte a = 255)
    {
        // Arrays are used as they are, and other sequences are enumerated once into an array.
        // values must hold at least one point, since both the first and the last are read.
        var enumerated = values as (double x, double y)[] ?? values.ToArray();
        // Five extra points close the polygon: a start at xMin, the end at xMax, two bottom
        // corners, and a repeat of the start.
        var points = new DataPoint[enumerated.Length + 5];

        // Example: points (1,10) and (2,20) with xMin 0, xMax 5 and yBottom 0 give (0,10), (1,10),
        // (2,20), (5,20), (5,0), (0,0), (0,10).
        points[0] = new(xMin, enumerated[0].y);
        
        for (var i = 0; i < enumerated.Length; i++)
            points[i + 1] = new(enumerated[i].x, enumerated[i].y);
        
        points[enumerated.Length + 1] = new(xMax, enumerated.Last().y);
        points[enumerated.Length + 2] = new(xMax, yBottom);
        points[enumerated.Length + 3] = new(xMin, yBottom);
        points[enumerated.Length + 4] = new(xMin, enumerated[0].y);
        
        var polygon = new PolygonAnnotation
        {
            Fill    = OxyColor.FromArgb(a, r, g, b),
            Layer   = AnnotationLayer.BelowAxes
        };

        polygon.Points.AddRange(points);

        return polygon;
    }

    public static IEnumerable<Annotation> GetVerticalColorBar(double xStart, double xEnd,
        IEnumerable<(double yStart, double yEnd, byte r, byte g, byte b, byte a)> colorZones)
    {
        // Each zone becomes one rectangle across the same x range. The sequence is lazy, so
        // rectangles are built only as the result is enumerated.
        foreach (var (yStart, yEnd, r, g, b, a) in colorZones)
            yield return GetRectangle(xStart, xEnd, yStart, yEnd, r, g, b, a);
    }
}
