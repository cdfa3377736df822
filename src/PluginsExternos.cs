using UnityEngine;

/// <summary>
/// Passes what Hugo tells the camera on to the page that hosts the player, under the same names.
/// </summary>
[System.Serializable]
public class PluginsExternos : MonoBehaviour {
	
	//a pagina guarda o historico e toca de novo uma entrada com playWebGlCodigo
	public void saveInHistory (string frase, string codigo){
		Application.ExternalCall("saveInHistory", frase, codigo);
	}
	
	public void CalsaDexInit (){
		Application.ExternalCall("CalsaDexInit");
	}
	
	public void carregandoDados (){
		Application.ExternalCall("carregandoDados");
	}
	
	public void dadosCarregados (){
		Application.ExternalCall("dadosCarregados");
	}
	
	public void stopAnimacao (){
		Application.ExternalCall("stopAnimacao");
	}
	
	public void fimAnimacao (){
		Application.ExternalCall("fimAnimacao");
	}
	
	public void showShareButton (){
		Application.ExternalCall("showShareButton");
	}
}
