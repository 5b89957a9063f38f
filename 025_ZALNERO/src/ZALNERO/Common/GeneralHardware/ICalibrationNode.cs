using System;
using System.Xml;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// Describes XML root XPath and type of data to save and load or import and export
    /// </summary>
    public interface ICalibrationNode
    {
        /// <summary>
        /// The xpath to use for calibration XML
        /// </summary>
        string XPath { get; }

        /// <summary>
        /// Type of data to save and load
        /// defines <c>calibration values only</c>, <c>PC content only</c> and <c>All content</c>
        /// </summary>
        ImportExportOption Options { get; }

        /// <summary>
        /// Imports PC data from a Xml element made with <see cref="Export"/>.
        /// The element will have a sub element with the name defined by the <see cref="XPath"/> property.
        /// Import also used for calibration import mode
        /// </summary>
        /// <param name="root">The root element to import from</param>
        /// <param name="values">Type of data to save and load</param>
        void Import(XmlElement root, ImportExportOption values);

        /// <summary>
        /// Loads node values from nodes
        /// </summary>
        /// <param name="root">The root element to load from</param>
        void Load(XmlElement root);

        /// <summary>
        /// Saves node values to the specified element
        /// </summary>
        /// <param name="root">The root element to save to</param>
        void Save(XmlElement root);

        /// <summary>
        /// Exports PC data to a XmlElement.<br/>
        /// Used by for instance the Diagnostic app.
        /// </summary>
        /// <param name="root">The root element to export to</param>
        /// <param name="values">Type of data to save and load</param>
        void Export(XmlElement root, ImportExportOption values);
    }
}
