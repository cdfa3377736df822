using UnityEngine;

[System.Serializable]
public class showSettings : MonoBehaviour {
	
	public Texture texturaBox ;
	
	//seek bar
	private float hSliderValue ;
	
	//campo de edição de texto
	private float vS = 2f;
	
	//float box
	float widthBox;
	float heightBox;
	float poxXBox ;
	float posYBox ;
	
	//flag de debug
	private bool flagDebug ;
	
	//flag show setting menu
	private bool showMenuSetting ;
	
	//flag show speed slide
	private bool showSpeed ;
	
	private string stringToEdit = string.Empty; 
	
	private float speed = 0.4f;
	
	//player
	public GameObject _Player ;
	//camera
	public GameObject _Camera ;
	
	//flag touch hand
	private bool _touchCalsaDex ;
		
	// Update is called once per frame
	public void Update () {
	
		//rodar o hugo com o touch
		rodarHugo () ;
	
	}
	
	// Use this for initialization
	public void Start () {
	
		_touchCalsaDex = true;
		
		//inicializar a flag do menu de settings como falso
		showMenuSetting = false;
		
		//valor inicial do slider do menu de settings
		hSliderValue = 1;
		

		// Rotation per pixel of drag scales with 640 / screen width, so a full-width drag turns
		// the avatar by the same angle on any screen; at 1280 px wide speed is 0.25.
		speed = 0.5f * (640f / Screen.width);
		
		//se a plataforma for desktop exibir o slider
		if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
			setShowSpeed(true);
		
	}
	
	//setar a flag de debug
	public void setFlagDebug (bool valor){
	
		flagDebug = valor;
		
	}
	
	//setar a flag se o slide de velicidade pode aparecer
	public void setShowSpeed (bool valor){
	
		showSpeed = valor ;
	
	}
	
	/// <summary>
	/// Called several times per frame by IMGUI, so the skin sizes are reapplied on every call and
	/// affect every GUI drawn after this one.
	/// </summary>
	public void OnGUI (){

		
		// Font sizes follow screen height so the GUI keeps its proportions; at 1000 px high text
		// fields and buttons get size 30 and labels 20.
		GUI.skin.textField.fontSize = (int)Mathf.Round(Screen.height * 0.03f);
		GUI.skin.button.fontSize = (int)Mathf.Round(Screen.height * 0.03f);
		GUI.skin.label.fixedHeight = Mathf.Round(Screen.height * 0.025f);
		GUI.skin.label.fontSize = (int)Mathf.Round(Screen.height * 0.02f);		
		
		if (showMenuSetting == true){	
			
			//mostrar label com a extenxao de width e height e os dados do device
			if(flagDebug == true){
				GUILayout.BeginArea(new Rect (0, Screen.height * 0.01f, Screen.width, Screen.height * 0.5f));
				GUILayout.Label ("WIDTH: " + Screen.width + "  -  HEIGHT: " + Screen.height);
				GUILayout.Label ("TIPO DEVICE: " + SystemInfo.deviceType);
				GUILayout.Label ("NOME DEVICE: " + SystemInfo.deviceName);
				GUILayout.Label ("MODELO DEVICE: " + SystemInfo.deviceModel);
				GUILayout.EndArea ();
				
				
				GUI.Label(new Rect(0, Screen.height * 0.25f, Screen.width, 90), "Slider: " + hSliderValue.ToString());
			}
			
			// The slider and text panel appear only while showSpeed is set; Start sets it only on
			// the listed desktop platforms, so elsewhere it needs setShowSpeed(true).
			if(showSpeed == true){
				
				widthBox = Screen.width * 0.98f ;
				heightBox = Screen.height * 0.4f ;
				//posicao do box
				poxXBox = (Screen.width/2) - ( widthBox/2 );
				posYBox = Screen.height * 0.5f; 	
				// Each BeginGroup must be matched by an EndGroup in the same OnGUI pass, and the
				// inner group's coordinates are relative to the outer one.
				GUI.BeginGroup (new Rect(poxXBox , posYBox, widthBox, heightBox ));
					
						//BACKGROUND SLIDER
		  				float tw = widthBox, th = heightBox;
			  			float tx = 0 , ty = 0 ;
						GUI.BeginGroup (new Rect (0, 0, tw, th));
							GUI.DrawTexture (new Rect (tx, ty, tw, th), texturaBox, ScaleMode.ScaleToFit, true);
						
						float barWidth = tw / 2;
						float barX = (tw - barWidth) / 2;
						float barY = th / 2.4f;
						GUI.skin.horizontalSliderThumb.fixedWidth = widthBox * 0.5f / 6;
						GUI.skin.horizontalSliderThumb.fixedHeight = heightBox * 0.6f / 7;
						GUI.skin.horizontalSliderThumb.overflow.top = 5;
			  			// Range is 0 to 1.2, starting at 1; the value is only shown in the debug
			  			// label.
			  			hSliderValue = GUI.HorizontalSlider (new Rect (barX, barY, widthBox * 0.5f, heightBox *0.05f), hSliderValue, 0.0f, 1.2f);
						
						GUI.EndGroup();
						
					GUI.EndGroup();
						//CAMPO EDITAVEL COM SEUS OBJETOS
				//posicao do group
				float widthGroup = Screen.width*0.90f ;
				float heightGroup = Screen.height*0.04f ;
				float posXGroup = Screen.width*0.07f ;
				// The text row sits 7.5 row heights below mid-screen, which falls inside the
				// slider box (from 0.5 to 0.9 of the height).
				float posYGroup = (Screen.height / 2) + (heightGroup * 7.5f);
				GUI.BeginGroup (new Rect(posXGroup , posYGroup, widthGroup, heightGroup ));
					
						// textFiel
						stringToEdit = GUI.TextField( new Rect( 0, 0, Screen.width * 0.7f, heightGroup ), stringToEdit, 1000 );
				
						// botao
						float widthBtn = Screen.width * 0.15f;
						float heigthBtn = heightGroup ;
						// The button starts at 80% of the group width while the field spans 70% of
						// the screen, so with the group at 90% they overlap slightly.
						float posXBtn = widthGroup - (widthGroup*0.20f);
						float posYBtn = 0;
						// Closes the menu before sending the phrase; the player object must have a
						// PlayFrase receiver or SendMessage logs an error.
						if ( GUI.Button ( new Rect (posXBtn, posYBtn, widthBtn, heigthBtn) ,"IR")  ){
							// Do something if the button is pressed.
							showMenuSetting = false ;
							
							//passar o valor para a animacao do personagem
							_Player.SendMessage("PlayFrase", stringToEdit);
							
						}
				GUI.EndGroup();
			}
		}
		
			//duplo clique fora de android e iphone exibe o menu de settings
			if( Application.platform != RuntimePlatform.Android && Application.platform !=  RuntimePlatform.IPhonePlayer){
				// Only a mouse double-click toggles the menu, so a third click of the same
				// sequence does not close it again.
				if(Event.current.isMouse &&
			    Event.current.type == EventType.mouseDown &&
			    Event.current.clickCount == 2)exibirSetting();
			    
			}
		
		
	}
	
	//exibir o menu de Setting
	public void exibirSetting (){
	
		// Toggles the menu; the double-click calls this, so each double-click opens or closes it.
		if(showMenuSetting == true)
			showMenuSetting = false;
		else
			showMenuSetting = true;
		
	}
	
	/* touch nas mãos do hugo para ele falar alguma coisa */
	public void touchCalsaDex (object vl ){
		
		// Accepts any object whose text is "true" in any case; every other value, including "1",
		// disables touch rotation.
		if(vl.ToString().ToLower()=="true")
			_touchCalsaDex = true;
		else
			_touchCalsaDex = false;
		
		
	
	}
	
	/* rodar o hugo com o touch */	
	public void rodarHugo(){
		if(_touchCalsaDex == true){
		
		
			//tratamento para get touch
			if(Input.touchCount > 0){	
				
				
					//trata se por acaso tiver o touch tambem que entrou na flag pelas maos, nesse caso nao sera feito nada
					if(Input.GetTouch(0).tapCount == 2 ){
						// Ending a double tap leaves without stopping animations, so the
						// tap-to-stop branch below only sees single taps.
						if( Input.GetTouch(0).phase == TouchPhase.Ended){
							return ;
						}
					}
				
					//trata tambem se o personagem ela falando e o usuario tocar na tela o personagem para de falar
					if(Input.GetTouch(0).tapCount == 1){
						// A single tap on release stops the player and camera animations and skips
						// rotation for that frame.
						if( Input.GetTouch(0).phase == TouchPhase.Ended){
							_Player.SendMessage("pararTodasAnimacoes" , string.Empty);
							_Camera.SendMessage("stopAnimacao"	, string.Empty);
							return ;
						}
					}
						
				
					//pegar o point do touch
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hit = new RaycastHit();
					Vector2 touchDeltaPosition ;
			
		
					//verificar se colidiu com algum objetos
					if(Physics.Raycast(ray, out hit)){
				
						//pegar o delta do touch
						touchDeltaPosition = Input.GetTouch(0).deltaPosition;
						
						//verificar se é a zona de config que foi o colisor
						if(hit.collider.name == "zonaConfig" && Input.touchCount > 0){
						
						
							//verificar se o touch é o que move e nao seja um tap
							if(Input.GetTouch(0).phase == TouchPhase.Moved){
								
								//rodar o hugo verticalmete
								_Player.transform.Rotate(0, -touchDeltaPosition.x * speed , 0);
			            		
							}
			        	}
					}
			
		
			}
		
		}
		
		
	}

} // ends class showSettings
