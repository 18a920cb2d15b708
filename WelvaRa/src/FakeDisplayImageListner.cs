using UnityEngine;

public class FakeDisplayImageListner : MonoBehaviour
{
    public GameObject source;

    MeshRenderer render;
    // Use this for initialization
    void Start()
    {
        this.render = (MeshRenderer)this.GetComponent(typeof(MeshRenderer));
    }

    // Update is called once per frame
    void Update()
    {
        // source and a MeshRenderer on this object must both exist, or this throws every frame.
        this.render.enabled = this.source.active;
    }
}
