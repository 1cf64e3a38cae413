using System;
using System.Collections.Generic;
using System.Linq;
using Levels.Utils;
using Midi;
using UnityEngine;
using Xunit;

public class MidiTests : GameTest
{
    private const string Text = "MFile 0 1 4\nMTrk\n0 On ch=1 n=60 v=90\n2 Off ch=1 n=60 v=0\n2 On ch=2 n=62 v=80\n4 On ch=1 n=64 v=70\n6 Off ch=1 n=64 v=0\n8 Meta TrkEnd\nTrkEnd\n";

    private static MidiTrack Track()
    {
        return new MF2TReader().Read(new TextAsset(Text))[0];
    }

    [Fact]
    public void Job9_ReadMidi_FromATextAssetAndFromResourcesIntoTracksOfNotes()
    {
        MidiTrack track = Track();
        Assert.Equal("Unknown", track.TrackName);
        Assert.Equal(new[] { 0.0, 0.5, 1.0 }, track.MidiNotes.Select(n => n.beatPosition));
        Assert.Equal(new[] { 60, 62, 64 }, track.MidiNotes.Select(n => (int)n.note));
        Assert.Equal(new[] { 1, 2, 1 }, track.MidiNotes.Select(n => n.channel));
        Assert.Equal(1.5, track.MidiNotes[2].beatEndPosition);
        Assert.Equal(2, track.MaxChannel);
        Assert.False(track.IsOpened);

        MidiTrack[] tracks = new MF2TReader().Read("Midi/CityEffects");
        Assert.Single(tracks);
        Assert.Equal(16, tracks[0].MidiNotes.Count);
    }

    [Fact]
    public void Job9_MidiTrackPlayback_SignalsEnabledChannelsLoopsAndCompletes()
    {
        MidiTrack track = Track();
        track.Loops = 1;
        track.ResetTrack();
        var signals = new List<int>();
        int loops = 0;
        track.OnMidiSygnalInvoked += (delay, midi, note) => signals.Add((int)note.note);
        track.OnLoopReached += midi => loops++;
        track.DisableChannel(2);
        Assert.False(track.ChannelState(2));
        track.OnTimeTick(0);
        Assert.Equal(64, (int)track.NextMidiNote.note);
        for (float beat = 0.25f; beat <= 4.5f; beat += 0.25f)
        {
            track.OnTimeTick(beat);
        }
        Assert.Equal(new[] { 60, 64, 60, 64 }, signals);
        Assert.Equal(1, loops);
        Assert.True(track.IsCompleted);

        track.EnableChannel(2);
        track.ResetTrack();
        Assert.False(track.IsCompleted);
        Assert.Equal(60, (int)track.NextMidiNote.note);
        track.On1_16Tick(0);
        Assert.Equal(0.5, track.BeatsToNextMidiSygnal);
        for (int tick = 0; tick < 8; tick++)
        {
            track.On1_16Tick(0);
        }
        Assert.Equal(new[] { 60, 64, 60, 64, 60, 62 }, signals);
    }

    [Fact]
    public void MidiTrack_RefusesToOpenTwiceCloseTwiceOrTakeNotesWhenClosed()
    {
        var track = new MidiTrack("Track", 96);
        Assert.Throws<Exception>(() => track.CloseTrack());
        Assert.Throws<Exception>(() => track.RegisterNote(new MidiNote()));
        track.OpenTrack();
        Assert.Throws<Exception>(() => track.OpenTrack());
        track.RegisterNote(new MidiNote { channel = 3 });
        Assert.True(track.ChannelState(3));
    }

    [Fact]
    public void Job10_LevelEffects_HandsEachChannelsTimedNotesToItsHandlersAndRestarts()
    {
        CityLevel city = CityLevel.Build();
        var notes = new List<float>();
        LevelEffectsMidiReader.instance.RegisterEvent(2, note => notes.Add(note.startTime));
        PlayUntil(1.6f);
        Assert.Equal(new[] { 0.5f, 1.5f }, notes);
        LevelEffectsMidiReader.instance.Restart();
        Steps(1);
        Assert.Equal(new[] { 0.5f, 1.5f, 0.5f, 1.5f }, notes);
    }

    [Fact]
    public void LevelEffects_TimeOffsetDelaysTheNotes()
    {
        CityLevel city = CityLevel.Build();
        LevelEffectsMidiReader reader = city.Level.GetComponentInChildren<LevelEffectsMidiReader>();
        reader.timeOffset = 0.25f;
        reader.BPM = 60;
        reader.ReadEffectsMidi();
        var notes = new List<float>();
        reader.RegisterEvent(1, note => notes.Add(note.startTime));
        PlayUntil(2.5f);
        Assert.Equal(new[] { 0.25f, 2.25f }, notes);
    }
}
