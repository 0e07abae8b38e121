/*
 * Keeps one persistent audio object: looping background music on its AudioSource, and one-shot
 * effects played through NGUITools. Effects are loaded by Resources path, cached per path and
 * throttled so the same path cannot replay within a short interval. Music volume is stored in
 * GameRunningData and treated as on or off around 0.5. Track changes either swap at once or fade
 * out, swap, then fade back in through coroutines on this instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

    /// <summary>
    /// Instance creates the object lazily. AddComponent runs Awake at once, which registers the
    /// instance and marks it to survive scene loads before the getter assigns it again.
    /// </summary>
    private static AudioManager m_pIns = null;
	public string currMusicPath = string.Empty;
	
	public static AudioManager Instance
	{
		get{
            if (m_pIns == null)
            {
                GameObject obj = new GameObject();
                obj.name = "Sound";
                AudioSource audio = obj.AddComponent<AudioSource>();
                audio.loop = true;
                audio.playOnAwake = false;
                audio.bypassReverbZones = true;

                m_pIns = obj.AddComponent<AudioManager>();
            }

			return m_pIns;
		}
	}

	public static string BackFilePath = "Sounds/UI/Common/Back";
    public static string SelectFilePath = "Sounds/UI/Common/Select";
	public static string GainGemsFilePath = "Sounds/UI/Shop/GainGems";
	public static string GainGoldFilePath = "Sounds/UI/Shop/GainGold";
	public static string SpendGoldFilePath = "Sounds/SpendGold";
	public static string SpendGemFilePath = "Sounds/UI/Shop/GainGems";
	public static string PowerAddFilePath = "Sounds/PowerAdd";
	public static string WeaponSwitchFilePath = "Sounds/WeaponSwitch";
	public static string EvoultionSuccessFilePath = "Sounds/UI/Equip/EvoultionSuccess";
	public static string EnhancedSuccessFilePath = "Sounds/UI/Equip/EnhancedSuccess";
	public static string BossDropGoldFilePath = "Music/BossDropGold";
	public static string EquipRoleFilePath = "Sounds/UI/Common/EquipRole";
	public static string BuyWeaponFilePath = "Sounds/UI/Common/BuyWeapon";
	public static string CloseDoorFilePath = "Sounds/CloseDoor";
	public static string LogoFilePath = "Sounds/06_Nurse_Sommer";
    public static string PlayFilePath = "Sounds/04_ZBro_SkillA";
	public static string GoldAddFilePath = "Sounds/GoldAdd";
	public static string ResurrectionFilePath = "Sounds/Resurrection";
	public static string MissionCompleteFilePath = "Sounds/MissionComplete";
	public static string MissionStartFilePath = "Sounds/MissionStart";
	public static string YouAreGreatFilePath = "Sounds/YouAreGreat";
	public static string warningFilePath = "Sounds/warning";
	public static string healFilePath = "Sounds/heal";
	public static string boomFilePath = "Sounds/boom";
	public static string NBombFilePath = "Sounds/NBomb";
	public static string GoFilePath = "Sounds/Go";
	public static string BossFilePath = "Music/Boss";
	public static string ExtraRewardFilePath = "Music/Battle4";
	
	public static string[] BattleBgMusicFilePath = new string[]{"Music/Battle2", "Music/Battle3", "Music/Battle4", "Music/Battle3",
		"Music/Battle2", "Music/Battle1"};
	public static string MenuBgMusicFilePath = "Music/Map";
	public static string LogoBgMusicFilePath = "Music/Logo";
	public static string SlotBgMusicFilePath = "Music/SlotMusic";
	public static string ShopBgMusicFilePath = "Music/Shop";
	public static string GameLoseFilePath = "Sounds/GameLose";
	public static string GameWinFilePath = "Sounds/GameWin";
	public static string EndSlotFilePath = "Sounds/SelectCard";
	public static string PickUpAmmoBoxFilePath = "Sounds/PickUpAmmoBox";

	public static string ExplosionFilePath = "Sounds/Zombies/Die/09_Explosion";

	public static string[] ComboFilePath = new string[]{"Sounds/Guide/Combo1", "Sounds/Guide/Combo1", "Sounds/Guide/Combo2", "Sounds/Guide/Combo3",
		"Sounds/Guide/Combo4", "Sounds/Guide/Combo5"};
	public static string WuXianFilePath = "Sounds/Guide/WuXian";
	public static string ZhenZuoFilePath = "Sounds/Guide/ZhenZuo";
	public static string GongXiFilePath = "Sounds/Guide/GongXi";
	public static string ChongHuoFilePath = "Sounds/Guide/ChongHuo";

	public static string FireFilePath = "Sounds/Fire";
	public static string Big_BoomFilePath = "Sounds/Mech/big_boom";
	public static string FighterFilePath = "Sounds/fighter";

    public static string shieldSoundFilePath = "Sounds/shield";
    public static string changeWeaponAmmoSound = "Sounds/WeaponReload";

    public static string BreakSound = "Sounds/Break";
    public static string HeroRoll = "Sounds/Heros/wind";

    public static string Breaking_NormalexplodeSoundFilePath = "Sounds/AnimationSound/Breaking_Normalexplode";
    /// <summary>
    /// A path that fails to load is cached as null, so later calls stay silent without loading
    /// again.
    /// </summary>
    private static Dictionary<string, AudioClip> AudioClipPool = new Dictionary<string, AudioClip>();
    private static Dictionary<string, float> LastSoundPlayTime = new Dictionary<string, float>();
 
	private void Awake()
	{
        // Any later copy destroys itself, so only the first instance remains.
        if (m_pIns != null)
        {
            if (m_pIns != this)
            {
                GameObject.Destroy(this.gameObject);
            }
        }
        else
        {
            m_pIns = this;
            DontDestroyOnLoad(gameObject);
        }
	}

	void Start()
	{
		// isMusicOn 0 mutes both channels and 1 restores both. Any other value keeps the stored
		// volumes, which are then applied to the music source.
		if (CallJavaManager.Instance.isMusicOn () == 0) {
			UpdateMusicVolume(0.0f);
			UpdateSoundVolume(0.0f);
		} else if (CallJavaManager.Instance.isMusicOn () == 1) {
			UpdateMusicVolume(1.0f);
			UpdateSoundVolume(1.0f);
		}

        audio.volume = GameRunningData.Instance.musicVolume;
	}

    public void UpdateMusicVolume(float _volume)
    {
		// The volume is stored before PlayMusic can run, because PlayMusic reads it and would
		// otherwise only set the clip.
		GameRunningData.Instance.musicVolume = _volume;

		if (audio == null) {
			return;
		}
		
		// Above 0.5 music resumes, or starts the logo track if no clip was ever set. At or below
		// 0.5 it pauses, though the lower volume is still applied.
		if(_volume > 0.5){
			if(audio.clip == null){
				PlayMusic(AudioManager.LogoBgMusicFilePath);
			}else{
				Play();
			}
		}else{
			StopMusic();
		}
		audio.volume = _volume;
        
    }

    public void UpdateSoundVolume(float _volume)
    {
		GameRunningData.Instance.soundVolume = _volume;
        // Effects go through NGUITools.PlaySound, which this volume governs.
        NGUITools.soundVolume = _volume;
    }

    private void Play()
    {
        if (!audio.isPlaying)
        {
            audio.Play();
        }
    }

	/// <summary>
	/// The delay runs as a coroutine on this instance, and the throttle is checked when the sound
	/// plays, not when it is scheduled.
	/// </summary>
	public void PlaySoundDelayTime(string filePath, float delayTime, float Interval = 0.1f){
		StartCoroutine(PlaySoundForDelayTime(filePath, delayTime, Interval));
	}

	IEnumerator PlaySoundForDelayTime(string filePath, float delayTime, float Interval){
		yield return new WaitForSeconds(delayTime);
		PlaySound(filePath, Interval);
	}

    public static void PlaySound(string filePath, float Interval = 0.1f)
    {
        if (string.IsNullOrEmpty(filePath)) return;

        AudioClip sound = null;
        // A path's first request is never throttled. Repeats are: with Interval 0.1 and a last
        // play at 5.00, a call at 5.05 is dropped, while one at 5.20 plays and becomes the new
        // mark.
        if (!AudioClipPool.TryGetValue(filePath, out sound))
        {
            sound = Resources.Load(filePath) as AudioClip;
            AudioClipPool.Add(filePath, sound);
        }
        else
        {
            if (Interval > Time.time - LastSoundPlayTime[filePath])
            {
                return;
            }
            LastSoundPlayTime.Remove(filePath);
        }
        LastSoundPlayTime.Add(filePath, Time.time);

        PlaySound(sound);
    }

    public static void PlaySound(AudioClip clip)
    {
        if (clip == null) return;

        NGUITools.PlaySound(clip);
    }
	
	public void StopMusic()
    {
        if (!audio.isPlaying)
        {
            return ;
        }

        // Pauses rather than stops, so Play resumes the track where it left off.
        audio.Pause();
    }

	private void setAudio(string filePath){
		// The clip is reloaded only when the path changes, but the path is recorded either way.
		if(!currMusicPath.Equals(filePath)){
			AudioClip bgMusic = Resources.Load(filePath) as AudioClip;
			audio.clip = bgMusic;
		}
		currMusicPath = filePath;
	}
	
	public void PlayMusic(string filePath, float musicFadeOutTime = 0f)
	{
		// With music off the clip is still swapped, so turning music on later plays the requested
		// track.
		if(GameRunningData.Instance.musicVolume < 0.5f){
			setAudio(filePath);
			return;
		}
		// Fade times below 0.1 s swap at once and force volume 1. Longer times first fade out the
		// current track when it is playing, so FadeAudio never gets a zero time from here.
		if (musicFadeOutTime < 0.1f)
		{
			setAudio(filePath);	
            audio.volume = 1;
			if(! audio.isPlaying)
				audio.Play();
		}
		else
		{
			if (audio.isPlaying)
				StartCoroutine(FadeAudio(0, musicFadeOutTime, () =>
			                       	{this.PlayMusicClip(filePath, musicFadeOutTime);}));
			else
				PlayMusicClip(filePath, musicFadeOutTime);
		}

	}
	
	void PlayMusicClip(string filePath, float musicFadeOutTime)
	{
		setAudio (filePath);
		// Starts silent and fades up to 1 over the same time used for the fade-out.
		audio.volume = 0;
		audio.Play ();
		StartCoroutine(FadeAudio(1, musicFadeOutTime));
	}
	
	IEnumerator FadeAudio(float volumeTo, float time, Action callback = null)
	{
		// Rate per second: fading from 1 to 0 over 2 s gives -0.5. The loop quits early while
		// timeScale is 0. The volume is then set exactly to the target before the callback runs,
		// so the next track starts only once the old one is silent.
		float speed = (volumeTo - audio.volume) / time;
		while (time > 0 && Time.timeScale != 0f)
		{
			audio.volume += speed * Time.deltaTime;
			yield return new WaitForFixedUpdate();
			
			time -= Time.deltaTime;
		}
		
		audio.volume = volumeTo;
		if (callback != null)
			callback();
	}
}
