using System;
using UnityEngine;

[Serializable]
public class Share : MonoBehaviour
{
	/// <summary>
	/// Opens a mail to send, its body carrying the score; both parts are escaped for the address.
	/// </summary>
	public virtual void shareText(string score)
	{
		Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString("My new best") + "&body=" + Uri.EscapeDataString("I climbed " + score + " hooks. Can you beat me?"));
	}
}
