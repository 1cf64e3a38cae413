/*
 * One parsed note: start and end in ticks and in beats, plus pitch, velocity and channel.
 */
namespace Midi {
	using System;
	
	[Serializable()]
	public class MidiNote {
		
		public double position;
		
		public double endPosition;
		
		public double beatPosition;
		
		public double beatEndPosition;
		
		public Midi.MIDINoteIndex note;
		
		public int velocity;
		
		public int channel;
	}
}
