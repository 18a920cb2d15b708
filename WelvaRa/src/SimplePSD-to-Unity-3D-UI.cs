/*
 * Defines XmlSerializer-mapped classes for a layered image description: a root with document
 * attributes, a flat sequence of layers, and a composite record. Fields marked XmlAttribute map to
 * XML attributes, and unmarked class-typed fields become child elements. Field initializers remain
 * as defaults when an attribute is absent.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;

[System.Serializable]
public class PSD {
	[XmlAttribute]
	public int VERSION;
	[XmlAttribute]
	public int CHANNELS;
	[XmlAttribute]
	public int ROWS;
	[XmlAttribute]
	public int COLUMNS;
	[XmlAttribute]
	public int DEPTH;
	[XmlAttribute]
	public int MODE;
	[XmlAttribute]
	public string FILE = "market.psd";
	[XmlAttribute]
	public string MODENAME = "RGBColor";
	/// <summary>
	/// Maps each LAYER child directly under the root to a list entry, with no wrapping list
	/// element.
	/// </summary>
	[XmlElement("LAYER")]
	public List < LAYER > LAYER;
	
	public COMPOSITE COMPOSITE = new COMPOSITE();
}

[System.Serializable]
public class LAYER {

	[XmlAttribute]
	public int TOP;
	[XmlAttribute]
	public int LEFT;
	[XmlAttribute]
	public int BOTTOM;
	[XmlAttribute]
	public int RIGHT;
	[XmlAttribute]
	public int WIDTH;
	[XmlAttribute]
	public int HEIGHT;
	
	[XmlAttribute]
	public string NAME = "Layer 0";
	
	/// <summary>
	/// Each layer nests a BLENDMODE and a PNG child element.
	/// </summary>
	public BLENDMODE BLENDMODE = new BLENDMODE();
	public PNG PNG = new PNG();
}

[System.Serializable]
public class PNG {
	[XmlAttribute]
	public int WIDTH;
	[XmlAttribute]
	public int HEIGHT;
	[XmlAttribute]
	public int CHANNELS;
	[XmlAttribute]
	public int COLORTYPE;
	[XmlAttribute]
	public int DEPTH;
	[XmlAttribute]
	public int CHINDEX;
	
	[XmlAttribute]
	public string NAME = string.Empty;
	[XmlAttribute]
	public string DIR = string.Empty;
	[XmlAttribute]
	public string FILE = string.Empty;
	[XmlAttribute]
	public string COLORTYPENAME = string.Empty;
}

public class COMPOSITE {
	[XmlAttribute]
	public int CHANNELS;
	[XmlAttribute]
	public int HEIGHT;
	[XmlAttribute]
	public int WIDTH;
}
