/*
 * Ways results can be shown: not at all, as a table, or as a diagram.
 */
namespace DRATELIO.ViewModelsLib.Enums
{
    public enum VisualizationTypeEnum
    {
        None,
        Table,
        Diagram,
    }
}
