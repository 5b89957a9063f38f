/*
 * Named feature values of one piece of hardware, such as "LockedTalkBack" or "TalkForwardMode".
 * The hardware layer fills the table; the audiometer reads the values by name. A feature that was
 * never set reads as the default of the asked type.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.CommonTools
{
    public class FeatureTable
    {
        private readonly Dictionary<string, object> features = new Dictionary<string, object>();

        public void SetFeatureValue(string name, object value)
        {
            features[name] = value;
        }

        public T GetFeatureValue<T>(string name)
        {
            return features.TryGetValue(name, out var value) && value is T typedValue ? typedValue : default(T);
        }
    }
}
