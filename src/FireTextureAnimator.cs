/*
 * Cycles this object's material texture through a list of frames, advancing a frame counter by
 * speed frames per second.
 */
using UnityEngine;

public class FireTextureAnimator : MonoBehaviour
{
    public float         speed;
    public Material      material;
    public Texture[]     textures;
    private float        frameTime;
    private Renderer   fireplane_renderer;

    void Awake ()
    {
        fireplane_renderer = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update ()
    {
        int texCount = textures.Length;
        if(texCount == 0) 
        { 
            return; 
        }
        
        // Main texture index
        frameTime += (Time.deltaTime * speed);
        // The integer part of the counter picks the frame, wrapped by the frame count. For
        // example, frameTime 7.4 with 3 textures shows textures[1]. Abs keeps the index
        // non-negative when speed is negative.
        fireplane_renderer.material.mainTexture = textures[(int)Mathf.Abs(frameTime) % texCount];
    }

}
