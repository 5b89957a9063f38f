/*
 * Builds a fixed document preview from one item, optionally together with supporting items.
 */
using System.Collections.Generic;
using System.Windows.Documents;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IPreviewGenerator<T>
    {
        FixedDocument CreatePreview(T content);
        FixedDocument CreatePreview(T content, IEnumerable<T> supportingContent);
    }
}
