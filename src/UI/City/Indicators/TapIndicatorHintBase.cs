using System.Collections.Generic;
using Levels.Path;
using UnityEngine;
using UnityEngine.UI;

namespace UI.City.Indicators
{
    // A tap indicator's hint for some path types, filling its image as the tap comes nearer.
    public class TapIndicatorHintBase : MonoBehaviour
    {
        [SerializeField]
        private List<PathType> pathTypes;

        [SerializeField]
        private Image progressImage;

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }

        public bool ValidFor(PathType pathType)
        {
            return pathTypes.Contains(pathType);
        }

        public void UpdateProgress(float progress)
        {
            progressImage.fillAmount = progress;
        }
    }
}
