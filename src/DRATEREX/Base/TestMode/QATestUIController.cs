/*
 * The QA test screen shown in test mode; Instance is set while one is in the scene.
 */
using UnityEngine;

namespace DRATEREX.Base.TestMode
{
	public class QATestUIController : MonoBehaviour
	{
		public static QATestUIController Instance { get; private set; }

		private void Awake()
		{
			Instance = this;
		}

		private void OnDestroy()
		{
			if (Instance == this)
				Instance = null;
		}
	}
}
