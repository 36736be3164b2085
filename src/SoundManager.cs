/*
 * Plays game audio through one manager object that owns a growing pool of AudioSource components.
 * Each play call reuses the first idle source on that object or adds a new one, loads the clip
 * from Resources, and returns the source so callers can tween or stop it. Two static flags, read
 * from PlayerPrefs in Awake and changed by the Stop/Play toggles, decide whether one-shot effects
 * and looping background sources get a volume or 0. The loop flag on each source separates the two
 * groups for later stop, mute and pitch-reset calls. Sources can be kept by sound name in a shared
 * Hashtable.
 */
using UnityEngine;
using System.Collections;
using System;

public class SoundManager : MonoBehaviour {

    /// <summary>
    /// When true, the surviving instance is kept across scene loads, so its pooled sources and
    /// stored entries outlive the scene.
    /// </summary>
    public bool makePersistent = true;
    /// <summary>
    /// Static switches consulted at play time; the toggle methods change them and rewrite existing
    /// volumes, but nothing here writes them back to PlayerPrefs.
    /// </summary>
    static bool isBgsound;
    static bool isEffSound;
    /// <summary>
    /// Maps sound name to the source kept for it; whichever method stores first creates it, and
    /// assigning an existing name replaces the entry without stopping the earlier source.
    /// </summary>
    public static Hashtable StoredAudioSource;
    /// <summary>
    /// Set by the first Awake; every static method dereferences it, so calls made before that Awake
    /// throw.
    /// </summary>
    public static SoundManager Instance { get; private set; }
    /// <summary>
    /// Target of whichever volume or pitch tween was started last; both update callbacks write
    /// through it, so a newer tween call redirects an older one still running.
    /// </summary>
    static AudioSource tweenSource;

    void Awake()
    {
        // A second manager destroys itself and returns before reading prefs, leaving the first
        // instance's state untouched.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            
            return;
        }
        else
        {
            Instance = this;
        }

        if (makePersistent)
        {
            DontDestroyOnLoad(gameObject);
        }
        // GetString yields an empty string for a missing key, so a first run turns both channels
        // on; a value other than Y, N or empty leaves the static flag unchanged.
        string s=PlayerPrefs.GetString("BG_SOUND");
        string ef = PlayerPrefs.GetString("EFFECT_SOUND");
        if (s.Equals("Y") | s.Equals(""))
        {
            isBgsound = true;


        }
        else if (s.Equals("N"))
        {
            isBgsound = false;
        }
        if (ef.Equals("Y") | ef.Equals(""))
        {
            isEffSound = true;


        }
        else if (ef.Equals("N"))
        {
            isEffSound = false;
        }

      


    }
    void Start () {

    }

    void CheckAudioListener()
    {
        AudioListener[] list = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
        foreach (AudioListener al in list)
        {
            if (name.Equals(al.name))
            {

            }
        }
    }
  public static AudioSource  PlaySound(Sound sound)
    {
        // Takes the first source not currently playing, whatever it last played, and overwrites
        // its clip and loop flag; the pool grows by one component only when every source is busy.
        AudioSource[] asources = Instance.gameObject.GetComponents<AudioSource>();
        AudioSource source = null;
        foreach (AudioSource item in asources)
        {
            if (!item.isPlaying)
            {
                source = item;
                break;
            }
        }
        if (source == null)
        {
            source = Instance.gameObject.AddComponent<AudioSource>();
        }
        AudioClip clipToPlay = Resources.Load(sound.Attribute()) as AudioClip;
        source.clip = clipToPlay;
        source.mute = false;
        source.playOnAwake = false;
        source.loop = false;
        // Disabled effects still play, at volume 0, and stay non-looping so PlayEffectSound can
        // raise them later.
        if (isEffSound)
        {
            source.volume =  0.3f;
        }
        else
        {
            source.volume = 0;
        }

        source.pitch = 1;
        source.PlayDelayed(0);
        source.bypassEffects = false;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.minDistance = 0;
        source.maxDistance = 999999;
        source.Play();

        return source;
    }
    /// <summary>
    /// Same pooling as PlaySound, but the source loops, which puts it in the group that
    /// StopLoopingSound and the background toggles act on.
    /// </summary>
    public static AudioSource PlayBGSound(Sound sound)
    {
        AudioSource[] asources = Instance.gameObject.GetComponents<AudioSource>();
        AudioSource source = null;
        foreach (AudioSource item in asources)
        {
            if (!item.isPlaying)
            {
                source = item;
                break;
            }
        }
        if (source == null)
        {
            source = Instance.gameObject.AddComponent<AudioSource>();
        }
        AudioClip clipToPlay = Resources.Load(sound.Attribute()) as AudioClip;
        source.clip = clipToPlay;
        source.mute = false;
        source.playOnAwake = false;
        source.loop = true;
        if (isBgsound)
        {
            source.volume = 0.3f;
        }
        else
        {
            source.volume = 0;
        }

        source.pitch = 1;
        source.PlayDelayed(0);
        source.bypassEffects = false;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.minDistance = 0;
        source.maxDistance = 999999;
        source.Play();

        return source;
    }
    public static AudioSource PlaySoundRandomly(bool isNeedStoreAudioSource,params Sound[] sounds)
    {
        // Random.Range with ints excludes the upper bound, so with three sounds the index is 0, 1
        // or 2; an empty array throws here. The chosen name is saved only when storing, otherwise
        // the old key is cleared.
        Sound sound = sounds[UnityEngine.Random.Range(0, sounds.Length)];
        if (isNeedStoreAudioSource)
        {
            PlayerPrefs.SetString("StoredSoundName", sound.Name());

        }
        else
        {
            PlayerPrefs.DeleteKey("StoredSoundName");
        }

        // Goes through the looping background path, so the chosen sound repeats and follows the
        // background flag.
        return PlaySound(sound, isNeedStoreAudioSource);

       
    }
    public static void StoredSound(Sound sound)
    {
       
        // Prepares one silent looping source per name: an already stored name returns early,
        // otherwise a new component is always added without pool reuse.
        if (StoredAudioSource == null)
        {
            StoredAudioSource = new Hashtable();
        }
        if (StoredAudioSource.ContainsKey(sound.Name()))
        {
            return;
        }
        AudioSource source = Instance.gameObject.AddComponent<AudioSource>();
        AudioClip clipToPlay = Resources.Load(sound.Attribute()) as AudioClip;
        source.clip = clipToPlay;
        source.mute = false;
        source.playOnAwake = false;
        source.loop = true;
        source.volume = 0;
        source.pitch = 1;
        // Started at volume 0 so the source counts as playing and the idle search in the play
        // methods skips it; PlayBackGroundSound later raises it to 0.3 like any looping source.
        source.PlayDelayed(0);
        source.bypassEffects = false;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.minDistance = 0;
        source.maxDistance = 999999;
        StoredAudioSource[sound.Name()] = source;
    }
    public static AudioSource PlaySound(Sound sound, bool isNeedStoreAudioSource)
    {
        // This overload plays through PlayBGSound, so the source loops and uses the background
        // flag.
        AudioSource source = PlayBGSound(sound);
        if (isNeedStoreAudioSource)
        {
            if (StoredAudioSource == null)
            {
                StoredAudioSource = new Hashtable();
            }
            StoredAudioSource[sound.Name()] = source;
        }
        

        return source;
    }
    public static AudioSource PlaySVOSound(Sound sound, bool isNeedStoreAudioSource = false)
    {
        
        AudioSource source = PlaySound(sound);

        if (isEffSound)
        {
            source.volume = 0.3f;
        }
        else
        {
            source.volume = 0;
        }
        // Storing is optional here, unlike PlaySVOBGSound, where it is on by default.
        if (isNeedStoreAudioSource)
        {
            if (StoredAudioSource == null)
            {
                StoredAudioSource = new Hashtable();
            }
            StoredAudioSource[sound.Name()] = source;
        }

        return source;
    }
    public static AudioSource PlaySVOBGSound(Sound sound, bool isNeedStoreAudioSource = true)
    {

        AudioSource source = PlayBGSound(sound);
        // Background voice-over sits at 0.05 rather than 0.3; PlayBackGroundSound resets every
        // looping source to 0.3, so this lower level does not survive that toggle.
        if (isBgsound)
        {
            source.volume = 0.05f;
        }
        else
        {
            source.volume = 0;
        }
        if (isNeedStoreAudioSource)
        {
            if (StoredAudioSource == null)
            {
                StoredAudioSource = new Hashtable();
            }
            StoredAudioSource[sound.Name()] = source;
        }

        return source;
    }
    /// <summary>
    /// Stopped sources become idle and are reused by the next play call.
    /// </summary>
    public static void StopNoLoopingSound()
    {
        AudioSource[] asources = Instance.gameObject.GetComponents<AudioSource>();
       
        foreach (AudioSource item in asources)
        {
            if (!item.loop)
            {
                item.Stop();
             }
        }
        
    }

    /// <summary>
    /// Also stops stored sources, since they loop; their Hashtable entries remain.
    /// </summary>
    public static void StopLoopingSound()
    {
        AudioSource[] asources = Instance.gameObject.GetComponents<AudioSource>();

        foreach (AudioSource item in asources)
        {
            if (item.loop)
            {
                item.Stop();

            }
        }

    }

    public static void RetrunSoundPitch()
    {
        // One tween drives every looping source back to pitch 1 over 0.5 s; TweenPitchTo's shared
        // tweenSource would move only the last one.
        iTween.ValueTo(Instance.gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdatetarget", Instance.gameObject, "onupdate", "TweenLoopPitchUpdate", "time", 0.5f));
    }
    /// <summary>
    /// Each update moves every looping source the fraction theValue of the remaining way to 1, e.g.
    /// pitch 0.5 at theValue 0.5 becomes 0.75; when theValue reaches 1 the pitch lands exactly on
    /// 1.
    /// </summary>
    void TweenLoopPitchUpdate(float theValue)
    {
        AudioSource[] asources = GetComponents<AudioSource>();

        foreach (AudioSource item in asources)
        {
            if (item.loop)
            {
                item.pitch = Mathf.Lerp(item.pitch, 1, theValue);
            }
        }
    }
    /// <summary>
    /// Does nothing while background sound is off, so a muted source is not faded back up.
    /// </summary>
    public static void TweenVolumeTo(AudioSource source,float toValue,float time)
    {
        if (isBgsound)
        {
            tweenSource = source;
        
        iTween.ValueTo(Instance.gameObject, iTween.Hash("from", source.volume, "to", toValue, "onupdatetarget", Instance.gameObject, "onupdate", "TweenVolumeUpdate", "time", time));
        }
    }
    void TweenVolumeUpdate(float theValue)
    {
    
        tweenSource.volume = theValue;
    

    }
    /// <summary>
    /// Runs regardless of the audio flags and shares tweenSource with TweenVolumeTo.
    /// </summary>
    public static void TweenPitchTo(AudioSource source, float toValue, float time = 0f)
    {
        tweenSource = source;
        iTween.ValueTo(Instance.gameObject, iTween.Hash("from", source.pitch, "to", toValue, "onupdatetarget", Instance.gameObject, "onupdate", "TweenPitchUpdate", "time", time));
    }
    void TweenPitchUpdate(float theValue)
    {

        tweenSource.pitch = theValue;


    }
    /// <summary>
    /// Mutes rather than stops looping sources so they keep their playback position and can be
    /// raised again; the flag also silences later background plays.
    /// </summary>
    public static void StopBackGroundSound()
    {
        isBgsound = false;
        AudioSource[] asources = Instance.gameObject.GetComponents<AudioSource>();
        foreach (AudioSource item in asources)
        {
            if (item!=null && item.loop)
            {
              item.volume = 0;
            }
        }

    }
    public static void PlayBackGroundSound()
    {
        // Raises every looping source to 0.3, including silent StoredSound sources and 0.05
        // voice-over ones.
        isBgsound = true;
        AudioSource[] asources = Instance.gameObject.GetComponents<AudioSource>();
        foreach (AudioSource item in asources)
        {
            if (item != null && item.loop)
            {
                    item.volume = 0.3f;
            }
        }
       

    }
    /// <summary>
    /// Mutes non-looping sources on the manager and on child particle systems that carry their own
    /// AudioSource; sources elsewhere in the scene are untouched.
    /// </summary>
    public static void StopEffectSound()
    {
        isEffSound = false;
        AudioSource[] asources = Instance.gameObject.GetComponents<AudioSource>();
        foreach (AudioSource item in asources)
        {
            if (item != null && !item.loop)
            {
                item.volume = 0;
            }
        }
        ParticleSystem[] parts = Instance.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem part in parts)
        {
            if (part != null)
            {
                AudioSource source = part.GetComponent<AudioSource>();
                if (source != null)
                {
                    if (!source.loop)
                    {
                        source.volume = 0;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Restores 0.3 on the same set of non-looping sources that StopEffectSound mutes.
    /// </summary>
    public static void PlayEffectSound()
    {
        isEffSound = true;
        AudioSource[] asources = Instance.gameObject.GetComponents<AudioSource>();
        foreach (AudioSource item in asources)
        {
            if (item != null && !item.loop)
            {
                    item.volume = 0.3f;
            }
        }
        ParticleSystem[] parts = Instance.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem part in parts)
        {
            if (part != null)
            {
                AudioSource source = part.GetComponent<AudioSource>();
                if (source != null)
                {
                        if (!source.loop)
                        {
                            source.volume = 0.3f;
                        }
 
                }
            }
        }
    }
       
    }
