/*
 * Destroys its own GameObject lifeTime seconds after Start, through a delayed Invoke call.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class AutoDestroyer : MonoBehaviour
	{
		[SerializeField]
		private float lifeTime = 5f;

		void Start()
		{
			Invoke("DestroyGameObject", lifeTime);
		}

		void DestroyGameObject()
		{
			GameObject.Destroy(this.gameObject);
		}
	}
}
