using UnityEngine;

[System.Serializable]
public class MarqueeHT : MonoBehaviour {
	
	public GUIStyle estiloLegenda;
	
	//pixels por segundo
	public float velocidade = 200f;
	
	private string textoLegenda = string.Empty;
	
	private bool mostrarLegenda;
	
	private float posicaoX;
	
	public void setSubtitleMarquee (object texto){
		
		textoLegenda = texto == null ? string.Empty : texto.ToString();
		
	}
	
	//a legenda entra pela direita da tela
	public void initMarquee (){
		
		posicaoX = Screen.width;
		mostrarLegenda = true;
		
	}
	
	public void stopMarquee (){
		
		mostrarLegenda = false;
		
	}
	
	// Update is called once per frame
	public void Update () {
		
		if(mostrarLegenda == true){
			
			posicaoX -= velocidade * Time.deltaTime;
			
			//depois de sair pela esquerda volta a entrar pela direita
			if(posicaoX < -larguraLegenda())
				posicaoX = Screen.width;
		}
		
	}
	
	// No font metrics are read: the width is estimated from the length of the text.
	private float larguraLegenda (){
		
		return textoLegenda.Length * 12f;
		
	}
	
	public void OnGUI (){
		
		if(mostrarLegenda == true)
			GUI.Label(new Rect(posicaoX, Screen.height - 50, larguraLegenda(), 40), textoLegenda, estiloLegenda);
		
	}
}
