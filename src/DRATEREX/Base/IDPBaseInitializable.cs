/*
 * Contract for base components that need one explicit Initialize call.
 */
using UnityEngine;

namespace DRATEREX.Base
{
	public interface IDPBaseInitializable {
		void Initialize();
	}
}
