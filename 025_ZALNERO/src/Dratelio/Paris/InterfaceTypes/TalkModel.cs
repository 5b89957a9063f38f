/*
 * Holds talk-forward settings (level, limits, step and per-channel transducer maximums), the
 * talk-back level and a VU level in millibel.
 */
namespace Dratelio.Paris.InterfaceTypes
{
  public class TalkModel
  {
    public bool TalkForwardIsActive;

    public int VuLevelInMillibel;

    public int TalkForwardLevel;
    public int TalkForwardMinLevel;
    public int TalkForwardMaxLevel;
    public int TalkForwardTransducerMaxLevelChannel1;
    public int TalkForwardTransducerMaxLevelChannel2;
    public int TalkForwardLevelStep;

    public int TalkBackLevel;
  }
}
