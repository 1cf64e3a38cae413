/*
 * Parses a text dump of a MIDI file into tracks of notes. The header line gives ticks per beat, a
 * track line opens a new track, "On" lines start notes, "Off" lines finish the open note with the
 * same pitch, and the end lines close the track. Open notes are kept in a static table keyed only
 * by pitch, so it is shared by all readers and calls. Parsing uses int.Parse and double.Parse,
 * which throw on missing or malformed numbers.
 */
namespace Midi {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using UnityEngine;
	
	public class MF2TReader {
		
		private const string MFILE = "MFile";
		
		private const string TRKNAME = "MTrk";
		
		private const string TRKEND = "TrkEnd";
		
		private const string META_TRKEND = "Meta TrkEnd";
		
		private const string ONVAL = " On ";
		
		private const string OFFVAL = " Off ";
		
		private const string CHANNELVAL = "ch=";
		
		private const string NOTEVAL = "n=";
		
		private const string VELOCITYVAL = "v=";
		
		/// <summary>
		/// One entry per pitch: a second On for a pitch that is still open replaces the first, and
		/// the first never receives an end position.
		/// </summary>
		private static Dictionary<Midi.MIDINoteIndex, Midi.MidiNote> currentNotes = new Dictionary<Midi.MIDINoteIndex, Midi.MidiNote>();
		
		public MidiTrack[] Read(TextAsset txtAsset) {
			List<Midi.MidiTrack> retValue = new List<Midi.MidiTrack>();
			using (var sr = new System.IO.StreamReader(new MemoryStream(txtAsset.bytes))) {
				int ticksPerBeat = 0;
				bool trackOpened = false;
				while ((!sr.EndOfStream)) {
					string line = sr.ReadLine();
					string[] parts = line.Split(' ');
					int trackIndex = (retValue.Count - 1);
					if ((parts.Length > 0)) {
						if ((trackOpened == false)) {
							if ((parts[0] == MFILE)) {
								// The fourth space-separated token of the header must be the
								// ticks-per-beat integer.
								ticksPerBeat = int.Parse(parts[3]);
							}
							else {
								if (line.Contains(TRKNAME)) {
									trackOpened = true;
									string trackName = "Unknown";
									if ((parts.Length >= 4)) {
										trackName = parts[3].Replace("\"", string.Empty);
									}
									retValue.Add(new Midi.MidiTrack(trackName, ticksPerBeat));
									trackIndex = (retValue.Count - 1);
									retValue[trackIndex].OpenTrack();
								}
							}
						}
						else {
							if (line.Contains(ONVAL)) {
								Midi.MidiNote note = new Midi.MidiNote();
								note.position = double.Parse(parts[0]);
								// Converts the absolute tick into beats: tick 960 at 480 ticks per
								// beat gives beat 2.
								note.beatPosition = (note.position / ticksPerBeat);
								for (int i = 1; (i < parts.Length); i = (i + 1)) {
									if (parts[i].Contains(NOTEVAL)) {
										note.note = ((Midi.MIDINoteIndex)(int.Parse(parts[i].Replace(NOTEVAL, string.Empty))));
									}
									else {
										if (parts[i].Contains(VELOCITYVAL)) {
											note.velocity = int.Parse(parts[i].Replace(VELOCITYVAL, string.Empty));
										}
										else {
											if (parts[i].Contains(CHANNELVAL)) {
												note.channel = int.Parse(parts[i].Replace(CHANNELVAL, string.Empty));
											}
										}
									}
								}
								// The note is registered with the track now. The Off line later
								// fills in its end fields through this same object.
								if ((currentNotes.ContainsKey(note.note) == false)) {
									currentNotes.Add(note.note, note);
								}
								else {
									currentNotes[note.note] = note;
								}
								retValue[trackIndex].RegisterNote(note);
							}
							else {
								// Only checked when the line has no " On ", because that branch
								// comes first.
								if (line.Contains(OFFVAL)) {
									Midi.MIDINoteIndex noteIndex = Midi.MIDINoteIndex.A4;
									for (int i = 1; (i < parts.Length); i = (i + 1)) {
										if (parts[i].Contains(NOTEVAL)) {
											noteIndex = ((Midi.MIDINoteIndex)(int.Parse(parts[i].Replace(NOTEVAL, string.Empty))));
										}
									}
									// An Off line with no matching open note is ignored.
									if (currentNotes.ContainsKey(noteIndex)) {
										currentNotes[noteIndex].endPosition = double.Parse(parts[0]);
										currentNotes[noteIndex].beatEndPosition = (currentNotes[noteIndex].endPosition / ticksPerBeat);
										currentNotes.Remove(noteIndex);
									}
								}
								else {
									if (line.Contains(META_TRKEND)) {
										retValue[trackIndex].SetEndPos(double.Parse(parts[0]));
									}
									else {
										// Only a line that is exactly the end marker closes the
										// track. After that, lines are again checked for a new
										// track line.
										if ((line == TRKEND)) {
											trackOpened = false;
											retValue[trackIndex].CloseTrack();
										}
									}
								}
							}
						}
					}
				}
			}
			return retValue.ToArray();
		}
		
		public MidiTrack[] Read(string path) {
			return this.Read(Resources.Load<TextAsset>(path));
		}
	}
}
