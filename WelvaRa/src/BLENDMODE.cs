/// <summary>
/// Holds an opacity float and clipping integer, serialized as XML attributes.
/// </summary>
[System.SerializableAttribute()]
public class BLENDMODE {
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public float OPACITY;
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int CLIPPING;
}
