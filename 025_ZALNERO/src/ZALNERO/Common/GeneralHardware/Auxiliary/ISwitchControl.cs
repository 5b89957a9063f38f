/*
 * Sets and reads one bool for each ArmstongSwitch value.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface ISwitchControl
    {
        void SetSwitch(ArmstongSwitch switchValue, bool value);

        bool GetSwitch(ArmstongSwitch switchValue);
    }
}
