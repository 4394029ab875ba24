/*
 * Plays sound effects and background music from AudioSource children of one object. Each sound's
 * prefab is loaded from Resources on first use and kept as a child named after its ID for reuse.
 * Effects are found on layer 21, played at a given pitch and deactivated when the clip ends; a
 * layer-22 effect first stops every layer-22 source. Background music is found on layer 20, and
 * the source last chosen is kept in currentBGM, which the stop, pause and resume methods act on.
 * The player's enableSE and enableBGM settings gate playback.
 */
using System.Collections;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    public static SoundManager instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;

                if (!_instance)
                {
                    GameObject container = new GameObject("SoundManager");
                    _instance = container.AddComponent<SoundManager>();
                }
            }

            return _instance;
        }
    }
    public AudioSource currentBGM;
    public string BGM_PATH = "Sounds/BGM/";
    public string SOUND_PATH = "Sounds/Effect/";

    public void Play(string soundID, bool isBGM = false, bool resetBGM = false, float pitch = 1)
    {
        if (!isBGM)
        {
            // With effects disabled, nothing is loaded or started.
            if (!DataManager.instance.playerInfo.enableSE)
            {
                return;
            }
            StartCoroutine(PlaySound(soundID, pitch));
        }
        else
        {
            PlayBGM(soundID, resetBGM, pitch);
        }
    }
    IEnumerator PlaySound(string soundID, float pitch)
    {
        // Inactive children are included because finished effects are deactivated and reused.
        Transform[] allChildren = GetComponentsInChildren<Transform>(true);

        Transform soundTransform = null;

        for (int i = 0; i < allChildren.Length; i++)
        {
            if (allChildren[i].name.Equals(soundID))
            {
                if (allChildren[i].gameObject.layer.Equals(21))
                {
                    soundTransform = allChildren[i];
                    break;
                }
            }
        }

        if (soundTransform != null)
        {
            if (!soundTransform.gameObject.activeInHierarchy)
            {
                soundTransform.gameObject.SetActive(true);
            }
        }
        else
        {
            // Renaming the clone drops Unity's (Clone) suffix so later lookups by soundID match.
            soundTransform = Instantiate(Resources.Load(SOUND_PATH + soundID) as GameObject).transform;
            soundTransform.SetParent(transform);
            soundTransform.name = soundID;
        }
        
        if (soundTransform.gameObject.layer.Equals(22))
        {
            foreach (Transform child in allChildren)
            {
                if (child.gameObject.layer.Equals(22))
                {
                    child.GetComponent<AudioSource>().Stop();
                }
            }
        }

        AudioSource targetAudioSource = soundTransform.GetComponent<AudioSource>();

        targetAudioSource.pitch = pitch;
        targetAudioSource.Stop();
        targetAudioSource.Play();
        // Waits for the clip's length in seconds divided by the pitch's magnitude; for example,
        // 88200 samples at 44100 Hz and pitch 2 give 1 second.
        yield return new WaitForSeconds((float)targetAudioSource.clip.samples / (float)targetAudioSource.clip.frequency / Mathf.Abs(pitch));
        soundTransform.gameObject.SetActive(false);
    }
    void PlayBGM(string soundID, bool resetBGM, float pitch)
    {
        // Only active children are searched here.
        Transform[] allChildren = GetComponentsInChildren<Transform>();

        Transform soundTransform = null;

        for (int i = 0; i < allChildren.Length; i++)
        {
            if (allChildren[i].name == soundID)
            {
                if (allChildren[i].gameObject.layer.Equals(20))
                {
                    soundTransform = allChildren[i];
                    break;
                }
            }
        }
        // The previous track is paused before any return, so an empty soundID just silences the
        // music.
        if (currentBGM != null)
        {
            currentBGM.Pause();
        }
        if (soundID == string.Empty)
        {
            return;
        }


        if (soundTransform != null)
        {
            // currentBGM is switched even when music is disabled, so a later ResumeBGM plays the
            // requested track.
            currentBGM = soundTransform.GetComponent<AudioSource>();
            currentBGM.pitch = pitch;

            if (!DataManager.instance.playerInfo.enableBGM)
            {
                return;
            }
            // Without resetBGM the track continues from where it was paused; with it, playback
            // restarts from the beginning.
            if (!resetBGM)
            {
                currentBGM.UnPause();
            }
            else
            {
                currentBGM.Stop();
                currentBGM.Play();
            }
        }
        else
        {
            soundTransform = Instantiate(Resources.Load(BGM_PATH + soundID) as GameObject).transform;
            soundTransform.SetParent(transform);
            soundTransform.name = soundID;
            currentBGM = soundTransform.GetComponent<AudioSource>();
            currentBGM.loop = true;
            if (!DataManager.instance.playerInfo.enableBGM)
            {
                return;
            }
            currentBGM.Play();
        }
    }
    public void StopSE()
    {
        AudioSource[] allChildren = GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < allChildren.Length; i++)
        {
            if (allChildren[i].gameObject.layer.Equals(21))
            {
                allChildren[i].Stop();
                // Only active layer-21 sources are found, and they are deactivated, ready for
                // reuse by PlaySound.
                allChildren[i].gameObject.SetActive(false);
            }
        }
    }
    public void StopBGM()
    {
        currentBGM.Stop();
    }
    public void ResumeBGM()
    {
        currentBGM.Play();
    }
    public void PauseBGM()
    {
        currentBGM.Pause();
    }

}
