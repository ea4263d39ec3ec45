/*
 * Builds one BaseSFX per SoundTrigger value. Each one gets its class and category from a default
 * description or from a per-trigger exception, and each category shares one AudioSource placed
 * under the given parent. Initialize must run first: it fills the exceptions, starts the loading
 * coroutine on the host behaviour and creates the pool pivot. When every trigger has loaded, all
 * categories are muted. Then the game-state handler is subscribed and run once for Building. Play,
 * PlayOnce, Toggle and Stop look up a trigger's sfx and forward the call to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using Object = UnityEngine.Object;
using IoC;
using Debug = UnityEngine.Debug;

namespace ru.albevex.orbix.settings
{
    using System;

    public class SoundManager : ISoundManager
    {
        #region Properties And Variables

        [Inject]
        public IContainer Container { private get; set; }

        [Inject]
        public IGameManager GameManager { private get; set; }

        [Inject]
        public IGameSettingsManager GameSettingsManager { private get; set; }

        [Inject]
        public IAudioSourcePool AudioSourcePool { private get; set; }

        /// <summary>
        /// The host behaviour. It runs every coroutine, and while it is inactive all playback
        /// requests are ignored.
        /// </summary>
        private MonoBehaviour applicationManager;
        private GameObject sourceParent;
        /// <summary>
        /// This is false, so sounds load from Resources; the file-based loader runs only when this
        /// is true.
        /// </summary>
        private bool useWWW = false;

        private float fadeTime = 0.5f;

        private Dictionary<SoundTrigger, BaseSFX> _audioSFXs;
        private Dictionary<SoundType, AudioSource> _sourceByType;

        public SoundSFXInformer SoundDefinitionDefault;

        /// <summary>
        /// Maps each play function to the BaseSFX subclass created for it. A play function missing
        /// from this map leaves its triggers without an sfx.
        /// </summary>
        private readonly Dictionary<PlayFunction, System.Type> _soundFunctionFactory = new Dictionary<PlayFunction, System.Type>()
        {
            {PlayFunction.Normal, typeof(SoundSFX)},
            {PlayFunction.OneShot, typeof(OneShotSFX)}
        };

        /// <summary>
        /// Per-trigger overrides of the default description; the first match for a trigger wins.
        /// </summary>
        public List<SoundSFXException> SoundDefinitionExceptions = new List<SoundSFXException>();

        private GameState oldGameState = GameState.ClanWarsMap;

        #endregion

        #region Common

        public void Initialize(GameObject audioSourceParent, MonoBehaviour applicationManager)
        {
            // By default, every trigger not listed below is a one-shot UI sound played through the
            // pool.
            SoundDefinitionDefault = new SoundSFXInformer()
            {
                PlayFunction = PlayFunction.OneShot,
                PlayType = PlayType.Normal,
                SoundType = SoundType.UI
            };

            // Planet music, planet ambience and battle music instead use the Normal function on
            // their category's looping source, with the RandomWithoutReplays play type.
            SoundDefinitionExceptions.Add(new SoundSFXException()
            {
                Trigger = SoundTrigger.Planet_Music_1,
                Informer = new SoundSFXInformer()
                {
                    PlayFunction = PlayFunction.Normal,
                    PlayType = PlayType.RandomWithoutReplays,
                    SoundType = SoundType.Music,
                }
            });


            SoundDefinitionExceptions.Add(new SoundSFXException()
            {
                Trigger = SoundTrigger.Planet_Background,
                Informer = new SoundSFXInformer()
                {
                    PlayFunction = PlayFunction.Normal,
                    PlayType = PlayType.RandomWithoutReplays,
                    SoundType = SoundType.Ambient,
                }
            });

            SoundDefinitionExceptions.Add(new SoundSFXException()
            {
                Trigger = SoundTrigger.Battle_Music,
                Informer = new SoundSFXInformer()
                {
                    PlayFunction = PlayFunction.Normal,
                    PlayType = PlayType.RandomWithoutReplays,
                    SoundType = SoundType.Music,
                }
            });

            sourceParent = audioSourceParent;

            this.applicationManager = applicationManager;
            
            // Unity runs the coroutine at once, up to its first wait. The callback subscribes to
            // state changes only after loading has finished, then starts the building-state
            // sounds.
            applicationManager.StartCoroutine(InitializeSounds(() =>
                {
                    GameManager.OnGameStateChanged += OnGameStateChanged;
                    OnGameStateChanged(GameState.Building);
                }));

            var poolPivot = new GameObject("AudioSourcesPool");
            poolPivot.transform.SetParent(sourceParent.transform);
            AudioSourcePool.Init(poolPivot);
        }

        private void OnGameStateChanged(GameState mode)
        {
            // Building stops galaxy and battle music and starts planet ambience and music. Attack
            // stops all four and starts battle music. Any other state changes nothing except the
            // stored state.
            switch (mode)
            {
                case GameState.Building:
                    Stop(SoundTrigger.Galaxy_Music);
                    Stop(SoundTrigger.Battle_Music);

                    Play(SoundTrigger.Planet_Background);
                    Play(SoundTrigger.Planet_Music_1);
                    break;

                case GameState.Attack:
                    Stop(SoundTrigger.Planet_Background);
                    Stop(SoundTrigger.Galaxy_Music);
                    Stop(SoundTrigger.Planet_Music_1);
                    Stop(SoundTrigger.Battle_Music);

                    Play(SoundTrigger.Battle_Music);
                    break;
            }

            oldGameState = mode;
        }

        private IEnumerator InitializeSounds(System.Action callback)
        {
            _sourceByType = new Dictionary<SoundType, AudioSource>();
            _audioSFXs = new Dictionary<SoundTrigger, BaseSFX>();

            // The counter starts at the number of trigger values and drops by one for None and for
            // each finished load. The coroutine waits until it reaches zero.
            var triggers = Enum.GetValues(typeof(SoundTrigger));

            var counter = triggers.Length;

            foreach (SoundTrigger trigger in triggers)
            {
                if (trigger == SoundTrigger.None)
                {
                    counter--;
                    continue;
                }

                SoundSFXException ex = SoundDefinitionExceptions.FirstOrDefault(fx => fx.Trigger == trigger);

                SoundSFXInformer def = (ex == null) ? SoundDefinitionDefault : ex.Informer;

                Type type;
                if (!_soundFunctionFactory.TryGetValue(def.PlayFunction, out type))
                    continue;

                var sfx = (BaseSFX) Activator.CreateInstance(type);

                // Injection comes before the sfx is configured and initialized, so injected
                // members such as the pool are set before it can play.
                Container.Inject<BaseSFX>(sfx);
                
                sfx.SoundType = def.SoundType;
                sfx.PlayType = def.PlayType;
                sfx.Trigger = trigger;

                AudioSource source;
                // The first trigger of each category creates that category's source. The source is
                // muted, looping, not set to play on awake, and disabled until SetState turns it
                // on.
                if(!_sourceByType.TryGetValue(sfx.SoundType, out source))
                {
                    GameObject gObj = new GameObject(string.Empty + sfx.SoundType);
                    gObj.transform.parent = sourceParent.transform;

                    source = gObj.AddComponent<AudioSource>();
                    source.volume = 0;
                    source.loop = true;
                    source.playOnAwake = false;
                    source.enabled = false;

                    _sourceByType.Add(sfx.SoundType, source);
                }

                if(useWWW)
                {
                    StartCoroutine(
                       LoadSoundWWW(sfx, source, () =>
                       {
                           counter--;
                       }));
                }
                else
                {
                    LoadSoundResources(sfx, source, () => counter--);
                }
                

                _audioSFXs.Add(trigger, sfx);
            }

            // Waits one frame at a time until every load callback has run. Resources loading calls
            // back at once, so in that case there is no wait.
            while(counter > 0)
            {
                yield return new WaitForEndOfFrame();
            }

            // All categories start muted and disabled; LoadState applies the user's settings when
            // it is called.
            SetState(SoundType.Ambient, false);
            SetState(SoundType.Music, false);
            SetState(SoundType.UI, false);

            callback.TryCall();
        }

        public void LoadState()
        {
            // Ambient follows the music setting, not the sound setting.
            SetState(SoundType.Ambient, GameSettingsManager.GetMusic());
            SetState(SoundType.Music, GameSettingsManager.GetMusic());
            SetState(SoundType.UI, GameSettingsManager.GetSound());
        }

        /// <summary>
        /// Turning a category on enables and plays its source, then raises the volume to 1. Turning
        /// it off sets the volume to zero, then stops and disables the source. SoundSFX checks that
        /// zero volume to keep a muted category silent. The category must already have a source.
        /// </summary>
        private void SetStateCoroutine(SoundType soundType, bool state)
        {
            AudioSource source = _sourceByType[soundType];

            if (state)
            {
                source.enabled = true;
                source.Play();
            }

            source.volume = state ? 1 : 0;

            if (!state)
            {
                source.Stop();
                source.enabled = false;
            }
        }

        private void LoadSoundResources(BaseSFX sfx, AudioSource source, System.Action callback)
        {
            List<AudioClip> clips = new List<AudioClip>();

            // Loads every clip in the Resources folder named after the trigger, for example
            // Sounds/Battle_Music. An empty folder gives an empty list.
            AudioClip[] clipsResources = Resources.LoadAll<AudioClip>("Sounds/" + sfx.Trigger);

            clips.AddRange(clipsResources);

            float volume = 1;

            // Only Attack_Unit_5 gets a lower base volume, 0.6; every other trigger uses 1.
            if (sfx.Trigger == SoundTrigger.Attack_Unit_5)
                volume = 0.6f;

            sfx.Initialize(this, source, clips, sourceParent, volume);

            callback.TryCall();
        }

        private void TriggerActionInternal(SoundTrigger soundTrigger, System.Action<BaseSFX> action)
        {
            // Requests are dropped while the host is inactive and None is ignored. An unknown
            // trigger is logged rather than thrown.
            if (!applicationManager.isActiveAndEnabled) return;

            if (soundTrigger == SoundTrigger.None)
                return;

            BaseSFX sfx;
            if (_audioSFXs.TryGetValue(soundTrigger, out sfx))
            {
                action.TryCall(sfx);
            }
            else
            {
                Debug.LogError(string.Format("[SoundManager] Can't find Trigger! {0}", soundTrigger));
            }
        }

        public void SetState(SoundType soundType, bool state)
        {
            SetStateCoroutine(soundType, state);
        }

        public void Play(SoundTrigger soundTrigger)
        {
            TriggerActionInternal(soundTrigger, sfx => sfx.Play());
        }

        /// <summary>
        /// The callback and allowMany are passed through to the sfx, which decides how overlapping
        /// plays are handled.
        /// </summary>
        public void PlayOnce(SoundTrigger soundTrigger, Action callback, bool allowMany)
        {
            TriggerActionInternal(soundTrigger, sfx => sfx.PlayOnce(callback, allowMany));
        }

        public void PlayOnce(SoundTrigger soundTrigger, bool allowMany = true)
        {
            TriggerActionInternal(soundTrigger, sfx => sfx.PlayOnce(null, allowMany));
        }

        public void Toggle(SoundTrigger soundTrigger)
        {
            TriggerActionInternal(soundTrigger, sfx => sfx.TogglePause());
        }

        public void Stop(SoundTrigger soundTrigger)
        {
            TriggerActionInternal(soundTrigger, sfx => sfx.ForceStop());
        }

        public void Dispose()
        {
            // Only asks Unity to release assets that nothing references; loaded sfx and their
            // clips stay in the dictionaries.
            Resources.UnloadUnusedAssets();
        }

        private IEnumerator LoadSoundWWW(BaseSFX sfx, AudioSource source, Action callback)
        {
            // Looks for a Sounds folder beside the data folder, with one subfolder per trigger
            // name.
            string path = Application.dataPath + "/../Sounds/" + sfx.Trigger;

            // A missing folder still reports completion, so the loading counter can reach zero,
            // but the sfx is never initialized.
            if (!Directory.Exists(path))
            {
                callback.TryCall();
                yield break;
            }

            List<AudioClip> clips = new List<AudioClip>();

            DirectoryInfo info = new DirectoryInfo(path);
            FileInfo[] fileInfo = info.GetFiles();
                
            foreach (FileInfo file in fileInfo)
            {
                // Each file is fetched through a file URL and awaited in turn, so the loads run
                // one after another.
                WWW www = new WWW("file://" + file.FullName);

                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    AudioClip clip = www.GetAudioClip();
                    // The clip name joins the trigger and the file name, for example
                    // Battle_Music[track.ogg].
                    clip.name = string.Format("{0}[{1}]", sfx.Trigger, file.Name);

                    clips.Add(clip);
                }
                else
                {
                    // Failed files are logged and skipped; the sfx still gets the clips that did
                    // load.
                    Debug.LogError(string.Format("[SoundManager] Unable load sound by Trigger: {0} :: {1}", sfx.Trigger, www.error));
                }

                www.Dispose();
            }

            sfx.Initialize(this, source, clips, sourceParent, 1);

            callback.TryCall();
        }

        /// <summary>
        /// Runs a coroutine on the host behaviour; the file-based loader is started through this.
        /// </summary>
        public void StartCoroutine(IEnumerator coroutine)
        {
            applicationManager.StartCoroutine(coroutine);
        }

        public void StopCoroutine(IEnumerator coroutine)
        {
            applicationManager.StopCoroutine(coroutine);
        }

        #endregion
    }
}
