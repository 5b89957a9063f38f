/*
 * Element navigation helpers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ZALNERO.Common.XmlTools.Extentions
{
    public static class XmlElementExtentions
    {
        /// <summary>
        /// The child elements in document order, without text, comment or other nodes.
        /// </summary>
        public static IEnumerable<XmlElement> ChildElements(this XmlElement element)
        {
            return element.ChildNodes.OfType<XmlElement>();
        }
    }
}
