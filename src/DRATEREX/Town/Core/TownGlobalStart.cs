/*
 * At startup, keeps the global event system alive across scene loads and initializes the global
 * manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

using DRATEREX.Base;
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.IAP;
using DRATEREX.Base.Language;
using DRATEREX.Base.Language.Services;
using DRATEREX.Base.TestMode;
using DRATEREX.CrossPromotion;
using DRATEREX.Deploy;
using DRATEREX.Starter2;

namespace DRATEREX.Town.Core
{
	public class TownGlobalStart : MonoBehaviour
	{
		/// <summary>
		/// Event system found in the DontDestroyOnLoad scenes.
		/// Will be used instead of the scene's own event system.
		/// </summary>
		[SerializeField] private EventSystem globalEventSystem;

		/// <summary>
		/// globalEventSystem must be assigned in the inspector; reading its gameObject when it is
		/// unassigned throws, and the global manager is then never initialized.
		/// </summary>
		private void Awake()
		{
			// setup event system
			DontDestroyOnLoad(globalEventSystem.gameObject);

			// setup global manager
			LinkerGameGlobalManager.Instance.Initialize();
		}
	}
}
