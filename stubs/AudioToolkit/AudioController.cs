// Stand-in for the ClockStone Audio Toolkit (AudioController): not the toolkit's code; a device stand-in that keeps what plays and prints every call.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// No sound is made. Keeps the sounds playing by id (a one-shot sound counts as playing until stopped), the music
/// id, the category volumes and the pause flag; answers IsPlaying from them. Fades end at once.
/// </summary>
public class AudioController : MonoBehaviour
{
    // The audio configuration is not here; the ambient loops the game plays after setting the BGS volume form "BGS".
    private static readonly Dictionary<string, string> Categories = new Dictionary<string, string>
    {
        { "ambient_01", "BGS" }, { "ambient_02", "BGS" }, { "ambient_03", "BGS" },
    };

    private static readonly List<string> sounds = new List<string>();
    private static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

    /// <summary>Every id passed to Play or PlayMusic, in order (for tests).</summary>
    public static readonly List<string> Played = new List<string>();

    /// <summary>Sound ids playing now (not the music), in the order they started.</summary>
    public static IEnumerable<string> Playing { get { return sounds.ToArray(); } }

    /// <summary>The music id playing now, or null.</summary>
    public static string Music { get; private set; }

    /// <summary>True between PauseAll and UnpauseAll.</summary>
    public static bool Paused { get; private set; }

    /// <summary>Forgets everything (tests call it between runs).</summary>
    public static void ResetState()
    {
        sounds.Clear();
        categoryVolumes.Clear();
        Played.Clear();
        Music = null;
        Paused = false;
    }

    /// <summary>A category's volume as last set (1 when never set).</summary>
    public static float GetCategoryVolume(string category)
    {
        float v;
        return categoryVolumes.TryGetValue(category, out v) ? v : 1f;
    }

    public static void Play(string audioID)
    {
        Log("Play " + audioID);
        StartSound(audioID);
    }

    /// <summary>The game calls Play(id, true) once; the flag's meaning in its toolkit version is unknown, it is only printed.</summary>
    public static void Play(string audioID, bool flag)
    {
        Log("Play " + audioID + " " + flag);
        StartSound(audioID);
    }

    public static void PlayMusic(string audioID)
    {
        Log("PlayMusic " + audioID);
        Played.Add(audioID);
        Music = audioID;
    }

    public static void Stop(string audioID)
    {
        Log("Stop " + audioID);
        StopId(audioID);
    }

    public static void Stop(string audioID, float fadeOut)
    {
        Log("Stop " + audioID + " " + F(fadeOut));
        StopId(audioID);
    }

    public static void StopMusic()
    {
        Log("StopMusic");
        Music = null;
    }

    public static void StopMusic(float fadeOut)
    {
        Log("StopMusic " + F(fadeOut));
        Music = null;
    }

    public static void StopCategory(string category, float fadeOut)
    {
        Log("StopCategory " + category + " " + F(fadeOut));
        sounds.RemoveAll(id => CategoryOf(id) == category);
        if (Music != null && CategoryOf(Music) == category) Music = null;
    }

    public static void SetCategoryVolume(string category, float volume)
    {
        Log("SetCategoryVolume " + category + " " + F(volume));
        categoryVolumes[category] = volume;
    }

    public static void PauseAll()
    {
        Log("PauseAll");
        Paused = true;
    }

    public static void PauseAll(float fadeOut)
    {
        Log("PauseAll " + F(fadeOut));
        Paused = true;
    }

    public static void UnpauseAll()
    {
        Log("UnpauseAll");
        Paused = false;
    }

    public static void UnpauseAll(float fadeIn)
    {
        Log("UnpauseAll " + F(fadeIn));
        Paused = false;
    }

    /// <summary>True while the id plays as a sound or as the music.</summary>
    public static bool IsPlaying(string audioID)
    {
        return sounds.Contains(audioID) || (Music != null && Music == audioID);
    }

    private static void StartSound(string audioID)
    {
        Played.Add(audioID);
        if (!sounds.Contains(audioID)) sounds.Add(audioID);
    }

    private static void StopId(string audioID)
    {
        sounds.Remove(audioID);
        if (Music == audioID) Music = null;
    }

    private static string CategoryOf(string audioID)
    {
        string c;
        return audioID != null && Categories.TryGetValue(audioID, out c) ? c : null;
    }

    private static string F(float v) { return v.ToString(CultureInfo.InvariantCulture); }

    private static void Log(string message) { Debug.Log("[audio] " + message); }
}
