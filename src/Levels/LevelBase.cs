using Levels.Elements;
using Levels.Path;
using Triggers;
using UnityEngine;

namespace Levels
{
    // The level root: starts every element at the start position, times them during gameplay and ends the level.
    public class LevelBase : MonoBehaviour
    {
        [SerializeField]
        private LevelSettings levelSettings;

        private HeroBase hero;

        private PathController pathController;

        private bool paused;

        public HeroBase Hero
        {
            get
            {
                if (hero == null)
                {
                    hero = GetComponentInChildren<HeroBase>();
                }
                return hero;
            }
        }

        private void Awake()
        {
            LevelSettings.Current = levelSettings;
            GameController.Instance.OnGameStateChangedEvent += OnGameStateChanged;
        }

        private void OnDestroy()
        {
            GameController.Instance.OnGameStateChangedEvent -= OnGameStateChanged;
        }

        private void Start()
        {
            StartPosition startPosition = GetComponentInChildren<StartPosition>();
            pathController = GetComponentInChildren<PathController>();
            IElement[] elements = GetComponentsInChildren<IElement>();
            foreach (IElement element in elements)
            {
                element.InitElement(this);
            }
            foreach (IElement element in elements)
            {
                element.ResetElement();
            }
            foreach (IElement element in elements)
            {
                element.StartElement(startPosition.AudioTime);
            }
            foreach (Trigger trigger in GetComponentsInChildren<Trigger>())
            {
                trigger.Enabled = true;
            }
            Hero.transform.position = startPosition.HeroPos;
            startPosition.SetUpCamera();
            ScoreCounter.instance.ResetScore(pathController.PathTapCount);
            global::Utils.TimeController.instance.Play(startPosition.AudioTime);
            GameController.Instance.ChangeGameState(GameState.GAMEPLAY);
        }

        private void Update()
        {
            if (GameController.Instance.CurrentGameState != GameState.GAMEPLAY)
            {
                return;
            }
            global::Utils.TimeController.instance.Advance();
            float time = global::Utils.TimeController.instance.GamePlayTime;
            foreach (IElement element in GetComponentsInChildren<IElement>())
            {
                element.UpdateTime(time);
            }
            // an index past the end gives the last path part
            if (time > pathController.GetPathAtIndex(int.MaxValue).PathEndTime)
            {
                ScoreCounter.instance.LevelFinished(LevelSettings.Current);
                foreach (IElement element in GetComponentsInChildren<IElement>())
                {
                    element.StopElement();
                }
                global::Utils.TimeController.instance.Pause();
                GameController.Instance.ChangeGameState(GameState.PRE_GAME_OVER);
            }
        }

        public void NextLevel()
        {
            foreach (IElement element in GetComponentsInChildren<IElement>())
            {
                element.LevelExited();
            }
        }

        private void OnGameStateChanged(GameState state, params object[] args)
        {
            if (state == GameState.PAUSE && !paused)
            {
                paused = true;
                global::Utils.TimeController.instance.Pause();
                foreach (IElement element in GetComponentsInChildren<IElement>())
                {
                    element.LevelPaused();
                }
            }
            else if (state == GameState.GAMEPLAY && paused)
            {
                paused = false;
                global::Utils.TimeController.instance.Resume();
                foreach (IElement element in GetComponentsInChildren<IElement>())
                {
                    element.LevelResumed();
                }
            }
        }
    }
}
