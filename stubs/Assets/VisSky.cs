// Stand-in for the VisSky sky and clock asset, not the real thing: it keeps the clock and the
// weather fields that the game reads and writes, and draws no sky, clouds or contrails.
using UnityEngine;

public class VisSky : MonoBehaviour
{
	public int time_hour = 12;
	public int time_minutes = 0;
	// Game seconds per real second.
	public float time_speed = 1.0f;
	public float wind_xspeed = 0.0f;
	public float wind_zspeed = 0.0f;
	public int MAX_CLOUDS = 1000;
	public bool contrails_active = false;
	public bool dynamic_weather_change = false;

	// Seconds of the current minute, kept apart so the clock does not lose fractions.
	private float time_seconds = 0.0f;

	// The game calls these three by hand (MainCode), so they are not Unity messages.
	public void ViskyAwake()
	{
		time_seconds = 0.0f;
	}

	public void ViskyStart()
	{
		time_seconds = 0.0f;
	}

	public void ViskyUpdate()
	{
		time_seconds += Time.deltaTime * time_speed;
		while (time_seconds >= 60.0f)
		{
			time_seconds -= 60.0f;
			time_minutes++;
		}
		while (time_minutes >= 60)
		{
			time_minutes -= 60;
			time_hour++;
		}
		while (time_hour >= 24)
		{
			time_hour -= 24;
		}
	}
}
