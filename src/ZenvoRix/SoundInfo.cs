/*
 * A named sound: one of its clips is picked at random each time it plays.
 */
using System;
using UnityEngine;

namespace ZenvoRix
{
	[Serializable]
	public class SoundInfo
	{
		public string name;
		public AudioClip[] audioClips;
		public float volume = 1f;
		public bool loop;
	}
}
