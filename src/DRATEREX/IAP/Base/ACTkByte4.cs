/*
 * Four-byte counterpart of ACTkByte16, with the same field layout and warning suppression.
 */
using System;

namespace DRATEREX.IAP.Base
{
	//We need nested class with such fields
	#pragma warning disable 649
	#pragma warning disable 414

	[Serializable]
	public struct ACTkByte4
	{
		public byte b1;
		public byte b2;
		public byte b3;
		public byte b4;
	}
}
