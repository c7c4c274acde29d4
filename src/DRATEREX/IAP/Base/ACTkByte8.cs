/*
 * Eight-byte counterpart of ACTkByte16: eight public byte fields, b1 to b8, in a serializable
 * struct with the same warning suppression.
 */
using System;

namespace DRATEREX.IAP.Base
{
	//We need nested class with such fields 
	#pragma warning disable 649
	#pragma warning disable 414

	[Serializable]
	public struct ACTkByte8
	{
		public byte b1;
		public byte b2;
		public byte b3;
		public byte b4;
		public byte b5;
		public byte b6;
		public byte b7;
		public byte b8;
	}
}
