/*
 * Dresses the character Hugo. It chooses which shirt or outfit mesh is visible, which hat is
 * shown, and which textures go on the face, shirt and trousers. The constructor takes the scene
 * objects, string choice codes and Resources texture paths, and loads default textures up front.
 * setHugoCutomized then applies shirt, textures and hat in that order. Unrecognised codes fall
 * back to the long shirt and to no hat, and an empty texture path selects the matching default.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using ICSharpCode.SharpZipLib.Zip;
using SimpleJSON;

[Serializable]
public class HTCustomHugo
{
	private string tipo_camisa;
	private string tipo_chapeu;
	private string texturaCamisa;
	private string texturaCalca;
	private string texturaRosto;
	private string dominio;
	private GameObject MeshCamisaLonga;
	private GameObject MeshCamisaLongaSemGravata;
	private GameObject MeshCamisaCurta;
	private GameObject MeshRosto;
	private GameObject MeshCalca;
	private GameObject MeshKimono;
	private GameObject ChapeuNatal;
	private GameObject ChapeuPalha;
	private Texture defaulTexturaRosto;
	private Texture defaulTexturaCamisaLonga;
	private Texture defaulTexturaCamisaSemgravata;
	private Texture defaulTexturaCamisaCurta;
	private Texture defaulTexturaCalca;
	
	public HTCustomHugo()
	{
	}
	
	public HTCustomHugo(string domain, string tipocamisa, string tipochapeu, string texturacamisa, string texturacalca, string texturarosto, object mRosto, object mCamisaLonga, object mCamisaCurta, object mCamisaLongaSemGravata, object mCalca, object mChapeuNatal, object mChapeuPalha, object mKimono)
	{
		MeshRosto = (GameObject)mRosto;
		MeshCalca = (GameObject)mCalca;
		MeshCamisaLonga = (GameObject)mCamisaLonga;
		MeshCamisaCurta = (GameObject)mCamisaCurta;
		MeshCamisaLongaSemGravata = (GameObject)mCamisaLongaSemGravata;
		MeshKimono = (GameObject)mKimono;
		ChapeuNatal = (GameObject)mChapeuNatal;
		ChapeuPalha = (GameObject)mChapeuPalha;
		dominio = domain;
		tipo_camisa = tipocamisa;
		tipo_chapeu = tipochapeu;
		texturaCamisa = texturacamisa;
		texturaCalca = texturacalca;
		texturaRosto = texturarosto;
		// The defaults load once here. `as Texture` yields null if the asset is missing or is not
		// a texture.
		defaulTexturaRosto = Resources.Load("texturas/PELE_DS") as Texture;
		defaulTexturaCamisaLonga = Resources.Load("texturas/CAMISA_DS") as Texture;
		defaulTexturaCamisaSemgravata = Resources.Load("texturas/SaoJoao_CAMISA") as Texture;
		defaulTexturaCamisaCurta = Resources.Load("texturas/CAMISA_COB_DS") as Texture;
		defaulTexturaCalca = Resources.Load("texturas/CALCA_DS") as Texture;
	}
	
	public virtual void setHugoCutomized()
	{
		// setCamisa sets the kimono texture itself, because setTexturas never touches the kimono
		// mesh.
		setCamisa(tipo_camisa);
		setTexturas(texturaRosto, texturaCamisa, texturaCalca);
		setChapeu(tipo_chapeu);
	}
	
	/// <summary>
	/// "2" shows the short shirt with trousers, "3" the long shirt without tie with trousers, and
	/// "4" the kimono alone with trousers hidden. Any other value, null included, shows the long
	/// shirt with trousers. In each branch exactly one of the four upper meshes stays enabled.
	/// </summary>
	void setCamisa(object tipo)
	{
		if (Equals(tipo, "2"))
		{
			MeshCamisaLonga.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshCamisaLongaSemGravata.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshCamisaCurta.GetComponent<SkinnedMeshRenderer>().enabled = true;
			MeshKimono.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshCalca.GetComponent<SkinnedMeshRenderer>().enabled = true;
		}
		else if (Equals(tipo, "3"))
		{
			MeshCamisaLongaSemGravata.GetComponent<SkinnedMeshRenderer>().enabled = true;
			MeshCamisaLonga.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshCamisaCurta.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshKimono.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshCalca.GetComponent<SkinnedMeshRenderer>().enabled = true;
		}
		else if (Equals(tipo, "4"))
		{
			MeshCamisaLongaSemGravata.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshCamisaLonga.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshCamisaCurta.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshKimono.GetComponent<SkinnedMeshRenderer>().enabled = true;
			MeshCalca.GetComponent<SkinnedMeshRenderer>().enabled = false;
			// Reading Renderer.material gives this renderer its own material instance, so only the
			// kimono changes.
			MeshKimono.GetComponent<Renderer>().material.mainTexture = (Resources.Load("texturas/KIMONO_DS") as Texture);
		}
		else
		{
			MeshCamisaCurta.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshKimono.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshCamisaLongaSemGravata.GetComponent<SkinnedMeshRenderer>().enabled = false;
			MeshCamisaLonga.GetComponent<SkinnedMeshRenderer>().enabled = true;
			MeshCalca.GetComponent<SkinnedMeshRenderer>().enabled = true;
		}
	}
	
	/// <summary>
	/// "1" shows only the Christmas hat, "2" shows only the straw hat, and anything else hides
	/// both.
	/// </summary>
	void setChapeu(object tipo)
	{
		if (Equals(tipo, "1"))
		{
			ChapeuNatal.GetComponent<SkinnedMeshRenderer>().enabled = true;
			ChapeuPalha.GetComponent<SkinnedMeshRenderer>().enabled = false;
		}
		else if (Equals(tipo, "2"))
		{
			ChapeuNatal.GetComponent<SkinnedMeshRenderer>().enabled = false;
			ChapeuPalha.GetComponent<SkinnedMeshRenderer>().enabled = true;
		}
		else
		{
			ChapeuNatal.GetComponent<SkinnedMeshRenderer>().enabled = false;
			ChapeuPalha.GetComponent<SkinnedMeshRenderer>().enabled = false;
		}
	}
	
	void setTexturas(object rosto, object camisa, object calca)
	{
		// Only an exact empty string picks the default. Any other value is used as a Resources
		// path.
		if (!Equals(rosto, string.Empty))
		{
			MeshRosto.GetComponent<Renderer>().material.mainTexture = (Resources.Load((string)(rosto)) as Texture);
		}
		else
		{
			MeshRosto.GetComponent<Renderer>().material.mainTexture = defaulTexturaRosto;
		}
		if (!Equals(camisa, string.Empty))
		{
			Texture tex = Resources.Load((string)(camisa)) as Texture;
			// "2" maps to the short shirt and "3" to the long one without tie; every other value,
			// as in setCamisa, gets the texture on the long shirt.
			if (tipo_camisa == "2")
			{
				MeshCamisaCurta.GetComponent<Renderer>().material.mainTexture = tex;
			}
			else if (tipo_camisa == "3")
			{
				MeshCamisaLongaSemGravata.GetComponent<Renderer>().material.mainTexture = tex;
			}
			else
			{
				MeshCamisaLonga.GetComponent<Renderer>().material.mainTexture = tex;
			}
		}
		else
		{
			// An empty shirt path resets all three shirt meshes to their defaults whatever
			// tipo_camisa is. The kimono is left as it was.
			MeshCamisaLonga.GetComponent<Renderer>().material.mainTexture = defaulTexturaCamisaLonga;
			MeshCamisaLongaSemGravata.GetComponent<Renderer>().material.mainTexture = defaulTexturaCamisaSemgravata;
			MeshCamisaCurta.GetComponent<Renderer>().material.mainTexture = defaulTexturaCamisaCurta;
		}
		// The trousers texture is applied even under code "4", where the trouser mesh is hidden.
		if (!Equals(calca, string.Empty))
		{
			Texture calcaTex = Resources.Load((string)(calca)) as Texture;
			MeshCalca.GetComponent<Renderer>().material.mainTexture = calcaTex;
		}
		else
		{
			MeshCalca.GetComponent<Renderer>().material.mainTexture = defaulTexturaCalca;
		}
	}
}
