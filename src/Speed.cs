/*
 * Shifts the object 0.01 units along local negative x each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Speed : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		transform.Translate(new Vector2(-0.01f, 0f));
	}

	public virtual void Main()
	{
	}
}
