using System;
using Levels;
using UnityEngine;

namespace Utils.RenderSettingsUtils
{
    // Animates render settings from the values they had at the level's start toward targets.
    [Serializable]
    public abstract class RenderSettingsAnimationBase
    {
        public bool UseAnimation;

        public float duration;

        private float startTime;

        public void InitAnimation(LevelBase level)
        {
            KeepStartValues();
        }

        public void StartAnimation(float time)
        {
            startTime = time;
        }

        public void UpdateAnimation(float time)
        {
            Apply(duration > 0 ? Mathf.Clamp01((time - startTime) / duration) : 1);
        }

        public void ResetAnimation()
        {
            Apply(0);
        }

        protected abstract void KeepStartValues();

        protected abstract void Apply(float progress);
    }

    [Serializable]
    public class RenderSettingsAmbientAnimation : RenderSettingsAnimationBase
    {
        public Color ambientLight;

        private Color startAmbientLight;

        protected override void KeepStartValues()
        {
            startAmbientLight = RenderSettings.ambientLight;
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

        protected override void KeepStartValues()
        {
            startFogColor = RenderSettings.fogColor;
            startFogDensity = RenderSettings.fogDensity;
        }

        protected override void Apply(float progress)
        {
            RenderSettings.fogColor = Color.Lerp(startFogColor, fogColor, progress);
            RenderSettings.fogDensity = Mathf.Lerp(startFogDensity, fogDensity, progress);
        }
    }
}
