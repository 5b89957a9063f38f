namespace Dratelio.Platform.DD65.Class
{
    public class Tone
    {
        public Tone(int frequency, double level)
        {
            Frequency = frequency;
            Level = level;
        }

        public int Frequency { get; }
        public double Level { get; }
    }
}
