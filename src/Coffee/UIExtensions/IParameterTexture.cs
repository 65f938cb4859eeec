/*
 * Declares a contract with a settable integer parameterIndex and a read-only ParameterTexture.
 */
using UnityEngine;

namespace Coffee.UIExtensions
{
	/// <summary>
	/// IParameterTexture.
	/// </summary>
	public interface IParameterTexture
	{
		int parameterIndex { get; set; }
		ParameterTexture ptex { get; }
	}
}
