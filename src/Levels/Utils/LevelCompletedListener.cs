/*
 * Mirrors the score counter's level-completed flag into two inspector events, one for completed
 * and one for not completed.
 */
namespace Levels.Utils {
	using UnityEngine;
	using UnityEngine.Events;
	
	public class LevelCompletedListener : MonoBehaviour {
		
		public UnityEngine.Events.UnityEvent LevelCompleted;
		
		public UnityEngine.Events.UnityEvent LevelNotCompleted;
		
		/// <summary>
		/// Fires once right away with the current flag, so the listener is correct even when it is
		/// enabled after the flag changed.
		/// </summary>
		private void OnEnable() {
			Levels.ScoreCounter.instance.OnLevelCompletedValueChangedEvent += this.LevelCompletedValueChanged;
			this.LevelCompletedValueChanged(Levels.ScoreCounter.instance.LevelCompleted);
		}
		
		private void OnDisable() {
			Levels.ScoreCounter.instance.OnLevelCompletedValueChangedEvent -= this.LevelCompletedValueChanged;
		}
		
		private void LevelCompletedValueChanged(bool flag) {
			if (flag) {
				if ((LevelCompleted != null)) {
					LevelCompleted.Invoke();
				}
			}
			else {
				if ((LevelNotCompleted != null)) {
					LevelNotCompleted.Invoke();
				}
			}
		}
	}
}
