/*
 * Turns a JSON table of per-bone rotation frames into a legacy AnimationClip and registers it on
 * the player's Animation component. The constructor stores the player, the clip name, the raw JSON
 * and the list of bone names that exist on Hugo. init must run next, because it creates the clip,
 * and makeAnimation returns at once when there is none. makeAnimation uses differencesArray to
 * drop unknown bones, builds four rotation curves per bone, turns each bone into a player-relative
 * path with descobrirPath, and finally invokes the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;
using System.Runtime.Serialization.Json;
using UnityEngine.SceneManagement;


[Serializable]
public class HTAnimationFile
{
	public string animationName;
	public string animationData;
	public bool makeLocalAnimation;
	public string nameAnimation;
	public SkinnedMeshRenderer skinMeshR;
	public Mesh skinMeshBlendProperty;
	public AnimationClip clip;
	public object iBlendShape;
	public GameObject p;
	private AnimationCurve aCurvaX;
	private AnimationCurve aCurvaY;
	private AnimationCurve aCurvaZ;
	private AnimationCurve aCurvaW;
	private global::UnityScript.Lang.Array arrayXOsso;
	private global::UnityScript.Lang.Array arrayYOsso;
	private global::UnityScript.Lang.Array arrayZOsso;
	private global::UnityScript.Lang.Array AllOssosHugo;
	private float fator = 2.7f;
	private int frameTotal;
	private Keyframe antigoF = new Keyframe(0f, 0f);
	private Keyframe novoF = new Keyframe(0f, 0f);
	/// <summary>
	/// Set to 0.05 by init, so keys are 20 per second: frame 3 falls at 0.15 s.
	/// </summary>
	private float segundosPorFrame;
	
	public HTAnimationFile()
	{
		animationName = null;
		animationData = null;
		p = null;
		makeLocalAnimation = false;
	}
	
	public HTAnimationFile(object player, object name, object data, object ossosHugo)
	{
		p = (GameObject)player;
		animationName = (string)(name);
		animationData = (string)(data);
		skinMeshR = GameObject.Find("UNT-CABECA").GetComponent<SkinnedMeshRenderer>();
		AllOssosHugo = (global::UnityScript.Lang.Array)(ossosHugo);
		makeLocalAnimation = false;
	}
	
	public virtual void setNameAnim(object nameAnim)
	{
		makeLocalAnimation = true;
		nameAnimation = (string)(nameAnim);
	}
	
	public virtual void init()
	{
		// Uses non-short-circuit & and Unity's bool conversion, so a destroyed player counts as
		// missing. Without a valid player, name and data, the clip stays null.
		if (!String.IsNullOrEmpty(animationName) & !String.IsNullOrEmpty(animationData) & p)
		{
			segundosPorFrame = 0.05f;
			clip = new AnimationClip();
			clip.legacy = true;
		}
		else
		{
			Debug.LogError("AnimationName and AnimationData are null. Please set the values!");
		}
	}
	
	/// <summary>
	/// Walks up the parents to build an absolute hierarchy path: "Osso" under "Corpo" under
	/// "Player" gives "/Player/Corpo/Osso". Returns "naoexiste" when Find finds no object with that
	/// name.
	/// </summary>
	public virtual string descobrirPath(object objeto)
	{
		GameObject PegarObjeto = GameObject.Find((string)(objeto));
		string full_path;
		if (PegarObjeto)
		{
			string temp_path = "/" + (PegarObjeto.name);
			while (PegarObjeto.transform.parent != null)
			{
				PegarObjeto = PegarObjeto.transform.parent.gameObject;
				temp_path = ("/" + (PegarObjeto.name)) + temp_path;
			}
			full_path = temp_path;
		}
		else
		{
			full_path = "naoexiste";
		}
		return full_path;
	}
	
	/// <summary>
	/// Returns, as strings, every element of aX that object.Equals matches to no element of bX. It
	/// compares each pair, so cost is length of aX times length of bX, and duplicates in aX appear
	/// once per occurrence.
	/// </summary>
	public virtual global::UnityScript.Lang.Array differencesArray(object aX, object bX)
	{
		global::UnityScript.Lang.Array compareA = (global::UnityScript.Lang.Array)(aX);
		global::UnityScript.Lang.Array compA = (global::UnityScript.Lang.Array)(bX);
		global::UnityScript.Lang.Array diffs = new global::UnityScript.Lang.Array();
		IEnumerator enumerator = global::UnityScript.Lang.UnityRuntimeServices.GetEnumerator(compareA);
		while (enumerator.MoveNext())
		{
			var item = enumerator.Current;
			int found = 0;
			IEnumerator enumerator2 = global::UnityScript.Lang.UnityRuntimeServices.GetEnumerator(compA);
			while (enumerator2.MoveNext())
			{
				var i = enumerator2.Current;
				if (Equals(item, i))
				{
					found = 1;
				}
			}
			if (found == 0)
			{
				diffs.Add(item.ToString());
			}
		}
		return diffs;
	}
	
	/// <summary>
	/// Builds the clip from animationData, an object whose keys are bone names and whose values are frames
	/// [x, y, z, w] of the bone's localRotation, frame k at k x segundosPorFrame seconds. Bones that Hugo
	/// lacks are logged and left out. The clip is added to the player's Animation under animationName, and
	/// the callback is called with that name.
	/// </summary>
	public virtual void makeAnimation(global::Boo.Lang.ICallable callback)
	{
		if (!clip)
		{
			return;
		}
		JSONNode dados = JSON.Parse(animationData);
		global::UnityScript.Lang.Array ossosDados = new global::UnityScript.Lang.Array();
		foreach (string osso in dados.Keys)
		{
			ossosDados.Add(osso);
		}
		global::UnityScript.Lang.Array ossosAusentes = differencesArray(ossosDados, AllOssosHugo);
		foreach (object osso in ossosAusentes)
		{
			Debug.LogError("O osso " + osso + " nao existe no Hugo.");
		}
		// The curves' paths are relative to the player, so its own name is dropped from the full path.
		string raiz = "/" + p.name + "/";
		foreach (string osso in dados.Keys)
		{
			if (ossosAusentes.Contains(osso))
			{
				continue;
			}
			JSONNode frames = dados[osso];
			// Read per bone, so bones may have different frame counts and curve lengths.
			frameTotal = frames.Count;
			aCurvaX = new AnimationCurve();
			aCurvaY = new AnimationCurve();
			aCurvaZ = new AnimationCurve();
			aCurvaW = new AnimationCurve();
			for (int k = 0; k < frameTotal; k++)
			{
				float tempo = k * segundosPorFrame;
				aCurvaX.AddKey(new Keyframe(tempo, frames[k][0].AsFloat));
				aCurvaY.AddKey(new Keyframe(tempo, frames[k][1].AsFloat));
				aCurvaZ.AddKey(new Keyframe(tempo, frames[k][2].AsFloat));
				aCurvaW.AddKey(new Keyframe(tempo, frames[k][3].AsFloat));
			}
			// With the player named "Player", "/Player/Corpo/Osso" becomes "Corpo/Osso". This
			// requires the bone to be a descendant of the player.
			string path = descobrirPath(osso).Substring(raiz.Length);
			clip.SetCurve(path, typeof(Transform), "localRotation.x", aCurvaX);
			clip.SetCurve(path, typeof(Transform), "localRotation.y", aCurvaY);
			clip.SetCurve(path, typeof(Transform), "localRotation.z", aCurvaZ);
			clip.SetCurve(path, typeof(Transform), "localRotation.w", aCurvaW);
		}
		// When setNameAnim was called, the clip's own name differs from the key that AddClip uses
		// on the next line. Callers look it up by animationName.
		clip.name = makeLocalAnimation ? nameAnimation : animationName;
		p.GetComponent<Animation>().AddClip(clip, animationName);
		callback.Call(new object[] { animationName });
	}
	
	/// <summary>
	/// Null until init has created the clip.
	/// </summary>
	public virtual AnimationClip getAnimationFile()
	{
		return clip;
	}

	public virtual string getAnimationName()
	{
		return animationName;
	}
}
