// Stand-in for the telemetry client's description of a WPF program's environment
// (DRATELIO.Common.Tracking.Wpf.WpfEnvironment), which the telemetry collector is given; the
// stand-in collector does not send it anywhere, so it holds nothing.
namespace DRATELIO.Common.Tracking.Wpf
{
    public class WpfEnvironment
    {
    }
}
