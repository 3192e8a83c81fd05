/*
 * Adds an AudioSource at Start and plays the assigned clip once on each click of the required
 * Button.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class clickSoundScript : MonoBehaviour {

	public AudioClip sound;
	private Button button { get { return GetComponent<Button>(); } }
	private AudioSource source { get { return GetComponent<AudioSource> (); } }

	void Start () {

		// source calls GetComponent on every access, so it resolves only after this AddComponent.
		this.gameObject.AddComponent<AudioSource>();
		source.clip = sound;
		source.playOnAwake = false;

		button.onClick.AddListener (() => playSound ());
	}

	void playSound () {
		source.PlayOneShot (sound);
	}

}
