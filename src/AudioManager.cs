using UnityEngine;

/// <summary>
/// Plays sounds and the background music through two AudioSource components. Sounds play only
/// while Commondata.game_sound is G.open, music only while Commondata.game_music is G.open.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	private AudioSource sound;
	private AudioSource music;
	private bool paused;

	private void Sources()
	{
		if (sound == null) {
			sound = gameObject.AddComponent<AudioSource>();
			music = gameObject.AddComponent<AudioSource>();
			music.loop = true;
		}
	}

	public void PlaySound(AudioClip clip)
	{
		Sources();
		if (Commondata.game_sound == G.open && clip != null) {
			sound.PlayOneShot(clip);
		}
	}

	/// <summary>
	/// Sets the music clip and starts it; with music off the clip is kept for UnpauseMusic.
	/// </summary>
	public void PlayMusic(AudioClip clip, float volume)
	{
		Sources();
		music.clip = clip;
		music.volume = volume;
		paused = false;
		if (Commondata.game_music == G.open && clip != null) {
			music.Play();
		} else {
			music.Stop();
		}
	}

	public void stopMusic()
	{
		Sources();
		paused = false;
		music.Stop();
	}

	public void PauseMusic()
	{
		Sources();
		if (music.isPlaying) {
			music.Pause();
			paused = true;
		}
	}

	/// <summary>
	/// Resumes paused music, or starts the current clip when music was stopped or never started
	/// (music switched back on).
	/// </summary>
	public void UnpauseMusic()
	{
		Sources();
		if (Commondata.game_music != G.open || music.clip == null) {
			return;
		}
		if (paused) {
			music.UnPause();
			paused = false;
		} else if (!music.isPlaying) {
			music.Play();
		}
	}
}
