/*
 * Plays sounds by name from the SoundLists below it and hands out an id per playing sound, by
 * which it can be stopped (at once, or faded out over a time above zero), queried or re-pitched.
 * The mute switches are shared by all players and also reach the sounds already playing.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace ZenvoRix
{
	public class SoundPlayer : MonoBehaviour
	{
		class PlayingSound
		{
			public AudioSource source;
			public SoundList list;
			public string name;
		}

		/// <summary>
		/// Every initialized player that is not destroyed. The static mute switches walk this list
		/// so they reach sounds already playing; destroyed entries are dropped there as well as in
		/// OnDestroy.
		/// </summary>
		static readonly List<SoundPlayer> players = new List<SoundPlayer>();
		static bool soundsMuted;
		static bool musicMuted;

		SoundList[] lists = new SoundList[0];
		/// <summary>
		/// Maps each id handed out by Play to its source. An entry goes on Stop, or on Forget when
		/// its source is taken for a newer sound, so an id can outlive a sound that merely
		/// finished.
		/// </summary>
		readonly Dictionary<int, PlayingSound> playing = new Dictionary<int, PlayingSound>();
		/// <summary>
		/// Holds at most one fade per source, so a second Stop on a fading source kills the first
		/// fade before acting.
		/// </summary>
		readonly Dictionary<AudioSource, Tween> fades = new Dictionary<AudioSource, Tween>();
		/// <summary>
		/// Ids start at 1 and only grow, so -1, Play's failure value, never names a sound. Each
		/// player counts its own ids.
		/// </summary>
		int lastId;

		public static void ToggleSoundsMute(bool mute)
		{
			soundsMuted = mute;
			ApplyMute();
		}

		public static void ToggleMusicMute(bool mute)
		{
			musicMuted = mute;
			ApplyMute();
		}

		static void ApplyMute()
		{
			players.RemoveAll(player => player == null);
			foreach (SoundPlayer player in players)
			{
				foreach (PlayingSound sound in player.playing.Values)
				{
					sound.source.mute = sound.list.isMusic ? musicMuted : soundsMuted;
				}
			}
		}

		public virtual void Initialize()
		{
			// Stops first because SoundList.Initialize destroys the old sources that the current
			// ids still point to.
			StopAll();
			lists = GetComponentsInChildren<SoundList>(true);
			foreach (SoundList list in lists)
			{
				list.Initialize(list.poolSize);
			}
			if (!players.Contains(this))
			{
				players.Add(this);
			}
		}

		public int Play(string soundName, Transform parent = null)
		{
			foreach (SoundList list in lists)
			{
				SoundInfo sound = list.GetSound(soundName);
				if (sound == null)
				{
					continue;
				}

				AudioSource source = list.GetFreeSource();
				// Only the first list holding the name is tried. If every source in its pool is
				// playing, or the sound has no clips, Play gives -1 without looking at later
				// lists.
				if (source == null || sound.audioClips == null || sound.audioClips.Length == 0)
				{
					return -1;
				}

				Forget(source);
				// The int Random.Range excludes its upper bound, so with 3 clips the index is 0, 1
				// or 2.
				source.clip = sound.audioClips[Random.Range(0, sound.audioClips.Length)];
				source.volume = sound.volume;
				source.loop = sound.loop;
				source.pitch = 1f;
				source.mute = list.isMusic ? musicMuted : soundsMuted;
				if (parent != null)
				{
					source.transform.position = parent.position;
				}
				source.Play();

				lastId++;
				playing[lastId] = new PlayingSound { source = source, list = list, name = soundName };
				return lastId;
			}

			Debug.LogWarning("SoundPlayer " + name + ": no sound named " + soundName);
			return -1;
		}

		public void Stop(int soundId, float fadeTime = 0f)
		{
			PlayingSound sound;
			if (playing.TryGetValue(soundId, out sound))
			{
				playing.Remove(soundId);
				StopSource(sound.source, fadeTime);
			}
		}

		public void Stop(string soundName, float fadeTime = 0f)
		{
			foreach (int soundId in FindIds(soundName))
			{
				Stop(soundId, fadeTime);
			}
		}

		public void StopAll()
		{
			// Copies the keys first, because Stop removes entries from playing while it is walked.
			foreach (int soundId in new List<int>(playing.Keys))
			{
				Stop(soundId);
			}
		}

		public bool IsSoundPlaying(int soundId)
		{
			PlayingSound sound;
			// Gives false for an unknown id and also for a sound whose source has finished but not
			// yet been reused.
			return playing.TryGetValue(soundId, out sound) && sound.source.isPlaying;
		}

		public bool IsSoundPlaying(string soundName)
		{
			foreach (int soundId in FindIds(soundName))
			{
				if (IsSoundPlaying(soundId))
				{
					return true;
				}
			}
			return false;
		}

		public void SetPitch(int soundId, float pitch)
		{
			PlayingSound sound;
			if (playing.TryGetValue(soundId, out sound))
			{
				sound.source.pitch = pitch;
			}
		}

		List<int> FindIds(string soundName)
		{
			List<int> ids = new List<int>();
			foreach (KeyValuePair<int, PlayingSound> pair in playing)
			{
				if (pair.Value.name == soundName)
				{
					ids.Add(pair.Key);
				}
			}
			return ids;
		}

		// A source taken for a new sound no longer answers for the id it had before.
		void Forget(AudioSource source)
		{
			foreach (KeyValuePair<int, PlayingSound> pair in playing)
			{
				if (pair.Value.source == source)
				{
					playing.Remove(pair.Key);
					return;
				}
			}
		}

		void StopSource(AudioSource source, float fadeTime)
		{
			Tween fade;
			if (fades.TryGetValue(source, out fade))
			{
				fade.Kill();
				fades.Remove(source);
			}
			if (fadeTime <= 0f)
			{
				source.Stop();
				return;
			}
			// Fades from the current volume to zero and leaves it there; Play sets the volume
			// again when the source is reused.
			fades[source] = DOTween.To(volume => source.volume = volume, source.volume, 0f, fadeTime).OnComplete(() =>
			{
				fades.Remove(source);
				source.Stop();
			});
		}

		void OnDestroy()
		{
			players.Remove(this);
		}
	}
}
