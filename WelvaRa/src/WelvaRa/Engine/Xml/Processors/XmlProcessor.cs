using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using WelvaRa.Engine.Xml.Interfaces;

namespace WelvaRa.Engine.Xml.Processors
{
    /// <summary>
    /// Base of the processors: holds the parsed document and the evaluator that runs the "action"
    /// and "condition" scripts of its elements.
    /// </summary>
    public abstract class XmlProcessor
    {
        #region Data Members

        /// <summary>
        /// Made from the statements and logger given to the constructor. Both may be null when the
        /// document's scripts are never run, as for texts, credits and catalogs.
        /// </summary>
        protected Evaluator evaluator;

        private XDocument document;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="XmlProcessor" /> class.
        /// </summary>
        /// <param name="statments">The statments.</param>
        /// <param name="logger">The logger.</param>
        protected XmlProcessor(IStatements statments, ILogger logger)
        {
            evaluator = new Evaluator(statments, logger);
        }

        #endregion

        #region Members

        /// <summary>
        ///     Parses the document, replacing the one parsed before.
        /// </summary>
        /// <param name="text">The XML text.</param>
        public void ParseDocument(string text)
        {
            document = XDocument.Parse(text);
        }

        /// <summary>
        ///     Gets the root element of the document.
        /// </summary>
        protected XElement GetRoot()
        {
            return document.Root;
        }

        /// <summary>
        ///     Gets the root when it has the given name, else the first element of that name below
        ///     it in document order; null when there is none.
        /// </summary>
        /// <param name="name">The element name.</param>
        protected XElement GetEntryPointElement(string name)
        {
            return document.Root.DescendantsAndSelf(name).FirstOrDefault();
        }

        /// <summary>
        ///     Gets the direct children of the given name, in document order.
        /// </summary>
        protected IEnumerable<XElement> GetChildElementsByName(XElement element, string name)
        {
            return element.Elements(name);
        }

        /// <summary>
        ///     Gets the first direct child of the given name, or null.
        /// </summary>
        protected XElement GetChildElementByName(XElement element, string name)
        {
            return element.Element(name);
        }

        /// <summary>
        ///     Gets the first element of the given name below the element, at any depth, whose
        ///     attribute has the given value; null when there is none.
        /// </summary>
        protected XElement GetDescendantElementWithAttributeByName(XElement element, string name, string attributeName,
            string attributeValue)
        {
            return element.Descendants(name).FirstOrDefault(e => (string)e.Attribute(attributeName) == attributeValue);
        }

        #endregion
    }
}
