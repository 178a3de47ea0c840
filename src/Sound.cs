/*
 * Persistent audio singleton: the first instance survives scene loads and later copies destroy
 * themselves at once. Start adds two AudioSources: one shared by the movement, death and
 * completion clips, so each call cuts off the last, and one fixed to the crank clip.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

	#region REFERENCES

	[SerializeField]private AudioClip playerMovementClip;
	[SerializeField]private AudioClip playerDeathClip;
	[SerializeField]private AudioClip puzzleCompleteClip;
	[SerializeField]private AudioClip crankClip;

	AudioSource playerMovement;
	AudioSource crank;
	#endregion

	[HideInInspector]public SoundSetting setting;
	public static Sound instance;

	void Awake(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			DestroyImmediate(gameObject);
		}
	}

	void Start(){
		InitPlayerSound();
	}


	#region INITIALIZED

	/// <summary>
	/// The sources exist only after Start, so the play methods rely on it having run.
	/// </summary>
	private void InitPlayerSound(){
		playerMovement = gameObject.AddComponent<AudioSource>();
		playerMovement.volume = 0.65f;

		crank = gameObject.AddComponent<AudioSource>();
		crank.clip = crankClip;
	}

	#endregion

	#region PUBLIC METHODS

	public void PlayerMovement(){
		playerMovement.clip = playerMovementClip;
		playerMovement.Play();
	}

	public void PlayerDeath(){
		playerMovement.clip = playerDeathClip;
		playerMovement.Play();
	}

	public void PuzzleComplete(){
		playerMovement.clip = puzzleCompleteClip;
		playerMovement.Play();
	}

	public void PlayCrank(){
		crank.Play();
	}

	#endregion

}
