/*
 * Declares a contract with one parameterless, resultless Log method.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public interface BlLogger
{
	void Log();
}
