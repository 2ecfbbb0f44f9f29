/*
 * Each frame, sets the camera viewport rect so the picture keeps the targetWidth:targetHeight
 * ratio, centred, with bars top and bottom or left and right.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class CameraAspect : MonoBehaviour {
	private float targetAspect;
	public float targetWidth = 16.0f; //Change these as they are sort of arbitrary since you're dealing with a ratio
	public float targetHeight = 9.0f;
		
	void Start() {
		// Computed once in Start, so later edits to targetWidth or targetHeight have no effect at
		// runtime.
		targetAspect = targetWidth / targetHeight;
	}
		
	void LateUpdate() {
		float windowAspect = (float)Screen.width / (float)Screen.height;

		// Example: a 4:3 window with a 16:9 target gives 0.75, so height 0.75 and y 0.125; above
		// 1, the width shrinks instead.
		float scaleHeight = windowAspect / targetAspect;

		var rect = camera.rect;
		
		if(scaleHeight < 1.0f) {
			rect.x = 0f;
			rect.y = (1.0f - scaleHeight) / 2.0f;
			rect.width = 1.0f;
			rect.height = scaleHeight;
		} else {
			float scaleWidth = 1.0f / scaleHeight;
			
			rect.x = (1.0f - scaleWidth) / 2.0f;
			rect.y = 0.0f;
			rect.width = scaleWidth;
			rect.height = 1.0f;
		}
		
		camera.rect = rect;
	}
}
