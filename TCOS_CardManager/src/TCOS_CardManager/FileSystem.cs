using System;
using Startup;

namespace TCOS_CardManager
{
    /// <summary>
    /// The kind of a file's stream (Win32 stream id).
    /// </summary>
    public enum FileStreamType
    {
        AlternateDataStream = 4
    }

    /// <summary>
    /// The attributes of a file's stream (Win32 stream attributes).
    /// </summary>
    [Flags]
    public enum FileStreamAttributes
    {
        None = 0
    }

    /// <summary>
    /// Alternate data streams of a file by name ("file:stream" on NTFS).
    /// </summary>
    internal static class FileSystem
    {
        public static bool AlternateDataStreamExists(string file, string streamName)
        {
            return FileNative.Exists(FileNative.CombinePath(file, streamName));
        }

        public static bool DeleteAlternateDataStream(string file, string streamName)
        {
            return new AlternateDataStreamInfo(file, streamName, null, AlternateDataStreamExists(file, streamName)).Delete();
        }
    }
}
