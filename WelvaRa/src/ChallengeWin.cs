/*
 * Moves the object along a polyline of path corners, pacing it so the whole route takes time
 * seconds. It then spawns the fireworks object at the final corner and keeps it until this object
 * is destroyed. Start places the object on the first corner and sums the segment lengths. Update
 * lerps along the current segment and advances line until it reaches path.Length, after which 0
 * marks the end.
 */
using UnityEngine;

public class ChallengeWin : MonoBehaviour {
	
	public Vector3[] path;
	public GameObject fireworks;
	private float t;
	private bool isInversed = false;
	private Object f;
	
	private float length;
	private float lengthTotal;
	private int line = 1;
	private float time = 3f;
	
	// Use this for initialization
	void Start () {
		if(path.Length > 0)
			transform.position = path[0];
		
		// Sums the segments between corners; a segment counts only its x or its y change depending
		// on whether x matches.
		for(int i = 0; i < path.Length - 1; i++)
		{
			if(path[i].x == path[i+1].x) {
				lengthTotal += Mathf.Abs(path[i].y - path[i+1].y);
			} else {
				lengthTotal += Mathf.Abs(path[i].x - path[i+1].x);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		if(path.Length != 0 && line != 0){
			if(line == 1) {
				transform.position = Vector3.Lerp(path[0],path[1], t);
				line = 1;
				length = Mathf.Abs(path[0].x - path[1].x);
			} else if (line == 2 && path.Length >= 3) {
				transform.position = Vector3.Lerp(path[1],path[2], t);
				line = 2;
				length = Mathf.Abs(path[1].y - path[2].y);
			} else if (line == 3 && path.Length >= 4) {
				transform.position = Vector3.Lerp(path[2],path[3], t);
				line = 3;
				length = Mathf.Abs(path[2].x - path[3].x);
			} else if (line == 4 && path.Length >= 5) {
				transform.position = Vector3.Lerp(path[3],path[4], t);
				line = 4;
				length = Mathf.Abs(path[3].y - path[4].y);
			}
			
			// Each segment gets the share of time equal to its share of the total length: lengths
			// 4, 3 and 3 take 1.2, 0.9 and 0.9 seconds. Odd segments measure x and even ones y,
			// which matches a path that alternates horizontal and vertical.
			t += Time.deltaTime / (length/lengthTotal * time);
			if(t >= 1) {
				t = 0;
				line++;
				if(line == path.Length) 
					line = 0;
			}
			if(line == 0 && f == null)
				f = Instantiate(fireworks, new Vector3(path[path.Length - 1].x, path[path.Length - 1].y, 0), Quaternion.identity);
		}
	}
	
	void OnDestroy()
	{
		// The spawned fireworks are removed together with this mover.
		Destroy(f);
	}
}
