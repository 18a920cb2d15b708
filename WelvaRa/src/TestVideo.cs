/*
 * Component whose Start and Update methods are both empty.
 */
using UnityEngine;

public class TestVideo : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	}
}
