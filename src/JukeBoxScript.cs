using UnityEngine;

/// <summary>
/// The game's music player. The main menu starts it and it outlives scene changes, so a stage
/// reaches it through instance, which stays null when a stage is run on its own.
/// </summary>
public class JukeBoxScript : MonoBehaviour
{
	public static JukeBoxScript instance;

	public virtual void Awake()
	{
		instance = this;
	}

	// Plays and pauses the AudioSource on the same object.
	public virtual void Play()
	{
		GetComponent<AudioSource>().Play();
	}

	public virtual void Pause()
	{
		GetComponent<AudioSource>().Pause();
	}
}
