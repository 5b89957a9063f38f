/*
 * Names the regions where a drop can land, with Invalid first.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.ObviNor.DragAndDrop
{
    public enum DropRegion
    {
        Invalid,
        Left,
        Top,
        Right,
        Bottom
    }
}
