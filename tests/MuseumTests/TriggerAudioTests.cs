/*
 * Walks a visitor between an information stand's trigger at the origin and a room trigger at z=20.
 * The stand must play only its active-language child, GR here, and each source must stop while the
 * visitor is in the other trigger, with the stand resuming on return.
 */
using UnityEngine;
using Xunit;

/// <summary>Audio that plays while the visitor stands in a trigger.</summary>
public class TriggerAudioTests : SceneTest
{
    [Fact]
    public void EnteringPlaysTheActiveLanguageLeavingPausesEnteringAgainResumes()
    {
        GameObject visitor = null;
        AudioSource greek = null, english = null, room = null;
        Load(() =>
        {
            visitor = MakeTarget("Visitor", new Vector3(0, 0, -10));
            var stand = MakeTarget("InformationStand", Vector3.zero, trigger: true);
            stand.AddComponent<PlayInformationStandAudioByLanguage>();
            greek = Make("GR", stand).AddComponent<AudioSource>();
            english = Make("EN", stand, active: false).AddComponent<AudioSource>();
            room = MakeTarget("Room", new Vector3(0, 0, 20), trigger: true).AddComponent<AudioSource>();
            room.gameObject.AddComponent<PlayAudioOnTriggetEnter>();
            // One shared clip of a minute (44100 samples a second times 60, mono) keeps every
            // source playing for the whole test, so a stopped source means a pause and not the end
            // of the clip.
            greek.clip = english.clip = room.clip = AudioClip.Create("description", 44100 * 60, 1, 44100, false);
        });

        visitor.transform.position = Vector3.zero;
        Engine.Run();
        Assert.True(greek.isPlaying);
        Assert.False(english.isPlaying);

        visitor.transform.position = new Vector3(0, 0, 20);
        Engine.Run();
        Assert.False(greek.isPlaying);
        Assert.True(room.isPlaying);

        visitor.transform.position = Vector3.zero;
        Engine.Run();
        Assert.True(greek.isPlaying);
        Assert.False(room.isPlaying);
    }
}
