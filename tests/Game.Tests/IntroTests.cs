/*
 * Checks the intro scene. A key press fades the video plane and music out over about a second
 * before level 1 loads, while a movie that ends loads level 1 at once with the music still at full
 * volume.
 */
using UnityEngine;
using Xunit;

public class IntroTests
{
    /// <summary>Level 0 as the host loads it: Intro on "Main" with its music, the "VideoPlane", a blank movie of the given length.</summary>
    static AudioSource StartIntro(float movie)
    {
        Scene.Fresh();
        Scene.Make("VideoPlane", typeof(Renderer));
        GameObject main = Scene.Make("Main");
        main.active = false;
        main.AddComponent<AudioSource>();
        // The component is added while Main is inactive, so its intro texture is set before it
        // starts.
        main.AddComponent<Intro>().introTexture = Engine.Movie(movie);
        main.active = true;
        return main.GetComponent<AudioSource>();
    }

    [Fact]
    public void AKeyFadesPictureAndMusicOutBeforeTheMenuAndAMovieThatEndsLoadsItAtOnce()
    {
        AudioSource music = StartIntro(10);
        Material plane = GameObject.Find("VideoPlane").GetComponent<Renderer>().material;
        Scene.Run(30, 0.1f);
        Assert.Equal(1f, music.volume);
        Engine.SetKeys(KeyCode.Space);
        Scene.Run(1, 0.1f);
        Engine.SetKeys();
        Scene.Run(4, 0.1f);
        // The press frame plus four 0.1 frames halve the volume and plane colour, and no level
        // loads until the fade ends.
        Assert.Equal(0.5f, music.volume, 3);
        Assert.Equal(0.5f, plane.color.r, 3);
        Assert.Equal(0.5f, plane.color.a, 3);
        Assert.Equal(-1, Engine.LoadedLevel);
        Scene.Run(6, 0.1f);
        Assert.Equal(0f, music.volume);
        Assert.Equal(1, Engine.LoadedLevel);

        music = StartIntro(2);
        int frames = 0;
        for (; Engine.LoadedLevel < 0; frames++)
        {
            Assert.Equal(1f, music.volume);
            Scene.Run(1, 0.1f);
        }
        Assert.InRange(frames, 20, 22); // about two seconds
        Assert.Equal(0f, music.volume);
    }
}
