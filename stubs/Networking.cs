// Stand-in for the engine API: the web request that reads an audio file, written for this
// project's scripts. Nothing is played.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        internal readonly string path;
        internal byte[] data;

        // The uri without "file://".
        internal UnityWebRequest(string uri)
        {
            path = uri.Substring("file://".Length);
        }

        // Reads the file at once; a missing file leaves no data.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (File.Exists(path))
                data = File.ReadAllBytes(path);
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose()
        {
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri);
        }
    }

    public static class DownloadHandlerAudioClip
    {
        // A clip named after the file, holding its bytes; null when nothing was read.
        public static AudioClip GetContent(UnityWebRequest www)
        {
            if (www.data == null)
                return null;
            return new AudioClip(Path.GetFileNameWithoutExtension(www.path), www.data);
        }
    }
}
