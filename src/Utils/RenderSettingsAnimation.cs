using System;
using Levels;
using UnityEngine;

namespace Utils.RenderSettingsUtils
{
    // Animates render settings from the values they have when the animation starts toward targets;
    // a reset restores the values they had at the level's start.
    [Serializable]
    public abstract class RenderSettingsAnimationBase
    {
        public bool UseAnimation;

        public float duration;

        private float startTime;

        public void InitAnimation(LevelBase level)
        {
            KeepStartValues(true);
        }

        public void StartAnimation(float time)
        {
            startTime = time;
            KeepStartValues(false);
        }

        public void UpdateAnimation(float time)
        {
            Apply(duration > 0 ? Mathf.Clamp01((time - startTime) / duration) : 1);
        }

        public void ResetAnimation()
        {
            RestoreLevelStartValues();
        }

        protected abstract void KeepStartValues(bool levelStart);

        protected abstract void RestoreLevelStartValues();

        protected abstract void Apply(float progress);
    }

    [Serializable]
    public class RenderSettingsAmbientAnimation : RenderSettingsAnimationBase
    {
        public Color ambientLight;

        private Color startAmbientLight;

        private Color levelStartAmbientLight;

        protected override void KeepStartValues(bool levelStart)
        {
            startAmbientLight = RenderSettings.ambientLight;
            if (levelStart)
            {
                levelStartAmbientLight = startAmbientLight;
            }
        }

        protected override void RestoreLevelStartValues()
        {
            RenderSettings.ambientLight = levelStartAmbientLight;
        }

        protected override void Apply(float progress)
        {
            RenderSettings.ambientLight = Color.Lerp(startAmbientLight, ambientLight, progress);
        }
    }

    [Serializable]
    public class RenderSettingsFogAnimation : RenderSettingsAnimationBase
    {
        public Color fogColor;

        public float fogDensity;

        private Color startFogColor;

        private float startFogDensity;

        private Color levelStartFogColor;

        private float levelStartFogDensity;

        protected override void KeepStartValues(bool levelStart)
        {
            startFogColor = RenderSettings.fogColor;
            startFogDensity = RenderSettings.fogDensity;
            if (levelStart)
            {
                levelStartFogColor = startFogColor;
                levelStartFogDensity = startFogDensity;
            }
        }

        protected override void RestoreLevelStartValues()
        {
            RenderSettings.fogColor = levelStartFogColor;
            RenderSettings.fogDensity = levelStartFogDensity;
        }

        protected override void Apply(float progress)
        {
            RenderSettings.fogColor = Color.Lerp(startFogColor, fogColor, progress);
            RenderSettings.fogDensity = Mathf.Lerp(startFogDensity, fogDensity, progress);
        }
    }
}
