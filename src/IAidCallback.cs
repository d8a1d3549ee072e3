/*
 * Declares a callback that receives its parameters as one JSON string.
 */
using UnityEngine;

public interface IAidCallback {
	void CallbackAction(string iJsonParameters);
}
