/*
 * Identifies an OAE protocol type and whether the user modified it. The distortion kind is
 * inferred from the enum name starting with "DP", and the display name appends " *" when the
 * protocol is modified.
 */
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Oae
{
    public class OaeProtocol
    {
        public OaeProtocol(OaeProtocolType protocolType, bool isModified = false)
        {
            ProtocolType = protocolType;
            IsModified = isModified;
        }

        public OaeProtocolType ProtocolType { get; }

        public bool IsModified { get; }

        public bool IsDistortion => ProtocolType.ToString().StartsWith("DP");

        public override string ToString() => IsModified ? ProtocolType + " *" : ProtocolType.ToString();
    }
}
