using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;

namespace DRATELIO.ViewModelsLib.Class
{
	public class PreviewRenderer<T> : IDisposable
	{
		private readonly List<FixedDocument> m_fixedDocuments = new List<FixedDocument>();
		private readonly FixedDocumentSequence m_fixedDocumentSequence = new FixedDocumentSequence();

		public PreviewRenderer(IEnumerable<T> contents, IPreviewGenerator<T> previewGenerator)
		{
			foreach (var content in contents)
			{
				var fixedDocument = previewGenerator?.CreatePreview(content);
				
				var documentReference = new DocumentReference();
				documentReference.SetDocument(fixedDocument);
				m_fixedDocumentSequence.References.Add(documentReference);
				m_fixedDocuments.Add(fixedDocument);
			}
		}

		public string ToBase64XpsString() => m_fixedDocumentSequence.ToBase64XpsString();

		public void Dispose()
		{
			foreach (var fixedPage in m_fixedDocuments.SelectMany(document => document.Pages.Select(pageContent => pageContent.Child)))
			{
				// Here we clear the content to ensure that the references of the child objects are released, for example
				// in order to remove attached event handlers. This is necessary to avoid memory leaks.
				fixedPage.Children.Clear();
			}

			m_fixedDocuments.Clear();
			// This is required to ensure that the referenced objects are really freed.
			// Without this workaround the objects might survive the next GC.
			Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.SystemIdle, new DispatcherOperationCallback(a => { return null; }), null);
		}
	}

}
