/*
 * Holds the shared camera pan speed and the object chosen for a click. MoveCamera raises the
 * speed, and UpdateCamera eases it toward zero while moving the camera inside the horizontal
 * borders. PreClickObject picks targetObject on press, and ClickObject acts on it on release and
 * then clears it. Both use the same z-sorted raycast and alpha test.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class UserNavigate {
    /// <summary>
    /// Orders raycast hits by the z position of the hit object, nearest to lowest z first.
    /// </summary>
    public class SortByOrder : IComparer  {
		public 
		int Compare(object x, object y) {   
        	return ((RaycastHit)x).collider.gameObject.transform.position.z.CompareTo(((RaycastHit)y).collider.gameObject.transform.position.z);
    	}
	}
	public static GameObject targetObject;

	private static IComparer orderZ = new SortByOrder();
	
	private const float speedMultiplier = 0.4f;
	
	public static Vector3 cameraSpeed = Vector3.zero;
	
	public static void MoveCamera(Camera camera, Vector2 offset, float sceneWidth, float cameraMinSpeed, float totalOffset) {
		
		Vector2 tempOffset = offset;
		// Input below cameraMinSpeed on both axes counts as none. Otherwise the offset is scaled
		// by 0.4 / 0.5 = 0.8, so (10, 0) becomes (8, 0).
		if (Mathf.Abs(tempOffset.x) < cameraMinSpeed && Mathf.Abs(tempOffset.y) < cameraMinSpeed) {
			tempOffset = Vector2.zero;
		}

		Vector2 moveOffset = (tempOffset/0.5f)*speedMultiplier;
        // The speed is replaced only when the new value is larger on some axis, so a fast fling is
        // not cut short by slower moves in later frames.
        if ( Mathf.Abs(cameraSpeed.x) < Mathf.Abs(moveOffset.x) || Mathf.Abs(cameraSpeed.y) < Mathf.Abs(moveOffset.y) ) {
			cameraSpeed = moveOffset;
		}
	}
	
	public static void UpdateCamera(Camera camera, Vector2 sceneLimits, float timeOfEase) {
		cameraSpeed = iTween.Vector3Update(cameraSpeed, Vector3.zero, timeOfEase);
		  
		 // The step is taken only if the new x stays strictly between the borders. Otherwise the
		 // speed is zeroed and the camera does not move.
		 if (camera.transform.position.x + cameraSpeed.x > CameraBorders.leftBorder){
		 	if (camera.transform.position.x + cameraSpeed.x < CameraBorders.rightBorder){
		 		camera.transform.Translate(cameraSpeed);
		 	}
		  	else {
				cameraSpeed = Vector3.zero;
		  	}
		 }
		 else {
		 	cameraSpeed = Vector3.zero;	
		 }
	}
	
	public static void StopCamera() {
		cameraSpeed = Vector3.zero;
	}
	
	public static bool PreClickObject(Camera camera, Vector3 pointerPosition) {
		// If a message is shown and not locked, it is dismissed instead of picking, and
		// targetObject is left as it was.
		if (GameContext.MessageManager.isShown  && !GameContext.MessageManager.isLocked) {
			GameContext.MessageManager.Stop();
		} else {
			
			Ray ray = camera.ScreenPointToRay(pointerPosition);
			RaycastHit[] hits = Physics.RaycastAll(ray);
			float aColor = 0;
			if (hits.Length > 0) {
				ArrayList hitsList = new ArrayList(hits);
				hitsList.Sort(orderZ);

				foreach(RaycastHit hit in hitsList) {
					GameObject hitObject = hit.collider.gameObject;
					if (hitObject != null) {
						
						// Layer 9 objects are taken on any hit. Layer 8 objects are taken only
						// where their texture's alpha at the hit point is 0.1 or more, and other
						// layers are passed over, so a transparent part lets a lower object be
						// chosen.
						if(hitObject.layer == 9) {
							targetObject = hitObject;
							break;
						}
						
						if (hitObject.layer != 8)
							continue;

						Texture2D curTexture = hitObject.renderer.sharedMaterial.mainTexture as Texture2D;
						aColor = curTexture.GetPixelBilinear(hit.textureCoord.x, hit.textureCoord.y).a;

						if (aColor >= 0.1f) {
							targetObject = hitObject;
							break;
						}        
					}             
				}  
			}
		}
		// Reports targetObject, which may still hold an earlier pick if this call chose nothing.
		return targetObject == null ? false : true;
	}
	
	public static void ClickObject(Camera camera, Vector3 pointerPosition) {
		if(targetObject != null) {
			Ray ray = camera.ScreenPointToRay(pointerPosition);
			RaycastHit[] hits = Physics.RaycastAll(ray);
			float aColor = 0;
			if (hits.Length > 0) {
				ArrayList hitsList = new ArrayList(hits);
				hitsList.Sort(orderZ);
				
				foreach(RaycastHit hit in hitsList) {
					GameObject hitObject = hit.collider.gameObject;
					
	                // The action runs only if the release ray still hits the object picked on
	                // press.
	                if (hitObject != null && hitObject == targetObject) {
						if(hitObject.layer == 9) {
							hitObject.GetComponent<Spawn>().PerformAction();
							break;
						}
	                    Texture2D curTexture = hitObject.renderer.sharedMaterial.mainTexture as Texture2D;
	                    aColor = curTexture.GetPixelBilinear(hit.textureCoord.x, hit.textureCoord.y).a;
	
	                    if (aColor >= 0.1f) {
	                        string id = SpritesUtils.GetObjectId (hitObject.name);
	                        ContextMenu.Show(new ActiveInteractionObject(id), pointerPosition);
	                        break;
	                    }                
	                }   
				}          
			}
		}
		// Cleared in every case, so each pick serves one release.
		targetObject = null;
	}
}
