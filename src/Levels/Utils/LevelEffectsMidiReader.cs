/*
 * Turns a text MIDI asset into timed effect notes per channel and, during play, calls each
 * channel's registered handlers when the notes' start times pass. Notes are converted from beats
 * to seconds using BPM, then shifted by timeOffset. Every channel has a read cursor that only
 * moves forward as gameplay time grows; Restart rewinds all cursors. The static instance is set by
 * Init, either from Awake or from the first access, and is cleared again in OnDestroy.
 */
namespace Levels.Utils {
	using Midi;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class LevelEffectsMidiReader : MonoBehaviour {
		
		public TextAsset MidiFile;
		
		public float BPM;
		
		public float timeOffset;
		
		private static LevelEffectsMidiReader _instance;
		
		private Dictionary<int, List<Levels.Utils.LevelEffectsMidiReader.EffectNote>> effectNotes;
		
		private Dictionary<int, int> effectNotesIndexes;
		
		private List<int> channels;
		
		private bool inited;
		
		private Dictionary<int, LevelEffectsMidiReader.EffectNoteEvent> ChannelsEffectNoteEvent;
		
		/// <summary>
		/// On first access it searches the scene and initialises what it finds. Init's guard keeps
		/// a later Awake from reading the file again.
		/// </summary>
		public static LevelEffectsMidiReader instance {
			get {
				if ((_instance == null)) {
					_instance = GameObject.FindObjectOfType<LevelEffectsMidiReader>();
					_instance.Init();
				}
				return _instance;
			}
		}
		
		private event LevelEffectsMidiReader.EffectNoteEvent OnEffectNoteEvent;
		
		/// <summary>
		/// Several handlers for the same channel are chained into one multicast delegate. A new
		/// channel entry starts from the current OnEffectNoteEvent value.
		/// </summary>
		public void RegisterEvent(int channel, LevelEffectsMidiReader.EffectNoteEvent effectNoteEvent) {
			if ((ChannelsEffectNoteEvent == null)) {
				ChannelsEffectNoteEvent = new Dictionary<int, LevelEffectsMidiReader.EffectNoteEvent>();
			}
			if ((ChannelsEffectNoteEvent.ContainsKey(channel) == false)) {
				ChannelsEffectNoteEvent.Add(channel, OnEffectNoteEvent);
			}
			ChannelsEffectNoteEvent[channel] = (ChannelsEffectNoteEvent[channel] 
						+ effectNoteEvent);
		}
		
		public void ReadEffectsMidi() {
			// Converts BPM into seconds per beat: 120 BPM gives 1 / (120 / 60) = 0.5 seconds.
			ReadMidi((1F / (BPM / 60)));
		}
		
		/// <summary>
		/// Does nothing until at least one handler is registered. A cursor still advances on
		/// channels that have no handler, so their notes are skipped rather than queued.
		/// </summary>
		public void Update() {
			if ((global::Utils.TimeController.instance.IsPlaying 
						&& (ChannelsEffectNoteEvent != null))) {
				int channel = 0;
				int effectNotesIndex = 0;
				for (int i = 0; (i < channels.Count); i = (i + 1)) {
					channel = channels[i];
					effectNotesIndex = effectNotesIndexes[channel];
					if ((effectNotesIndex < effectNotes[channel].Count)) {
						Levels.Utils.LevelEffectsMidiReader.EffectNote effectNote = effectNotes[channel][effectNotesIndex];
						// Fires every note that has started since the last frame, so a slow frame
						// can deliver several notes at once. The comparison is strict: a note
						// exactly at the current time waits for the next frame.
						while ((global::Utils.TimeController.instance.GamePlayTime > effectNote.startTime)) {
							if (ChannelsEffectNoteEvent.ContainsKey(channel)) {
								ChannelsEffectNoteEvent[channel](effectNote);
							}
							effectNotesIndex = (effectNotesIndex + 1);
							if ((effectNotesIndex < effectNotes[channel].Count)) {
								effectNote = effectNotes[channel][effectNotesIndex];
							}
							else {
								break;
							}
						}
						effectNotesIndexes[channel] = effectNotesIndex;
					}
				}
			}
		}
		
		private void OnDestroy() {
			_instance = null;
			ChannelsEffectNoteEvent = null;
		}
		
		private void Awake() {
			Init();
		}
		
		/// <summary>
		/// Reads the file first so the cursor and channel tables can be built from the channels it
		/// found.
		/// </summary>
		private void Init() {
			if ((inited == false)) {
				_instance = this;
				this.ReadEffectsMidi();
				this.effectNotesIndexes = new Dictionary<int, int>();
				this.channels = new List<int>();
				foreach (System.Collections.Generic.KeyValuePair<int, List<Levels.Utils.LevelEffectsMidiReader.EffectNote>> kvp in effectNotes) {
					this.effectNotesIndexes.Add(kvp.Key, 0);
					if ((this.channels.Contains(kvp.Key) == false)) {
						this.channels.Add(kvp.Key);
					}
				}
				this.inited = true;
			}
		}
		
		public void Restart() {
			for (int i = 0; (i < this.channels.Count); i = (i + 1)) {
				this.effectNotesIndexes[this.channels[i]] = 0;
			}
		}
		
		private void ReadMidi(float beatLength) {
			this.effectNotes = new Dictionary<int, List<Levels.Utils.LevelEffectsMidiReader.EffectNote>>();
			Midi.MF2TReader reader = new MF2TReader();
			float startTime = 0F;
			float duration = 0F;
			if ((this.MidiFile != null)) {
				Midi.MidiTrack[] tracks = reader.Read(this.MidiFile);
				foreach (Midi.MidiTrack track in tracks) {
					foreach (Midi.MidiNote note in track.MidiNotes) {
						if ((this.effectNotes.ContainsKey(note.channel) == false)) {
							this.effectNotes.Add(note.channel, new List<Levels.Utils.LevelEffectsMidiReader.EffectNote>());
						}
						// With 0.5 seconds per beat, a note from beat 4 to beat 6 starts at 2
						// seconds and lasts 1 second, before timeOffset is added to the start.
						startTime = ((float)(note.beatPosition) * beatLength);
						duration = (((float)(note.beatEndPosition) * beatLength) - startTime);
						this.effectNotes[note.channel].Add(new Levels.Utils.LevelEffectsMidiReader.EffectNote {
							startTime = (startTime + this.timeOffset),
							duration = duration,
							note = note.note,
						});
					}
				}
			}
		}
		
		[Serializable()]
		public struct EffectNote {
			
			public float startTime;
			
			public float duration;
			
			public Midi.MIDINoteIndex note;
		}
		
		public delegate void EffectNoteEvent(LevelEffectsMidiReader.EffectNote effectNote);
	}
}
