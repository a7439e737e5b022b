// Stand-in for the audio toolkit's AudioController: there are no clips, so each call prints what
// it plays or stops, and every clip has the same placeholder length.
using System;

public static class AudioController
{
    public static AudioObject Play(string audioID)
    {
        Console.WriteLine("sound " + audioID);
        return new AudioObject();
    }

    public static void PlayMusic(string audioID) { Console.WriteLine("music " + audioID); }

    public static bool StopMusic(float fadeOut)
    {
        Console.WriteLine("music stop");
        return true;
    }

    public static void Stop(string audioID, float fadeOut) { Console.WriteLine("sound stop " + audioID); }
}

public class AudioObject
{
    public float clipLength { get { return 1f; } }
}
