/*
 * Wraps a honeystone XML section in three levels: HoneystonesNode lists Honeystone children, each
 * HoneystoneNode gives names, a required count and its Variation children, and each VariationNode
 * gives names and an integer value. Every read goes back to the XML and builds new wrapper lists.
 * Numeric attributes are parsed with Convert.ToInt32, which throws FormatException for non-numeric
 * text.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Honeystones
{
    public class HoneystoneNode : BaseElement
    {
        public HoneystoneNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public string Name
        {
            get
            {
                var attrib = XmlElement.Attribute("name");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public string DisplayName
        {
            get
            {
                var attrib = XmlElement.Attribute("displayName");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public int RequiresCount
        {
            get
            {
                var attrib = XmlElement.Attribute("requiresCount");
                // -1 marks an absent attribute, distinct from an explicit 0; for example
                // requiresCount="3" gives 3 and no attribute gives -1.
                return attrib != null ? Convert.ToInt32(attrib.Value) : -1;
            }
        }

        public System.Collections.Generic.List<VariationNode> Variations
        {
            get
            {
                // Null only if the wrapped element is null; no Variation children gives an empty
                // list.
                return XmlElement?.Elements("Variation").Select(v => new VariationNode(v, evaluator)).ToList();
            }
        }
    }

    public class HoneystonesNode : BaseElement
    {
        public HoneystonesNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public System.Collections.Generic.List<HoneystoneNode> Honeystones
        {
            get
            {
                return XmlElement?.Elements("Honeystone").Select(h => new HoneystoneNode(h, evaluator)).ToList();
            }
        }
    }

    public class VariationNode : BaseElement
    {
        public VariationNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public string Name
        {
            get
            {
                var attrib = XmlElement.Attribute("name");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public string DisplayName
        {
            get
            {
                var attrib = XmlElement.Attribute("displayName");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public int Value
        {
            get
            {
                var attrib = XmlElement.Attribute("value");
                // Unlike RequiresCount, an absent value defaults to 0, so it cannot be told apart
                // from value="0".
                return attrib != null ? Convert.ToInt32(attrib.Value) : 0;
            }
        }
    }
}
