/*
 * Wraps a cut scene element: CutSceneNode gives its name and the slides found under a Slides
 * child, and each SlideNode exposes an image path and either one voiceover path or a list of them
 * from a Voiceovers child. Every property reads the XML afresh, so each access builds new wrapper
 * objects.
 */
using System.Linq;
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.CutScenes
{
    public class CutSceneNode : BaseElement
    {
        public CutSceneNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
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

        public System.Collections.Generic.List<SlideNode> Slides
        {
            get
            {
                // Slides must sit inside a Slides wrapper element; if that element is absent the
                // property returns null rather than an empty list.
                XElement slidesNode = XmlElement.Element("Slides");

                return slidesNode?.Elements("Slide").Select(s => new SlideNode(s, evaluator)).ToList();
            }
        }
    }

    public class SlideNode : BaseElement
    {
        public SlideNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public string Image
        {
            get
            {
                var attrib = XmlElement.Element("Image").Attribute("path");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public string Voiceover
        {
            get
            {
                var attrib = XmlElement.Element("Voiceover").Attribute("path");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public System.Collections.Generic.List<string> Voiceovers
        {
            get
            {
                // Returns null without a Voiceovers child; otherwise one path per Voiceover child,
                // in document order.
                XElement voiceoverNode = XmlElement.Element("Voiceovers");

                return voiceoverNode?.Elements("Voiceover").Select(v => v.Attribute("path").Value).ToList();
            }
        }
    }
}
