// Stand-in for Unity's player loop, Time and Input. EngineLoop is not Unity API: it is how a host
// (the example, the tests) plays frames, and Input.SetMouse is how it presses the mouse or a touch.
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // One frame: time, Start once, triggers, Update, coroutines, LateUpdate, OnGUI.
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.Advance();
            Behaviour[] live = Component.all.OfType<Behaviour>().ToArray();
            foreach (Behaviour behaviour in live)
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Messages.Send(behaviour, "Start");
                }
            }
            Physics.SendTriggerEnters();
            Send(live, "Update");
            foreach (MonoBehaviour behaviour in live.OfType<MonoBehaviour>())
            {
                if (!behaviour.IsDestroyed && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.RunCoroutines();
                }
            }
            Send(live, "LateUpdate");
            Send(live, "OnGUI");
        }

        // Destroys every live object, as closing the scene does.
        public static void Reset()
        {
            foreach (GameObject gameObject in GameObject.all.ToArray())
            {
                if (!gameObject.persistent && gameObject.transform.parent == null)
                {
                    Object.DestroyImmediate(gameObject);
                }
            }
        }

        private static void Send(Behaviour[] live, string message)
        {
            foreach (Behaviour behaviour in live)
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    Messages.Send(behaviour, message);
                }
            }
        }
    }

    public static class Time
    {
        internal static int frameCount;

        public static float deltaTime { get; private set; }

        public static float smoothDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static float timeScale { get; set; } = 1;

        internal static void Advance(float realDeltaTime)
        {
            frameCount++;
            realtimeSinceStartup += realDeltaTime;
            deltaTime = realDeltaTime * timeScale;
            smoothDeltaTime = deltaTime;
            time += deltaTime;
        }
    }

    public static class Input
    {
        private static bool pressed;

        private static bool wasPressed;

        private static bool nextPressed;

        private static Vector3 nextPosition;

        public static Vector3 mousePosition { get; private set; }

        // Stand-in call: the mouse button 0 (or a touch) as the next frame sees it.
        public static void SetMouse(bool pressed, Vector3 position)
        {
            nextPressed = pressed;
            nextPosition = position;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed && !wasPressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !pressed && wasPressed;
        }

        internal static void Advance()
        {
            wasPressed = pressed;
            pressed = nextPressed;
            mousePosition = nextPosition;
        }
    }
}
