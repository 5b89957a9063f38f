/*
 * Wraps an ear side for display; LeftAndRight shows the localized left and right names joined with
 * " + " rather than its own name.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.Simulation.TestDataGenerator.Class
{
    public class LocalizedEarSide
    {
        public LocalizedEarSide(EarSide earSide)
        {
            Value = earSide;
        }

        public EarSide Value { get; }
        public string DisplayedName => Value == EarSide.LeftAndRight ? EarSide.Left.ToLocalizedString() + " + " + EarSide.Right.ToLocalizedString() : Value.ToLocalizedString();
    }
}
