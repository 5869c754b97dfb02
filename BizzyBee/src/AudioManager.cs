/*
 * Loads and plays the game's sound effects and controls the volume and pausing of MediaPlayer
 * music. Every Play method goes through AddSound, which creates a one-shot SoundEffectInstance at
 * the current effects volume, starts it and queues it. Update disposes finished instances from the
 * head of that queue, and pausing, resuming and volume changes walk the same queue. The fixed
 * effects load in LoadContent. The bee buzz and flower voice sets load only when LoadBeeBuzzSounds
 * or LoadChooseStageFlowerVoices is called, and that call has to come before their Play methods
 * run.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion
namespace BizzyBee
{
	/// <summary>
	/// Basic class to handle All the sounds in our game
	/// </summary>
	public class AudioManager : DrawableGameComponent
    {
        #region Defines
        const float DefaultPitch = 0.0f;
        const float DefaultPan = 0.0f;     
        #endregion

        #region Members
        /// <summary>
        /// Volume Levels of the Audio System
        /// </summary>
        float _fXVolume;
        /// <summary>
        /// _fXVolume is passed to every instance AddSound starts, while _musicVolume only ever goes
        /// to MediaPlayer.Volume.
        /// </summary>
        float _musicVolume;

        // Petal Hit
        SoundEffect _petalHit;
        SoundEffect _flowerComplete;
        SoundEffect _stageComplete;
        SoundEffect _stageCompleteHighScore;
        SoundEffect _stigmaHit;
        SoundEffect _flowerReset;
        SoundEffect _powerUpHit;

        /// <summary>
        /// SoundEffect Queue
        /// </summary>
        SoundEffectInstance _effectInstance;
        /// <summary>
        /// Holds each instance started by AddSound in start order until Update disposes it; pause,
        /// resume and volume changes act only on instances still in here.
        /// </summary>
        Queue<SoundEffectInstance> _sounds;
        /// <summary>
        /// Set by PauseSounds and cleared only by ResumeAll, which does nothing while this is
        /// false.
        /// </summary>
        bool _bPaused;


        // List of Bee Buzzes
        private List<SoundEffect> _beeBuzzes;
        private List<SoundEffect> _flowerVoices;
        /// <summary>
        /// Index of the next flower voice to play; PlayFlowerVoice advances it and wraps it back to
        /// zero.
        /// </summary>
        int _lastSoundFlowerVoice;

        // filenames of the wav-files (in Content Project)

        string[] _soundFileNameBees = { "BuzzMenuItemSelect", "BuzzMenuItemNext" };
        string[] _soundFileNamesFlowerVoice = { "allright", "awesome", "booyaa", "excellentchoice", "nice", "ohyeah", "outstanding", "pickme", "spiffy", "ulala" };
        /// <summary>
        /// The values are indices into _beeBuzzes and follow the order of _soundFileNameBees, so 0
        /// plays "BuzzMenuItemSelect" and 1 plays "BuzzMenuItemNext"; reordering the array changes
        /// which sound each method plays.
        /// </summary>
        private enum BuzzSound { SelectedItem = 0, NextItem = 1}
        #endregion 
        #region Constructor 
        public AudioManager(BizzyBee theGame)
            : base(theGame)
        {
            _fXVolume = theGame.Options._fXLevel ;
            _musicVolume = theGame.Options._musicLevel;
            // 14 is only the starting capacity; the queue grows if more sounds are playing at
            // once.
            _sounds = new Queue<SoundEffectInstance>(14);
            MediaPlayer.Volume = _musicVolume;
            // Songs started through MediaPlayer loop until paused or replaced.
            MediaPlayer.IsRepeating = true;
            
        }
        protected override void LoadContent()
        {
            _petalHit = Game.Content.Load<SoundEffect>("Audio/FlowerHits/PetalHit");
            _flowerComplete = Game.Content.Load<SoundEffect>("Audio/FlowerHits/FlowerComplete");
            _stageComplete = Game.Content.Load<SoundEffect>("Audio/FlowerHits/StageComplete");
            _stageCompleteHighScore = Game.Content.Load<SoundEffect>("Audio/FlowerHits/StageCompleteHighScore");
            _stigmaHit = Game.Content.Load<SoundEffect>("Audio/FlowerHits/StigmaHit");
            _flowerReset = Game.Content.Load<SoundEffect>("Audio/FlowerHits/StigmaReset");
            _powerUpHit = Game.Content.Load<SoundEffect>("Audio/PowerUps/PowerUpHit");
            base.LoadContent();
        }
        #endregion

        #region Update
        public override void Update(GameTime gameTime)
        {
            // Removes only from the front and stops at the first instance that is not Stopped, so
            // a finished sound queued behind a still-playing or paused one waits for a later
            // frame.
            while (_sounds.Count > 0)
            {
                if (_sounds.Peek().State == SoundState.Stopped)
                {
                    _sounds.Dequeue().Dispose();
                }
                else
                {
                    break;
                }
            }

            base.Update(gameTime);
        }
  
        #endregion
        #region Misc 
        private void AddSound(SoundEffect sound, float volume, float pitch, float pan)
        {
            _effectInstance = sound.CreateInstance();
            _effectInstance.Pitch = MathHelper.Clamp(pitch, -1.0f, 1.0f);
            _effectInstance.Volume = MathHelper.Clamp(volume, 0, 1f);
            _effectInstance.Pan = MathHelper.Clamp(pan, -1.0f, 1.0f);
            // A non-looping instance eventually reaches Stopped, which is what lets Update dispose
            // it.
            _effectInstance.IsLooped = false;
            _effectInstance.Play();
            _sounds.Enqueue(_effectInstance);
        }
        #endregion
        #region Manage The Background Music
        public bool IsPaused 
        { 
            get { return _bPaused ; }
        }
        /// <summary>
        /// Pause All SoundEffectInstacnces
        /// </summary>
        public void PauseSounds()
        {
            _bPaused = true;
            foreach (SoundEffectInstance instance in _sounds)
            {
                if (instance.State == SoundState.Playing)
                    instance.Pause();
            }
        }
        /// <summary>
        /// Pause SoundEffectInstances and the music
        /// </summary>
        public void PauseAll()
        {
            this.PauseSounds();
            MediaPlayer.Pause();
        }
        /// <summary>
        /// Resume All SoundEffectInstancens
        /// </summary>
        public void ResumeAll()
        {
            // MediaPlayer.Resume runs here even when only PauseSounds set the flag, not PauseAll.
            if (_bPaused)
            {
                MediaPlayer.Resume();
                foreach (SoundEffectInstance instance in _sounds)
                {
                    // Only paused instances resume; anything queued after the pause was started
                    // playing and is left alone.
                    if (instance.State == SoundState.Paused)
                        instance.Resume();
                }
                _bPaused = false;
            }
        }
        #endregion 
        #region Misc 
        /// <summary>
        /// Update Audio Options 
        /// </summary>
        public void UpdateGameOptions(float fxVolume, float musicVolume)
        {
            _fXVolume = fxVolume;
            _musicVolume = musicVolume;
            MediaPlayer.Volume = _musicVolume;
            foreach (SoundEffectInstance instance in _sounds)
            {
                // Overwrites the volume of every queued instance, including stopped ones still
                // waiting for Update to dispose them.
                instance.Volume = _fXVolume;
            }
        }
        #endregion
        #region Play Sound Effects
        /// <summary>
        /// Plays the same effect as PlayFloweResetTimerReached, the one loaded from the StigmaReset
        /// asset.
        /// </summary>
        public void PlayFlowerReset()
        {
            AddSound(_flowerReset, _fXVolume, 0, 0);
        }
        public void PlayStigmaHit()
        {
            AddSound(_stigmaHit, _fXVolume, 0, 0);
        }
        public void PlayFloweResetTimerReached()
        {
            AddSound(_flowerReset, _fXVolume, 0, 0);
        }
        /// <summary>
        /// Picks the high-score variant of the stage-complete sound when NewHighScore is true.
        /// </summary>
        public void PlayStageComplete(bool NewHighScore)
        {
            if (NewHighScore)
            {
                AddSound(_stageCompleteHighScore, _fXVolume, 0, 0);
            }
            else
            {
                AddSound(_stageComplete, _fXVolume, 0, 0);
            }
        }
        public void PlayFlowerComplete()
        {
            AddSound(_flowerComplete, _fXVolume, 0, 0);
        }
        public void PlayPetalHit()
        {
            // Normal note
            AddSound(_petalHit, _fXVolume, 0, 0);

        }
        public void PlayPetalHit(int PetalCount)
        {
            // PetalCount is passed as pitch, which AddSound clamps to [-1, 1]: a count of 3 plays
            // at pitch 1.0, the same as a count of 1, and 0 plays at normal pitch.
            AddSound(_petalHit, _fXVolume, PetalCount, 0);
        }
        public void PlayPowerUpEffect(BeePowerUps activePowerUp)
        {
            AddSound(_powerUpHit, _fXVolume, 0, 0);
        }
        #endregion 
        #region Play Bee Buzz
        /// <summary>
        /// Load Buzzes for Playing while choosing a puzzle
        /// </summary>
        public void LoadBeeBuzzSounds()
        {
            // Each call replaces the list; a capacity of 2 matches the two entries in
            // _soundFileNameBees.
            _beeBuzzes = new List<SoundEffect>();
            _beeBuzzes.Clear();
            _beeBuzzes.TrimExcess();
            _beeBuzzes.Capacity = 2;
            SoundEffect soundEffect;
            foreach (string FileName in _soundFileNameBees)
            {
                soundEffect = Game.Content.Load<SoundEffect>("Audio/Bees/" + FileName);
                _beeBuzzes.Add(soundEffect);
            }
        }
        /// <summary>
        /// Load FlowerVoices for choose stage
        /// </summary>
        public void LoadChooseStageFlowerVoices()
        {
            _flowerVoices = new List<SoundEffect>();
            _flowerVoices.Clear();
            _flowerVoices.TrimExcess();
            _flowerVoices.Capacity = 10;
            SoundEffect soundEffect;
            foreach (string FileName in _soundFileNamesFlowerVoice)
            {
                soundEffect = Game.Content.Load<SoundEffect>("Audio/TalkingFlowers/" + FileName);
                _flowerVoices.Add(soundEffect);
            } 
            
        }
        public void PlayFlowerVoice()
        {
            // _flowerVoices is null until LoadChooseStageFlowerVoices has run.
            PlaySoundFromSoundSet(_flowerVoices, _lastSoundFlowerVoice);

            _lastSoundFlowerVoice ++;
            // With the ten loaded voices the index runs 0 to 9 and then returns to 0, so the
            // voices repeat in array order.
            if (_lastSoundFlowerVoice >= _flowerVoices.Count) { _lastSoundFlowerVoice = 0; }
        }

        /// <summary>
        /// Play Selected Menu Item from BuzzSet
        /// </summary>
        public void PlayBeeBuzzSelectedItem()
        {
            PlaySoundFromSoundSet(_beeBuzzes, (int)BuzzSound.SelectedItem);
        }
        /// <summary>
        /// Play Next Menu Item from BuzzSet
        /// </summary>
        public void PlayBeeBuzzNextItem()
        {
            PlaySoundFromSoundSet(_beeBuzzes, (int)BuzzSound.NextItem);
        }

        /// <summary>
        /// Play the Sound at the given Index from the Soundset
        /// </summary>
        private void PlaySoundFromSoundSet(List<SoundEffect> SoundSet, int SoundIndex)
        {
            // SoundIndex must be within the set's Count or the list indexer throws.
            AddSound(SoundSet[SoundIndex], _fXVolume, 0, 0);
        }
        /// <summary>
        /// Plays Random Sound from Soundset
        /// </summary>
        private void PlayRandomSoundFromSoundSet(List<SoundEffect> SoundSet)
        {
            // Picks the index from Capacity rather than Count; the upper bound is exclusive.
            int SoundIndex = AppMathHelper.RandomBetween(0, SoundSet.Capacity);
            AddSound(SoundSet[SoundIndex], _fXVolume, 0, 0); 
        }

        #endregion
        #region Dispose
        /// <summary>
        /// Disposes every SoundEffect in the given list but leaves the entries in the list.
        /// </summary>
        public void DisposeSounds(List<SoundEffect> Sounds)
        {
            foreach (SoundEffect sound in Sounds)
            {
                sound.Dispose();
            }
        }
        #endregion

        
    }
}
