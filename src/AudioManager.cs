/*
 * Plays music and sound effects through a static instance set in Awake; the integer fields are
 * indices into soundFX, passed to PlaySFX by callers.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;

	[Header("Global Music")]
	public AudioSource backgroundMusic;
	public AudioSource defeatMusic;
	public AudioSource winMusic;

	[Space]
	[Header("SFX")]
	public AudioSource[] soundFX;

	public int buffAttackSound = 5;
	public int buffHealthSound = 6;
	public int garbageCollectorSound = 12;
	public int ifSpellSound = 13;
	public int polymorphismSound = 15;
	[Space]
	public int onDeathDestroyAllSound = 14;
	public int artemisPullSound = 4;
	[Space]
	public int endTurnSound = 10;
	public int drawCardSound = 8;
	public int wrongMove = 20;


    void Awake()
	{
        instance = this;
    }

	void Start()
	{
		
	}
	
	void Update()
	{

	}

	public void PlayDefeat()
    {
		backgroundMusic.Stop();
		defeatMusic.Play();
    }

	public void PlayVictory()
    {
		backgroundMusic.Stop();
		winMusic.Play();
    }

    /// <summary>
    /// Stopping first restarts the clip from its start when it is already playing; an index outside
    /// soundFX throws.
    /// </summary>
    public void PlaySFX(int soundToPlay)
    {
        soundFX[soundToPlay].Stop();
        soundFX[soundToPlay].Play();
    }

}
