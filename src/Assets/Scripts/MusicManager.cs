/*
 * Creates one music object with an AudioSource the first time GetInstance is called, keeps it
 * across scene loads, and turns looping playback on or off.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	private static MusicManager instance;
	
	public static MusicManager GetInstance() {
		if (instance == null) {
			GameObject musicObject = new GameObject("MusicManager");
			musicObject.AddComponent<AudioSource>();
			instance = musicObject.AddComponent<MusicManager>();
			DontDestroyOnLoad(musicObject);
		}
		return instance;
	}
	
	public void SetMusicOn(bool musicOn) {
		if (musicOn) {
			audio.loop = true;
			// Music that is already playing is not restarted.
			if (!audio.isPlaying) {
				audio.Play();
			}
		} else {
			audio.Stop();
		}
	}
}
