/*
 * Splits one progress reporter into weighted stages. The weights are scaled so they sum to 1, and
 * each stage's offset is the sum of the weights before it.
 */
namespace DRATELIO.SybeNo.Class
{
  using System;
  using System.Linq;

  /// <summary>
  /// A class that takes a number of weights and proceduces an array indexed progress handling object
  /// that can be passed to method calls
  /// </summary>
  public class ProgressMapper
  {
    private readonly double[] m_weights;
    private readonly double[] m_offsets;
    private readonly IProgress<double?> m_progress;

    public ProgressMapper(IProgress<double?> progress, params double[] weights)
    {
      double sum = weights.Sum();
      m_progress = progress;
      // For example, weights 1 and 3 become 0.25 and 0.75, with offsets 0 and 0.25.
      m_weights = weights.Select(w => w / sum).ToArray();
      m_offsets = new double[weights.Length];
      sum = 0;
      for (int i = 0; i < m_weights.Length; i++)
      {
        m_offsets[i] = sum;
        sum += m_weights[i];
      }
    }

    public IProgress<double?> this[int stage] =>
      new Progress<double?>(fraction => m_progress?.Report(m_offsets[stage] + fraction * m_weights[stage]));
  }
}
