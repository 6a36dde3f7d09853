/*
 * Exposes itself as mm on Awake and forwards SetMusic to this object's AudioManager.StopAndStart.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager mm;
    void Awake()
    {
        mm = this;
    }


    public void SetMusic()
    {
        GetComponent<AudioManager>().StopAndStart();
    }

}
