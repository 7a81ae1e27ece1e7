/*
 * Scene audio singleton that creates two AudioSources in Awake, one for one-shot sound effects and
 * one looping music track picked at random from _musics. Music starts at zero volume, and Update
 * fades it up toward _musicVolume. PlayerInfo's Sounds and Music flags gate playback.
 */
using UnityEngine;
using System;
using Game.Ship.Player;


namespace General.AudioManager
{
	public class AudioManager : MonoBehaviour
	{
		public static AudioManager Instance { get; private set; }
		public bool MusicState { get { return _musicSource != null && _musicSource.isPlaying; } }


		[SerializeField]
		private AudioClip[] _musics;

		private AudioSource _soundSource;
		private AudioSource _musicSource;
		[SerializeField]
		private float _musicVolume = 0.8f;


		private void Awake()
		{
			// Each Awake overwrites Instance, so the most recently woken manager is the one used.
			Instance = this;

			_soundSource = gameObject.AddComponent<AudioSource>();
			_musicSource = gameObject.AddComponent<AudioSource>();

			if (_musics != null && _musics.Length > 0)
			{
				_musicSource.volume = 0;
				_musicSource.loop = true;
				// The integer Random.Range excludes its upper bound, so the index runs from 0 to
				// Length−1.
				_musicSource.clip = _musics[UnityEngine.Random.Range(0, _musics.Length)];

                if(PlayerInfo.Instance.Music)
				{
				_musicSource.Play();

				}
			}
		}

		private void Update()
		{
			if (_musicSource.isPlaying && _musicSource.volume < _musicVolume)
				_musicSource.volume += 0.2f * Time.deltaTime;
		}



		public void PlaySound(AudioClip clip, float volume)
		{

			if (!PlayerInfo.Instance.Sounds)
				return;
			
			if (clip == null)
				return;

			// Volume is doubled, so PlaySound(clip, 0.5f) plays at scale 1.0.
			_soundSource?.PlayOneShot(clip, volume * 2);
		}

		public void SetMusicState(bool state)
		{
			if (_musicSource != null)
			{
				if (state)
					_musicSource.Play();
				else
					_musicSource.Stop();
			}
		}

        public void SetMusicVolume(float volume)
		{
			_musicSource.volume = volume;
		}

		public void PlayerMusic(AudioClip music)
		{
			if (PlayerInfo.Instance.Music)
			{
				// Reset to 0 so Update fades the new track in; when Music is off the call is
				// ignored and the clip stays unchanged.
				_musicSource.volume = 0f;

				_musicSource.clip = music;
				_musicSource.Play();
			}
		}
	}
}
