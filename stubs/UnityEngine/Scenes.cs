// Stand-in for Unity's SceneManagement and Playables: the build's scene list and a timeline director's clock.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active;

        // Stand-in for the build settings' scene list: the host fills it.
        public static readonly List<string> BuildScenes = new List<string>();

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Closes the live scene; its content is the host's to build, as a scene file would.
        public static void LoadScene(string sceneName)
        {
            EngineLoop.Reset();
            active = new Scene { name = sceneName, buildIndex = BuildScenes.IndexOf(sceneName) };
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing,
    }

    public class PlayableDirector : Behaviour
    {
        public double time;

        public PlayState state { get; private set; }

        public void Play()
        {
            state = PlayState.Playing;
        }

        public void Pause()
        {
            state = PlayState.Paused;
        }

        public void Resume()
        {
            state = PlayState.Playing;
        }

        public void Stop()
        {
            state = PlayState.Paused;
            time = 0;
        }

        private void Update()
        {
            if (state == PlayState.Playing)
            {
                time += Time.deltaTime;
            }
        }
    }
}
