using UnityEngine;

public class AudioManager : MonoBehaviour {

    public static AudioManager Instance
    {
        get;
        private set;
    }

    public AudioSource win;

    StorageManager storageManager;

    private void Awake()
    {
        Instance = this;
        storageManager = GetComponent<StorageManager>();
        SetSound(GetSound());
    }

    // The stat is SoundOff, so that a stat never set leaves the sound on.
    public void SetSound(bool on)
    {
        storageManager.SetStat("SoundOff", on ? 0 : 1);
        AudioListener.volume = on ? 1f : 0f;
    }

    public bool GetSound()
    {
        return storageManager.GetStat("SoundOff") == 0;
    }
}
