/*
 * Plays the clip stored at a sound id's index once. Nothing plays when sound is off or when the
 * clip or the AudioSource is missing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioClip[] sounds;
	
	public void PlaySound(SoundIds id) {
		int index = (int)id;
		if (!GameVar.GetSoundOn() || sounds == null || index >= sounds.Length || sounds[index] == null || audio == null) {
			return;
		}
		audio.PlayOneShot(sounds[index]);
	}
}
