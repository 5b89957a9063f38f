// ReSharper disable once CheckNamespace
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>
    /// Groups the device's menu buttons and its HUD, each behind its own interface.
    /// </summary>
    public interface IDeviceUi
    {
        IMenuButtons MenuButtons { get; }

        IHud Hud { get; }
    }
}
