/*
 * Keeps the child object under this one pointed away from the player's first child every physics
 * step, rotating it only around z. StartHook shows the child and does the same while jointPlayer
 * stays true, then hides it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NewController : MonoBehaviour
{
	private Transform ropeEnd;

	public bool jointPlayer = true;

	private Transform palka;

	public virtual void Start()
	{
		ropeEnd = GameObject.Find("Player").transform.GetChild(0).transform;
		palka = transform.GetChild(0).transform;
	}

	public virtual void setActivePalka(bool state)
	{
		palka.gameObject.SetActive(state);
	}

	public virtual void FixedUpdate()
	{
		// Zeroing x and y keeps only the z turn from the look rotation.
		Quaternion quaternion = Quaternion.LookRotation(palka.position - ropeEnd.position, Vector3.forward);
		quaternion.x = 0f;
		quaternion.y = 0f;
		palka.localRotation = quaternion;
	}

	public virtual IEnumerator StartHook()
	{
		jointPlayer = true;
		palka.gameObject.SetActive(true);
		while (jointPlayer)
		{
			Quaternion newRotation = Quaternion.LookRotation(palka.position - ropeEnd.position, Vector3.forward);
			newRotation.x = 0f;
			newRotation.y = 0f;
			palka.localRotation = newRotation;
			yield return typeof(WaitForFixedUpdate);
		}
		palka.gameObject.SetActive(false);
	}
}
