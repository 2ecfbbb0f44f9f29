/*
 * Drives the material's _Color red channel with a sine advancing five radians per second, at half
 * alpha.
 */
using UnityEngine;

public class ColorFlash: MonoBehaviour {

	private float counter = 0.0f;
	
	void Update () {
	
		float sinout = Mathf.Sin(counter);
		counter += 5.0f * Time.deltaTime % 360.0f;
		
		Color _color_mod = new Color(sinout , 0.0f, 0.0f, 0.5f);
	
		gameObject.renderer.material.SetColor("_Color", _color_mod);
	}
}
