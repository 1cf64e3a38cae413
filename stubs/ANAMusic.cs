// Stand-in for the ANAMusic Android native audio plug-in (a device service): no sound is made.
// It reads each WAV file's header for its duration and keeps a play position that advances with
// Time.realtimeSinceStartup while the track plays.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ANAMusic
{
    private class Track
    {
        public int duration;

        public float position;

        public float playStartedAt;

        public bool playing;

        public bool looping;
    }

    private static readonly Dictionary<int, Track> tracks = new Dictionary<int, Track>();

    private static int nextId = 1;

    // The id of the loaded file under Application.streamingAssetsPath, or -1 when it cannot be read.
    public static int load(string audioPath, bool usePersistentDataPath, bool loadAsync, Action<int> loadedCallback, bool playInBackground)
    {
        int id = -1;
        try
        {
            using (var reader = new BinaryReader(File.OpenRead(Path.Combine(Application.streamingAssetsPath, audioPath))))
            {
                int byteRate = 0;
                reader.ReadBytes(12);
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    string chunk = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (chunk == "fmt ")
                    {
                        reader.ReadBytes(8);
                        byteRate = reader.ReadInt32();
                        reader.ReadBytes(size - 12);
                    }
                    else if (chunk == "data")
                    {
                        id = nextId++;
                        tracks[id] = new Track { duration = (int)(size * 1000L / byteRate) };
                        break;
                    }
                    else
                    {
                        reader.ReadBytes(size);
                    }
                }
            }
        }
        catch (IOException)
        {
        }
        if (loadedCallback != null)
        {
            loadedCallback(id);
        }
        return id;
    }

    public static int getDuration(int id)
    {
        return tracks.TryGetValue(id, out Track track) ? track.duration : 0;
    }

    public static int getCurrentPosition(int id)
    {
        if (!tracks.TryGetValue(id, out Track track))
        {
            return 0;
        }
        if (track.playing)
        {
            float position = track.position + (Time.realtimeSinceStartup - track.playStartedAt) * 1000f;
            if (track.looping && track.duration > 0)
            {
                position %= track.duration;
            }
            else if (position >= track.duration)
            {
                track.position = track.duration;
                track.playing = false;
                return track.duration;
            }
            return (int)position;
        }
        return (int)track.position;
    }

    public static void play(int id)
    {
        if (tracks.TryGetValue(id, out Track track) && !track.playing)
        {
            if (track.position >= track.duration)
            {
                track.position = 0;
            }
            track.playStartedAt = Time.realtimeSinceStartup;
            track.playing = true;
        }
    }

    public static void pause(int id)
    {
        if (tracks.TryGetValue(id, out Track track))
        {
            track.position = getCurrentPosition(id);
            track.playing = false;
        }
    }

    public static void seekTo(int id, int position)
    {
        if (tracks.TryGetValue(id, out Track track))
        {
            track.position = Mathf.Clamp(position, 0, track.duration);
            track.playStartedAt = Time.realtimeSinceStartup;
        }
    }

    public static void setVolume(int id, float volume)
    {
    }

    public static void setLooping(int id, bool looping)
    {
        if (tracks.TryGetValue(id, out Track track))
        {
            track.position = getCurrentPosition(id);
            track.playStartedAt = Time.realtimeSinceStartup;
            track.looping = looping;
        }
    }

    public static void setPlayInBackground(int id, bool playInBackground)
    {
    }

    public static void release(int id)
    {
        tracks.Remove(id);
    }
}
