using System;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class HTUtil
{
	private bool debug;
	
	public virtual void enableDebug()
	{
		debug = true;
	}
	
	public virtual void debugHT(string texto)
	{
		if (debug)
		{
			Debug.Log(texto);
		}
	}
	
	public virtual bool isWebPlayerOrWebGL()
	{
		return Application.platform == RuntimePlatform.WebGLPlayer;
	}
	
	public virtual bool isRunEditor()
	{
		return Application.isEditor;
	}
	
	public virtual bool isMobileApps()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
	
	/// <summary>
	/// The host as domains.json names the sites: lower case, without a leading "www.".
	/// </summary>
	public virtual string urlCleaned(string host)
	{
		string dominio = host.ToLower();
		return dominio.StartsWith("www.") ? dominio.Substring(4) : dominio;
	}
	
	/// <summary>
	/// The names of every bone under the transform, at every depth.
	/// </summary>
	public virtual global::UnityScript.Lang.Array getAllOssosHugo(Transform raiz)
	{
		global::UnityScript.Lang.Array ossos = new global::UnityScript.Lang.Array();
		foreach (Transform osso in raiz)
		{
			ossos.Add(osso.name);
			ossos.AddRange(getAllOssosHugo(osso));
		}
		return ossos;
	}
	
	/// <summary>
	/// The phrase made ready to spell: lower case, only letters, digits, spaces and ! ? . kept, one space
	/// between words.
	/// </summary>
	public virtual string expRegular(string frase)
	{
		string limpa = Regex.Replace(frase.ToLower(), @"[^\p{L}\d\s!?.]", String.Empty);
		return Regex.Replace(limpa, @"\s+", " ").Trim();
	}
	
	public virtual void startCalsaDex()
	{
		Application.ExternalCall("startCalsaDex");
	}
	
	public virtual void carregadorWebPlayer(string valor)
	{
		Application.ExternalCall("carregadorWebPlayer", valor);
	}
	
	public virtual void removerCarregador()
	{
		Application.ExternalCall("removerCarregador");
	}
}
