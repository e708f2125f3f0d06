/*
 * Plays one-shot audio cues driven by GameManager's countdown. A random station clip plays at 7 s
 * left and a signal at 4 s. At zero, the "malaise" clip plays if the level is not won and
 * "attention" plays if it is won, and each cue has its own flag so it plays only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip attention;
    public List<AudioClip> gares;
    public AudioClip bastille;
    public AudioClip chatelet;
    public AudioClip laumiere;
    public AudioClip malaise;
    public AudioClip reuilly;
    public AudioClip stlazare;
    public AudioClip signal;
    public AudioClip terminus;

    GameManager gameManager;
    AudioSource audiosource;
    bool playSoundOnce = true;
    bool playSoundOnce2 = true;
    bool playSoundOnce3 = true;
    bool playSoundOnce4 = true;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        audiosource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // A random index is drawn every frame but used only on the frame the station cue plays.
        // gares needs at least one clip at that moment.
        int index = Random.Range(0,gares.Count);
        if(gameManager.TimeLeft <= 0 && gameManager.hasWon == false && playSoundOnce2==true){
        	audiosource.PlayOneShot(malaise, 0.9f);
        	playSoundOnce2 = !playSoundOnce2;
        }
        // Each threshold is checked on its own, so if TimeLeft starts at or below 7, the station
        // cue plays on the first frame.
        if (gameManager.TimeLeft <= 7 && playSoundOnce==true)
        {
        	audiosource.PlayOneShot(gares[index], 0.7f);
        	playSoundOnce = !playSoundOnce;
        }
        if (gameManager.TimeLeft <= 4 && playSoundOnce4==true)
        {
        	audiosource.PlayOneShot(signal, 0.7f);
        	playSoundOnce4 = !playSoundOnce4;
        }
        if(gameManager.TimeLeft <= 0 && gameManager.hasWon == true && playSoundOnce3==true){
        	audiosource.PlayOneShot(attention, 0.7f);
        	playSoundOnce3 = !playSoundOnce3;
        }

    }
}
