/*
 * Inspector settings: a line length (default 20), an offset (default 1) and a start Transform, all
 * read-only except StartPosition.
 */
using UnityEngine;

public class ArrangeGameobjects : MonoBehaviour {

	public int LineLength
	{ get { return lineLength; } }
	public float Offset 
	{ get { return offset; } }
	public Transform StartPosition;

	[SerializeField]
	private int lineLength = 20;
	[SerializeField]
	private float offset = 1;

}
