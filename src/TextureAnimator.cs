/*
 * Cycles a material's main texture through textures at speed frames per second, wrapping at the
 * end of the array.
 */
using UnityEngine;


public class TextureAnimator : MonoBehaviour
{	
	float frameTime = 0;
	public float speed;
	public Material material;
	public Texture[] textures;
	
	
	void Update ()
	{	
		int framecount = textures.Length;
		if (framecount == 0) {
			return;
		}
		
		frameTime += Time.deltaTime*speed;
		material.mainTexture = textures[(int) Mathf.Abs(frameTime) % framecount];
	}
}
