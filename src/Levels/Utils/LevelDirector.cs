/*
 * Drives a level's timeline and audio together as one level element. It looks up the required
 * PlayableDirector and a child AudioSources once, on first use, and sends start, stop, pause and
 * resume to both.
 */
namespace Levels.Utils {
	using Audio;
	using Levels;
	using Levels.Elements;
	using UnityEngine;
	using UnityEngine.Playables;
	
	[RequireComponent(typeof(UnityEngine.Playables.PlayableDirector))]
	public class LevelDirector : MonoBehaviour, IElement {
		
		public LevelSoundtrack _levelSoundtrack;
		
		private Audio.AudioSources _audioSources;
		
		private UnityEngine.Playables.PlayableDirector _director;
		
		private UnityEngine.Playables.PlayableDirector director {
			get {
				if ((this._director == null)) {
					this._director = this.GetComponent<UnityEngine.Playables.PlayableDirector>();
				}
				return this._director;
			}
		}
		
		private Audio.AudioSources audioSources {
			get {
				if ((this._audioSources == null)) {
					this._audioSources = this.GetComponentInChildren<Audio.AudioSources>();
				}
				return this._audioSources;
			}
		}
		
		/// <summary>
		/// Timeline position in seconds, read straight from the director.
		/// </summary>
		public double Time {
			get {
				return this.director.time;
			}
		}
		
		public void FadeOut(float duration, float endVolume, Audio.AudioSources.FadeCompleted OnCompleted) {
			this.audioSources.Fade(duration, endVolume, OnCompleted);
		}
		
		public void LevelPaused() {
			this.director.Pause();
			this.audioSources.Pause();
		}
		
		public void LevelResumed() {
			this.director.Resume();
			this.audioSources.UnPause();
		}
		
		/// <summary>
		/// Seeks the timeline before playing it. Volume is set back to 1 in case an earlier FadeOut
		/// lowered it, and the soundtrack starts from its beginning.
		/// </summary>
		public void StartElement(float time) {
			this.director.time = time;
			this.director.Play();
			this.audioSources.Volume = 1;
			this.audioSources.InitAudioTime();
			this._levelSoundtrack.PlaySoundtrack(0, 0F, 0F);
		}
		
		public void StopElement() {
			this.director.Stop();
			this.audioSources.Stop();
		}
		
		public void ResetElement() {
			
		}
		
		public void InitElement(LevelBase level) {
			
		}
		
		public void UpdateTime(float time) {
			if (this.director.isActiveAndEnabled) {
				
			}
		}
		
		public void LevelExited() {
			
		}
	}
}
