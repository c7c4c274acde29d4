/*
 * A group of sounds under a SoundPlayer with its own pool of audio sources; music lists follow the
 * music mute, the others the sound mute.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
	public class SoundList : MonoBehaviour
	{
		public SoundInfo[] sounds = new SoundInfo[0];
		public int poolSize = 4;
		public bool isMusic;

		List<AudioSource> sources = new List<AudioSource>();

		public void Initialize(int poolSize)
		{
			this.poolSize = poolSize;
			foreach (AudioSource source in sources)
			{
				Destroy(source.gameObject);
			}
			sources.Clear();
			for (int i = 0; i < poolSize; i++)
			{
				GameObject sourceObject = new GameObject(name + "_Source" + i);
				sourceObject.transform.SetParent(transform, false);
				AudioSource source = sourceObject.AddComponent<AudioSource>();
				source.playOnAwake = false;
				sources.Add(source);
			}
		}

		public SoundInfo GetSound(string soundName)
		{
			foreach (SoundInfo sound in sounds)
			{
				if (sound != null && sound.name == soundName)
				{
					return sound;
				}
			}
			return null;
		}

		public AudioSource GetFreeSource()
		{
			foreach (AudioSource source in sources)
			{
				if (!source.isPlaying)
				{
					return source;
				}
			}
			return null;
		}
	}
}
