/*
 * Unity component whose Start and Update bodies are empty.
 */
using UnityEngine;
using System;

[Serializable]
public class GameStates : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
