/*
 * Pulses a grey _TintColor on its renderer's material with alpha sin(t)/4, advancing six radians
 * per second.
 */
using UnityEngine;

public class Einsatzradius : MonoBehaviour {

	private Renderer einsatzradius_renderer;
	
	private float sincounter;
	
	void Awake()
	{
		einsatzradius_renderer = gameObject.GetComponent<Renderer>();
		sincounter = 0.0f;
	}
	
	void Update () 
	{
		float input = Mathf.Sin(sincounter);
		
		// The alpha ranges from -0.25 to 0.25.
		Color _color = new Color(0.25f, 0.25f, 0.25f, input / 4);
		einsatzradius_renderer.material.SetColor("_TintColor", _color);
		sincounter += 6.0f* Time.deltaTime % 360.0f;
	}
}
