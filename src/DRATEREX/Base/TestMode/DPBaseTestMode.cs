/*
 * The framework's test mode: off in a store build until a tester turns it on; kept in the prefs.
 */
using System;
using UnityEngine;

namespace DRATEREX.Base.TestMode
{
	public class DPBaseTestMode
	{
		private const string TEST_MODE_KEY = "DPBaseTestMode";

		public event Action<bool> OnTestModeToggled;

		private static DPBaseTestMode instance;

		public static DPBaseTestMode Instance
		{
			get
			{
				if (instance == null)
					instance = new DPBaseTestMode();
				return instance;
			}
		}

		public bool IsEnabled { get; private set; }

		public void Initialize()
		{
			IsEnabled = PlayerPrefs.GetInt(TEST_MODE_KEY, 0) != 0;
		}

		public void Toggle(bool enabled)
		{
			IsEnabled = enabled;
			PlayerPrefs.SetInt(TEST_MODE_KEY, enabled ? 1 : 0);
			PlayerPrefs.Save();
			if (OnTestModeToggled != null)
				OnTestModeToggled(enabled);
		}
	}
}
