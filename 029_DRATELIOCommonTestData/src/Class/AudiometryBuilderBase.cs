/*
 * Fills the audiometry measurements of one test data object, one list per call, after
 * BuilderBase.Initialize has created that object. Each Add method checks its argument and that the
 * current test data holds an AudiometryMeasurements, assigns the value and then asks the name
 * provider for a fresh name. When either check fails it logs a warning and changes nothing. Every
 * method returns the builder, so a caller chains Initialize, the Add calls in any order and
 * finally GetTestData.
 */
using System;
using System.Linq;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML.Structure;

namespace DRATELIO.Common.TestData.Class
{
    /// <summary>
    /// TBuilder is the type returned by the inherited BuilderBase methods through GetBuilder, while
    /// the Add methods here return IAudiometryBuilder.
    /// </summary>
    public abstract class
        AudiometryBuilderBase<TBuilder> : BuilderBase<TBuilder, IAudiometryMeasurements>, IAudiometryBuilder
        where TBuilder : ITestDataProvider
    {
        protected AudiometryBuilderBase(Func<ITestData, string> nameFunc, ILogger logger = null) : base(nameFunc, logger)
        {
        }

        protected AudiometryBuilderBase(INameProvider nameProvider, ILogger logger = null) : base(nameProvider, logger)
        {
        }

        /// <summary>
        /// Forwards to BuilderBase.AddDeviceInformation; the as-cast yields null unless the object
        /// returned by GetBuilder implements IAudiometryBuilder.
        /// </summary>
        IAudiometryBuilder IAudiometryBuilder.AddDeviceInformation(Device.DeviceInformation deviceInformation) =>
            AddDeviceInformation(deviceInformation) as IAudiometryBuilder;

        /// <summary>
        /// An empty array is passed through unchanged and so clears the tone list. A non-empty
        /// array is replaced by a new array without its null entries: three items with one null
        /// store two. A null argument only logs a warning.
        /// </summary>
        public IAudiometryBuilder AddToneAudiometryItems(Tone[] toneAudiometryItems)
        {
            // The type pattern also fails when the test data was created for another measurement
            // type, and that case is logged as well.
            if (toneAudiometryItems != null &&
                TestData.Get<IAudiometryMeasurements>() is AudiometryMeasurements data)
            {
                data.ToneAudiometryList = toneAudiometryItems.Length == 0 ? toneAudiometryItems : 
                                              toneAudiometryItems.Where(tone => tone != null).ToArray();
                // The name is rebuilt from the whole test data after each change; with no name
                // provider it is set to null.
                TestData.Name = NameProvider?.GetName(TestData);
            }
            else
            {
                // The message and arguments are the same fixed resources for every failure, so the
                // log does not tell a null argument from missing or mismatched test data.
                Logger?.LogWarning(GetType(), Resource.CONSTR_NO_TDATA,
                                   null, nameof(AddToneAudiometryItems), Resource.RES_CLASS_FILE, 79);
            }

            return this;
        }

        /// <summary>
        /// Follows the same rules as AddToneAudiometryItems: an empty array clears, nulls are
        /// dropped, and a null argument logs a warning.
        /// </summary>
        public IAudiometryBuilder AddSpeechAudiometryItems(Speech[] speechAudiometryItems)
        {
            if (speechAudiometryItems != null &&
                TestData.Get<IAudiometryMeasurements>() is AudiometryMeasurements data)
            {
                data.SpeechAudiometryList = speechAudiometryItems.Length == 0 ? speechAudiometryItems :
                    speechAudiometryItems.Where(speech => speech != null).ToArray();
                TestData.Name = NameProvider?.GetName(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), Resource.CONSTR_NO_TDATA,
                                   null, nameof(AddSpeechAudiometryItems), Resource.RES_CLASS_FILE, 102);
            }

            return this;
        }

        /// <summary>
        /// Same pattern for the QuickSin list; an array holding only nulls ends up as an empty
        /// list, just like an empty array.
        /// </summary>
        public IAudiometryBuilder AddQuickSinAudiometryItems(QuickSin[] quickSinAudiometryItems)
        {
            if (quickSinAudiometryItems != null &&
                TestData.Get<IAudiometryMeasurements>() is AudiometryMeasurements data)
            {
                data.QuickSinAudiometryList = quickSinAudiometryItems.Length == 0 ? quickSinAudiometryItems :
                    quickSinAudiometryItems.Where(quickSin => quickSin != null).ToArray();
                TestData.Name = NameProvider?.GetName(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), Resource.CONSTR_NO_TDATA,
                                   null, nameof(AddQuickSinAudiometryItems), Resource.RES_CLASS_FILE, 125);
            }

            return this;
        }

        /// <summary>
        /// Assigns the Sisi list under the same null and empty rules as the tone list.
        /// </summary>
        public IAudiometryBuilder AddSisiAudiometryItems(Sisi[] sisiAudiometryItems)
        {
            if (sisiAudiometryItems != null &&
                TestData.Get<IAudiometryMeasurements>() is AudiometryMeasurements data)
            {
                data.SisiAudiometryList = sisiAudiometryItems.Length == 0 ? sisiAudiometryItems :
                    sisiAudiometryItems.Where(sisi => sisi != null).ToArray();
                TestData.Name = NameProvider?.GetName(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), Resource.CONSTR_NO_TDATA,
                                   null, nameof(AddSisiAudiometryItems), Resource.RES_CLASS_FILE, 148);
            }

            return this;
        }

        /// <summary>
        /// Assigns the Ablb list under the same rules; items are not merged with those from an
        /// earlier call.
        /// </summary>
        public IAudiometryBuilder AddAblbAudiometryItems(Ablb[] ablbAudiometryItems)
        {
            if (ablbAudiometryItems != null &&
                TestData.Get<IAudiometryMeasurements>() is AudiometryMeasurements data)
            {
                data.AblbAudiometryList = ablbAudiometryItems.Length == 0 ? ablbAudiometryItems :
                    ablbAudiometryItems.Where(ablb => ablb != null).ToArray();
                TestData.Name = NameProvider?.GetName(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), Resource.CONSTR_NO_TDATA,
                                   null, nameof(AddAblbAudiometryItems), Resource.RES_CLASS_FILE, 171);
            }

            return this;
        }

        /// <summary>
        /// Assigns the Mlb list under the same rules.
        /// </summary>
        public IAudiometryBuilder AddMlbAudiometryItems(Mlb[] mlbAudiometryItems)
        {
            if (mlbAudiometryItems != null &&
                TestData.Get<IAudiometryMeasurements>() is AudiometryMeasurements data)
            {
                data.MlbAudiometryList = mlbAudiometryItems.Length == 0 ? mlbAudiometryItems :
                    mlbAudiometryItems.Where(mlb => mlb != null).ToArray();
                TestData.Name = NameProvider?.GetName(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), Resource.CONSTR_NO_TDATA,
                                   null, nameof(AddMlbAudiometryItems), Resource.RES_CLASS_FILE, 194);
            }

            return this;
        }

        /// <summary>
        /// Assigns the ToneDecay list under the same rules.
        /// </summary>
        public IAudiometryBuilder AddToneDecayAudiometryItems(ToneDecay[] toneDecayAudiometryItems)
        {
            if (toneDecayAudiometryItems != null &&
                TestData.Get<IAudiometryMeasurements>() is AudiometryMeasurements data)
            {
                data.ToneDecayAudiometryList = toneDecayAudiometryItems.Length == 0 ? toneDecayAudiometryItems :
                    toneDecayAudiometryItems.Where(toneDecay => toneDecay != null).ToArray();
                TestData.Name = NameProvider?.GetName(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), Resource.CONSTR_NO_TDATA,
                                   null, nameof(AddToneDecayAudiometryItems), Resource.RES_CLASS_FILE, 218);
            }

            return this;
        }

        /// <summary>
        /// Assigns the Langenbeck list under the same rules.
        /// </summary>
        public IAudiometryBuilder AddLangenbeckAudiometryItems(Langenbeck[] langenbeckAudiometryItems)
        {
            if (langenbeckAudiometryItems != null &&
                TestData.Get<IAudiometryMeasurements>() is AudiometryMeasurements data)
            {
                data.LangenbeckAudiometryList = langenbeckAudiometryItems.Length == 0 ? langenbeckAudiometryItems :
                    langenbeckAudiometryItems.Where(langenbeck => langenbeck != null).ToArray();
                TestData.Name = NameProvider?.GetName(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), Resource.CONSTR_NO_TDATA,
                                   null, nameof(AddLangenbeckAudiometryItems), Resource.RES_CLASS_FILE, 242);
            }

            return this;
        }

        /// <summary>
        /// Unlike the list methods, this one does not refresh the test data name after assigning.
        /// </summary>
        public IAudiometryBuilder AddPureToneAverages(PureToneAverages pureToneAverages)
        {
            if (pureToneAverages != null &&
                TestData.Get<IAudiometryMeasurements>() is AudiometryMeasurements data)
            {
                data.PureToneAverages = pureToneAverages;
            }
            else
            {
                Logger?.LogWarning(GetType(), Resource.CONSTR_NO_TDATA,
                                   null, nameof(AddPureToneAverages), Resource.RES_CLASS_FILE, 262);
            }

            return this;
        }
    }
}
