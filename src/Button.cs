/*
 * A component that holds only a method name as text and has no behaviour of its own.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	public string methodName;
}
