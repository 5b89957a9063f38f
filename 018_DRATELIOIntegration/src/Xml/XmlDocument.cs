/*
 * Wraps a loaded XDocument as GDT-style extra data, exposing its root, source file path, declared
 * version and declared encoding.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using DRATELIO.DataManagement.Interface;

namespace DRATELIO.Integration.Xml
{
  public class XmlDocument : IExtraData<string>
  {
    #region Properties

    private readonly XDocument m_xDocument;

    #endregion

    #region Constructors

    private XmlDocument(string uri, LoadOptions loadOptions)
    {
      this.m_xDocument = XDocument.Load(uri, loadOptions);
    }

    #endregion

    #region Properties

    public XElement Root => this.m_xDocument.Root;

    /// <summary>
    /// Built from the document's BaseUri, which is set only when the document is loaded with
    /// SetBaseUri. Load enforces that flag.
    /// </summary>
    public string Location => new Uri(this.m_xDocument.BaseUri).LocalPath;

    /// <summary>
    /// Defaults to "1.0" and "UTF-8" when the document has no declaration.
    /// </summary>
    public Version Version => new Version(this.m_xDocument.Declaration?.Version ?? "1.0");

    public object Format => this.m_xDocument.Declaration?.Encoding ?? "UTF-8";

    #endregion

    #region Methods

    /// <summary>
    /// The only way to create an instance. Options without SetBaseUri are rejected so that Location
    /// always has a base URI to read.
    /// </summary>
    public static XmlDocument Load(string uri, LoadOptions loadOptions = LoadOptions.SetBaseUri)
    {
      return loadOptions.HasFlag(LoadOptions.SetBaseUri)
        ? new XmlDocument(uri, loadOptions)
        : throw new ArgumentException("Load options must contain 'SetBaseUri' flag.");
    }

    #endregion
  }
}
