/*
 * Groups four settings sections and exposes them through ISettings as getter-only views, while the
 * class's own properties stay settable.
 */
namespace Dratelio.Paris.InterfaceTypes
{
    public class Settings : ISettings
    {
        /// <summary>
        /// Leaves every section null.
        /// </summary>
        public Settings()
        {
        }

        /// <summary>
        /// Regional defaults build each section, and only Service receives template data, or null
        /// when no template is given.
        /// </summary>
        internal Settings(Region region, ISettings template = null)
        {
            Basic = new BasicSettings(region);
            Tone = new ToneSettings(region);
            Speech = new SpeechSettings(region);
            Service = new ServiceSettings(region, template?.Service);
        }

        public BasicSettings Basic { get; set; }
        public ToneSettings Tone { get; set;}
        public SpeechSettings Speech { get; set; }
        public ServiceSettings Service { get; set; }

        IBasicSettings ISettings.Basic => Basic;
        IToneSettings ISettings.Tone => Tone;
        ISpeechSettings ISettings.Speech => Speech;
        IServiceSettings ISettings.Service => Service;
    }
}
