/*
 * Ways to show a measurement; None, value 0, is the default.
 */
namespace DRATELIO.GeneralViewLib.MeasurementViews
{
  public enum VisualizationTypeEnum
  {
    None,
    Table,
    Diagram
  }
}
