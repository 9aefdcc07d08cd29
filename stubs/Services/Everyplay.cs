// Stand-in for the Everyplay plug-in (gameplay video recording and sharing), headless, for the host: it
// prints what it is told and keeps whether it is recording. Nothing is recorded.
using System;

public static class Everyplay
{
    private static bool recording;

    // The stand-in never reports ready-for-recording (the game's handler does nothing with it).
    public static event Action<bool> ReadyForRecording
    {
        add { }
        remove { }
    }

    public static event Action RecordingStopped;

    public static bool IsRecordingSupported()
    {
        return true;
    }

    public static bool IsRecording()
    {
        return recording;
    }

    public static void StartRecording()
    {
        recording = true;
        Console.WriteLine("[Everyplay] start recording");
    }

    public static void StopRecording()
    {
        recording = false;
        Console.WriteLine("[Everyplay] stop recording");
        RecordingStopped?.Invoke();
    }

    public static void SetMetadata(string key, object value)
    {
        Console.WriteLine("[Everyplay] metadata " + key + " = " + value);
    }

    public static void ShowSharingModal()
    {
        Console.WriteLine("[Everyplay] sharing");
    }
}
