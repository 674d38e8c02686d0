/*
 * Shows a Unity Ads advertisement from ShowAd, but only when one is ready.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

[Serializable]
public class UnityADS : MonoBehaviour
{
	public virtual void ShowAd()
	{
		if (Advertisement.IsReady())
		{
			Advertisement.Show();
		}
	}

	public virtual void Main()
	{
	}
}
