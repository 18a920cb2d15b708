using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using WelvaRa.Engine.Xml.Interfaces;

namespace WelvaRa.Engine.Xml.Processors
{
    /// <summary>
    /// Class to handle locations bounds file.
    /// </summary>
    public class LocationsBoundsProcessor : XmlProcessor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocationsBoundsProcessor" /> class.
        /// </summary>
        /// <param name="statments">The statments.</param>
        /// <param name="logger">The logger.</param>
        public LocationsBoundsProcessor(IStatements statments, ILogger logger) : base(statments, logger) {
        }

        /// <summary>
        /// Gets the locations bound.
        /// </summary>
        /// <returns>locations dictionary</returns>
        public Dictionary<string, KeyValuePair<float, float>> GetLocationsBound() {
            XElement locationsBoundsXml = GetEntryPointElement("LocationsBounds");
            // Null when the section is absent. An empty section gives an empty dictionary.
            if (locationsBoundsXml == null) {
                return null;
            }

            // getting items
            Dictionary<string, KeyValuePair<float, float>> ret = new Dictionary<string, KeyValuePair<float, float>>();

            try {
                IEnumerable<XElement> locationsXml = GetChildElementsByName(locationsBoundsXml, "Location");

                foreach (XElement n in locationsXml) {
                    // The pair holds leftBound as Key and rightBound as Value. For example,
                    // name="Hall" leftBound="-10" rightBound="25.5" gives ret["Hall"] = (-10,
                    // 25.5). The numbers are read with a dot as the decimal separator, whatever the
                    // culture.
                    ret.Add(n.Attribute("name").Value, 
                            new KeyValuePair<float, float>(
                                Convert.ToSingle(n.Attribute("leftBound").Value, CultureInfo.InvariantCulture), 
                                Convert.ToSingle(n.Attribute("rightBound").Value, CultureInfo.InvariantCulture)));
                }
            }
            catch (Exception ex) {
                // A repeated name, a missing attribute or an unparsable number ends up here.
                throw new Exception("Can't get locations bounds.", ex);
            }

            return ret;
        }
    }
}
