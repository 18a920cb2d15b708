/// <summary>
/// Unity component with empty overridable Update and Main and one fixed-string method.
/// </summary>
[System.Serializable]
public class TestJS : UnityEngine.MonoBehaviour {

	public virtual void Update(){}

	public virtual string TestingItFoo() { return "hey foo!"; }
	
	public virtual void Main(){
	}
}
