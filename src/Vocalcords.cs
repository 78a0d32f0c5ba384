/*
 * Plays clips one-shot on the required AudioSource, which is fetched and set to no autoplay or
 * loop on the first Phonate call.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Vocalcords : MonoBehaviour {

	private AudioSource audioSource;

	/// <summary>
	/// Phonate the specified clip.
	/// </summary>
	/// <param name="clip">Clip.</param>
	public void Phonate(AudioClip clip) {
		if (audioSource == null) {
			audioSource = this.gameObject.GetComponent<AudioSource>();
			audioSource.playOnAwake = false;
			audioSource.loop = false;
		}
		audioSource.PlayOneShot(clip);
	}
}
