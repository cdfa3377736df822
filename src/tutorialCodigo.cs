/*
 * MonoBehaviour whose Start, Update and Main are empty, so attaching it has no effect.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;

[Serializable]
public class tutorialCodigo : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
