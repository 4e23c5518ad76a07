/*
 * Hands out logging delegates that point at Unity's Debug methods in debug builds and at an empty
 * method otherwise. Debug.isDebugBuild is true in the editor and in development builds, so release
 * players discard messages, warnings and errors alike.
 */
using UnityEngine;

//Class createt to switch off debugging info on release builds with code path removal
public class DebugUtils 
{
    //CONSTANTS

    private const bool enableLogging = true;

    //DELEGATES

    public delegate void LogFunction(object message);

    //PROPERTIES

    public static LogFunction Log
    {
        get
        {
            // The check runs on every access, and each access creates a new delegate.
            if (Debug.isDebugBuild)
            {
                return new LogFunction(Debug.Log);
            }
            return new LogFunction(DummyLog);
        }
    }

    public static LogFunction LogWarning
    {

        get
        {
            if (Debug.isDebugBuild)
            {
                return new LogFunction(Debug.LogWarning);
            }
            return new LogFunction(DummyLog);
        }
    }

    public static LogFunction LogError
    {

        get
        {
            if (Debug.isDebugBuild)
            {
                return new LogFunction(Debug.LogError);
            }
            return new LogFunction(DummyLog);
        }
    }

    private static void DummyLog (object message) {}
}
