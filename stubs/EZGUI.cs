// Stand-in for EZ GUI's button (outside code): the host hands it pointer events, which go to the
// delegate that the script set.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { PRESS, TAP }

	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class UIButton : MonoBehaviour
{
	EZInputDelegate inputDelegate;

	public void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }

	/// <summary>
	/// Hands the delegate a pointer event.
	/// </summary>
	public void Send(POINTER_INFO.INPUT_EVENT evt)
	{
		POINTER_INFO ptr = new POINTER_INFO { evt = evt };
		if (inputDelegate != null) inputDelegate(ref ptr);
	}
}
