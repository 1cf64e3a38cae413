/*
 * Keeps the score of the current level in a lazily created, process-wide instance and broadcasts
 * changes through events. ResetScore must run before play so that the maximum is known.
 * RegisterTap then adjusts the score for each judged tap, and LevelFinished turns score over
 * maximum into the level's stored progress.
 */
namespace Levels {
	
	public class ScoreCounter {
		
		private static ScoreCounter _instance;
		
		private int _score;
		
		private int _maxScore;
		
		private bool _levelCompleted;
		
		public static ScoreCounter instance {
			get {
				if ((_instance == null)) {
					_instance = new ScoreCounter();
				}
				return _instance;
			}
		}
		
		public event ScoreCounter.TapEvent OnTapEvent;
		
		public event ScoreCounter.ScoreChanged OnScoreChanged;
		
		public event ScoreCounter.LevelCompletedValueChangedEvent OnLevelCompletedValueChangedEvent;
		
		/// <summary>
		/// Late costs 1 point but never goes below 0. Good adds 1 and Perfect adds 2. Any other
		/// type leaves the score alone but still raises OnTapEvent.
		/// </summary>
		public void RegisterTap(TapType tapType, int inputIndex) {
			switch (tapType) {
				case TapType.Late:
					if ((this.Score > 0)) {
						this.Score = (this.Score - 1);
					}
					break;
				case TapType.Good:
					this.Score = (this.Score + 1);
					break;
				case TapType.Perfect:
					this.Score = (this.Score + 2);
					break;
			}
			if ((this.OnTapEvent != null)) {
				this.OnTapEvent(tapType, inputIndex);
			}
		}
		
		/// <summary>
		/// The maximum assumes every tap is Perfect: 10 taps give a maximum of 20, so a final score
		/// of 15 stores a progress of 0.75. A value of 0 makes that division yield NaN or infinity.
		/// </summary>
		public void ResetScore(int value) {
			this.LevelCompleted = false;
			this._maxScore = (value * 2);
			this.Score = 0;
		}
		
		public void LevelFinished(Levels.LevelSettings levelSettings) {
			this.LevelCompleted = true;
			levelSettings.Progress = ((float)(this._score) / this._maxScore);
		}
		
		public int Score {
			get {
				return this._score;
			}
			private set {
				this._score = value;
				if ((this.OnScoreChanged != null)) {
					this.OnScoreChanged(this._score, this._maxScore);
				}
			}
		}
		
		public bool LevelCompleted {
			get {
				return this._levelCompleted;
			}
			// Listeners hear only real changes, so setting the same value twice raises the event
			// once.
			private set {
				if ((value != this._levelCompleted)) {
					this._levelCompleted = value;
					if ((this.OnLevelCompletedValueChangedEvent != null)) {
						this.OnLevelCompletedValueChangedEvent(value);
					}
				}
			}
		}
		
		public delegate void LevelCompletedValueChangedEvent(bool flag);
		
		public delegate void ScoreChanged(int score, int maxScore);
		
		public delegate void TapEvent(TapType tapType, int inputIndex);
	}
}
