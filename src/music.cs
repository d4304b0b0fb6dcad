/*
 * Plays background music at a volume loaded from PlayerPrefs and saves that volume every five
 * seconds. It keeps a single copy of itself across scene loads by destroying itself when another
 * object tagged mp exists.
 */
using System.Collections;
using UnityEngine;

public class music : MonoBehaviour
{
    public float musicVolume;
    public AudioSource MusicPlayer;


    // Use this for initialization
    void Start()
    {
        musicVolume = PlayerPrefs.GetFloat("musicVolume");
        StartCoroutine(SaveVolumeRoutine());

        GameObject[] objs = GameObject.FindGameObjectsWithTag("mp");
        if (objs.Length == 1)
        {
            DontDestroyOnLoad(this.gameObject);
            
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
   
        // The volume is applied every frame, so values pushed into musicVolume by the menu slider
        // take effect at once.
        MusicPlayer.volume = musicVolume;
    }

    
    IEnumerator SaveVolumeRoutine(){
        while(true){ 
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
        Debug.Log("SavedMusic");
        yield return new WaitForSeconds(5);
        }

    }
}
