/*
 * Plays a sprite-sheet animation by moving the main texture's offset and scale across a grid of
 * frames, according to elapsed time.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class FrameAnimator : MonoBehaviour
	{
		[SerializeField]
		private Renderer renderer;

		[SerializeField]
		private int uvAnimationTileX = 4;

		[SerializeField]
		private int uvAnimationTileY = 5;

		[SerializeField]
		private float framesPerSecond = 10.0f;

		void Update()
		{
			int index = (int)(Time.time * framesPerSecond);
			index = index % (uvAnimationTileX * uvAnimationTileY);
	
			Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

			int uIndex = index % uvAnimationTileX;
			int vIndex = index / uvAnimationTileX;


			// V is flipped so frames run from the top row; with 4x5 tiles, index 6 gives u 2, v 1
			// and offset (0.5, 0.6).
			Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);
	
			renderer.material.SetTextureOffset ("_MainTex", offset);
			renderer.material.SetTextureScale ("_MainTex", size);
		}
	}
}
