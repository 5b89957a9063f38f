/*
 * Declares the ear sides and a callback signature reporting an ear-switch change.
 */
namespace DRATELIO.ObviNor.ContentControls.Controls
{
    internal delegate void EarSwitchStatusChangedDelegate(EarSide earSide);
   

    /// <summary>
    /// Side of the ear
    /// </summary>
    enum EarSide
    {
        None,
        Left,
        Right
    }
}
