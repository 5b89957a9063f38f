/*
 * Concrete audiometry builder: all Add methods come from AudiometryBuilderBase, and GetBuilder
 * returns this instance so each chained call hands back the same builder.
 */
using System;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML.Structure;

namespace DRATELIO.Common.TestData.Class
{
    [Serializable]
    public class AudiometryBuilder : AudiometryBuilderBase<IAudiometryBuilder>
    {
        public AudiometryBuilder(Func<ITestData, string> nameFunc, ILogger logger = null) : base(nameFunc, logger)
        {
        }

        public AudiometryBuilder(INameProvider nameProvider, ILogger logger = null) : base(nameProvider, logger)
        {
        }

        protected override IAudiometryBuilder GetBuilder() => this;
    }
}
