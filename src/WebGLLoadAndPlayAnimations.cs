/*
 * Turns a phrase or a coded list of clip names into a numbered run of Animation clips on this
 * object and plays them in order under a scrolling subtitle, and picks avatar outfit settings by
 * web domain or preset for HTCustomHugo. A phrase goes through PlayFrase, which clears the old
 * request and starts loadHTfile; a normal reply goes to montarArquivo and montarLinhas, while a
 * failed request or an "@erro" reply is spelled letter by letter by montarSoletrado. Clips are
 * keyed "0", "1" and so on and counted in totalAnimacoes, and playAnimationSequence plays the keys
 * in order until totalAnimacoesTocadas reaches that count. pararTodasAnimacoes sets pararAnimacoes
 * and stops the coroutine held in sequenciaAtual, so each restart must clear that flag again.
 * States are reported to the camera, player and subtitle objects by SendMessage.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using SimpleJSON;

[System.Serializable]
public class WebGLLoadAndPlayAnimations : MonoBehaviour
{
	public GUISkin skinHT;
	public GameObject _Player;
	public GameObject _Camera;
	public GameObject _Subtitle;
	
	public GameObject hugoRosto;
	public GameObject hugoCalca;
	public GameObject camisaCurta;
	public GameObject camisaLonga;
	public GameObject camisaLongaSemGravata;
	public GameObject chapeuNatal;
	public GameObject chapeuPalha;
	public GameObject Kimono;
	
	private bool capturarAnimacao;
	
	public string stringToEdit;
	/// <summary>
	/// Request URL for loadHTfile; Start picks it by platform and setURLServidor can replace it.
	/// </summary>
	private object urlServidor;
	
	private AnimationClip clip;
	
	//Quatro pontos no osso
	private UnityScript.Lang.Array arrayXOsso;
	private UnityScript.Lang.Array arrayYOsso;
	private UnityScript.Lang.Array arrayZOsso;
	
	private AnimationCurve aCurvaX;
	private AnimationCurve aCurvaY;
	private AnimationCurve aCurvaZ;
	private AnimationCurve aCurvaW;
	
	private string tokenCliente = String.Empty;
	
	private bool capturando;
	private bool carregando;
	
	private float segundosPorFrame;
	private float velocidade;
	private int maxFrames;
	/// <summary>
	/// Form field name that carries the phrase in the request; set in Start.
	/// </summary>
	private string campoPost;
	
	private object userUID;
	
	private UnityScript.Lang.Array arrayFrames;
	private object animacoesCriadas;
	private Quaternion targetRotation;
	public Thread mThread;
	
	/// <summary>
	/// Number of numbered clips built for the current sequence; playAnimationSequence ends when
	/// totalAnimacoesTocadas reaches it.
	/// </summary>
	private int totalAnimacoes;
	/// <summary>
	/// Key of the next clip to play, which is also the count of clips already played in this
	/// sequence.
	/// </summary>
	private int totalAnimacoesTocadas;
	
	private int loopActived;
	private bool tocandoLoop;
	/// <summary>
	/// Subtitle of the last montarArquivo call, shown again when tocarLoop replays.
	/// </summary>
	private string textoLegenda = String.Empty;
	
	private UnityScript.Lang.Array arrayLegendas;
	private UnityScript.Lang.Array AllOssosHugo;
	private UnityScript.Lang.Array AllOssosClip;
	/// <summary>
	/// Stop flag read by the playAnimationSequence loop; pararTodasAnimacoes and the end of a
	/// sequence set it, so each new run must clear it first.
	/// </summary>
	private bool pararAnimacoes;
	/// <summary>
	/// Running playAnimationSequence coroutine, kept so pararTodasAnimacoes can stop it.
	/// </summary>
	private Coroutine sequenciaAtual;
	
	/// <summary>
	/// Pending request; ClearWWW and the end of loadHTfile dispose it and set it to null.
	/// </summary>
	private WWW download;
	private string urlRequisicao = String.Empty;//Se nao passado usa o do servdito um novo pode ser passado via script durante o projeto
	
	private HTUtil util;
	private bool isRunningWeb;
	private bool isRunningEditor;
	private bool isMobielApp;
	private bool isLegacyTranslatorMachine;
	
	private bool isCalsaDexInit;
	
	private MarqueeHT SubtitleScriptNew;
	
	private string ipServer = "ws.example";
	
	private SkinnedMeshRenderer skinMeshR;
	
	private Mesh skinMeshBlendProperty;
	
	/// <summary>
	/// Creates util here, and Start uses it, so Start depends on Awake having run first. In the web
	/// build the page host is cleaned and looked up in the domains JSON resource to choose the
	/// outfit.
	/// </summary>
	public void Awake(){
		
		Screen.fullScreen = false;
		
		SubtitleScriptNew = _Subtitle.GetComponent<MarqueeHT>();
		
		util = new HTUtil();
		
		util.enableDebug();
		
		isRunningWeb = util.isWebPlayerOrWebGL();
		
		isRunningEditor = util.isRunEditor();
		
		isMobielApp = util.isMobileApps();
		
		if (isRunningWeb){
			
			System.Uri url = new System.Uri(Application.absoluteURL);
			
			string domainReceived = util.urlCleaned(url.Host);
		
			TextAsset jsonSiteTipoHugo = Resources.Load("json/domains") as TextAsset;
			
			JSONNode JsonRetVal = JSON.Parse(jsonSiteTipoHugo.ToString());
			
			string tipocamisaR = String.Empty;
			
			string tipochapeuR = String.Empty;
			
			string texturaR = String.Empty;
			
			// Entries are scanned to the end with no break, so the last entry whose domain matches
			// wins; with no match all three values stay empty.
			for (int i = 0;i < JsonRetVal[0].Count;i++){
				
				string checkDomain = JsonRetVal[0][i]["domain"];
				
				if( checkDomain == domainReceived ){
					
					texturaR = JsonRetVal[0][i]["textura"];
					tipocamisaR = JsonRetVal[0][i]["tipocamisa"];
					tipochapeuR = JsonRetVal[0][i]["tipochapeu"];
					
				}
				
			}
			
			/*
			1 - Padrão HT
			2 - coracoes
			3 - polo
			4 - judo
			*/
			
			customizeHugo(domainReceived,tipocamisaR,tipochapeuR,texturaR,String.Empty,String.Empty);
		}else{
			
			// Outside the web build the outfit is fixed: shirt type 1 and hat type 0 with no
			// textures.
			customizeHugo(String.Empty,"1","0",String.Empty,String.Empty,String.Empty);
		}
		
	}
	
	/// <summary>
	/// Arguments are cast with as, so any non-string value reaches HTCustomHugo as null; the outfit
	/// objects are passed along with them.
	/// </summary>
	public void customizeHugo(object domain, object tipocamisa, object tipochapeu, object tx_camisa, object tx_calca, object tx_rosto) {
		
		HTCustomHugo customHugoSample = new HTCustomHugo((domain as String),
												  (tipocamisa as String),
												  (tipochapeu as String),
												  (tx_camisa as String),
												  (tx_calca as String),
												  (tx_rosto as String),
												  hugoRosto,
												  camisaLonga,
												  camisaCurta,
												  camisaLongaSemGravata,
												  hugoCalca,
												  chapeuNatal,
												  chapeuPalha,
												  Kimono
												  );
		
		customHugoSample.setHugoCutomized();
	}
	
	/// <summary>
	/// Each preset below passes fixed shirt and hat ids and, for some, a texture resource path,
	/// leaving domain, trouser and face textures empty.
	/// </summary>
	public void customHugoOlimpiadasJudo(){
		
		customizeHugo(String.Empty,"4","0",String.Empty,String.Empty,String.Empty);
	}
	
	public void customHugoNatal(){
		
		customizeHugo(String.Empty,"1","1","texturas/LP_CAMISA_NATAL_DS",String.Empty,String.Empty);
	}
	
	public void customHugoBeldaRa(){
		
		customizeHugo(String.Empty,"1","0","texturas/CAMISA_DS-gravata_RG",String.Empty,String.Empty);
	}

	public void customHugoPelnorix(){
		customizeHugo(String.Empty,"1","0","texturas/CAMISA-GRAVATA-VERMELHA",String.Empty,String.Empty);
	}
	
	public void customAlvotia(){
		customizeHugo(String.Empty,"3","0","texturas/CAMISA_ALVOTIA",String.Empty,String.Empty);
	}
			
	/// <summary>
	/// Needs util from Awake and the bone list under the HUGO_UNITY child; resets the sequence
	/// counters and flags to an idle state.
	/// </summary>
	public void Start ()
	{
		
		Screen.fullScreen = false;
		
		AllOssosHugo = util.getAllOssosHugo(_Player.transform.FindChild("HUGO_UNITY").transform);
		
		
		skinMeshR = GameObject.Find("UNT-CABECA").GetComponent<SkinnedMeshRenderer>();
		
		
		totalAnimacoes = 0;
		totalAnimacoesTocadas = 0;
		animacoesCriadas = false;
		arrayLegendas = new UnityScript.Lang.Array();
		
		tokenCliente = String.Empty;
		
		// The platform checks run in this order, so a later match overrides an earlier one; with
		// none true the first URL stays.
		urlServidor = "//translation.example/";
		
		if(isRunningEditor)urlServidor =  "http://ws.example/traduzirPorIdComLegenda" ;
		
		if(isRunningWeb)urlServidor =  "//translation.example/" ;
		
		if(isMobielApp)urlServidor =  "http://translation.example/" ;

		campoPost = "textoParaTraducao";
		
		loopActived = 0;
		tocandoLoop = false;
		carregando = false;

		segundosPorFrame = 0.05f;
		velocidade = 1f;

		AllOssosClip = new UnityScript.Lang.Array();
		
		pararAnimacoes = false;
		
		util.startCalsaDex();
	}
	
	public void Update(){
		
		// Runs once, on the first frame, so the camera receives CalsaDexInit after every Start has
		// run.
		if(!isCalsaDexInit){
			
			_Camera.SendMessage("CalsaDexInit",String.Empty);
			
			isCalsaDexInit = true;
		}
	}
			
	public void OnGUI(){
		
		// This debug GUI appears only when running in the editor.
		if(isRunningEditor){

			// The text field keeps at most 5 characters; the vel button applies the judo preset.
			stringToEdit = GUI.TextField (new Rect (20, 30, 60, 20), stringToEdit, 5);
			if(GUI.Button (new Rect (80,30,30,30), "vel")){
				customHugoOlimpiadasJudo();
			}
		
			if(GUI.Button (new Rect (20,Screen.height - 70,100,60), "Start")){
				StartCoroutine (PlayFrase("Eu sou o hugo e tenho uma novidade para você. Agora você pode compartilhar as traduções com seus amigos... Beijos... Tchau!"));
			}
			
			if(GUI.Button (new Rect (130,Screen.height - 70,100,60), "PLAY")){
				sequenciaAtual = StartCoroutine (playAnimationSequence());
			}
			if(GUI.Button (new Rect (240,Screen.height - 70,100,60), "MAKE")){
				setURLServidor("http://translation.example/");
				StartCoroutine (playTutorialApp());
			}
		}
		
	}
	
	public IEnumerator playTutorialApp()
	{
		
		// The stop runs up to its first wait at once, so pararAnimacoes is already true here; a
		// one-second pause follows before the data-loaded message and the subtitle.
		StartCoroutine (pararTodasAnimacoes());
		
		yield return new WaitForSeconds (1.0f);
		
		_Camera.SendMessage("dadosCarregados",String.Empty);
		
		_Player.SendMessage("touchCalsaDex","true");
		
		montarLegenda("Olá! Tudo bem? Meu nome é Hugo e eu vou ajudar você a traduzir quase tudo para Libras. Clique aqui para traduzir texto ou áudio para Libras, aproveite bastante!");
		
		// Loads tutorial clips 0 to 24, 25 in all, and plays them all below.
		for(int i = 0;i <= 24;i++){
			
			string nameAnim = "novotutorial_"+i;
			
			util.debugHT(nameAnim);
			
			AnimationClip clipTuto = Resources.Load(nameAnim) as AnimationClip;
			
			// Each clip is keyed by its index as a string, the key scheme playAnimationSequence
			// reads.
			GetComponent<Animation>().AddClip(clipTuto, i.ToString());
			
			print("add "+nameAnim+" to playList!");
		}
		
		// This pause gives the clips time to be in place before the flags are set and the sequence
		// starts.
		yield return new WaitForSeconds (2.5f);
		
		// pararAnimacoes must be cleared after the stop above, or the new sequence loop would exit
		// at once; totalAnimacoes 25 matches keys 0 to 24 added above.
		try{
			
			animacoesCriadas = true;
			pararAnimacoes = false;
			totalAnimacoes = 25;
			totalAnimacoesTocadas = 0;
			sequenciaAtual = StartCoroutine (playAnimationSequence());
			
		}catch(Exception err){
			
			print("playTutorialApp() error: "+err.ToString());
		}
		
	}
	
	/// <summary>
	/// Plays four fixed tutorial clips one after another, each held for its length plus 0.1 s
	/// before the next cross-fade, then returns to repouso and removes the four clips; their keys
	/// are not numeric, so apagarAnimationsClips would not remove them.
	/// </summary>
	public IEnumerator playTutorial()
	{
		_Camera.SendMessage("carregandoDados",String.Empty);
		
		AnimationClip clipTuto = Resources.Load("tutorialweb1") as AnimationClip;
		GetComponent<Animation>().AddClip(clipTuto, "tutorialweb1");
		
		clipTuto = Resources.Load("tutorialweb2") as AnimationClip;
		GetComponent<Animation>().AddClip(clipTuto, "tutorialweb2");
		
		clipTuto = Resources.Load("tutorialweb3") as AnimationClip;
		GetComponent<Animation>().AddClip(clipTuto, "tutorialweb3");
		
		clipTuto = Resources.Load("tutorialweb4") as AnimationClip;
		GetComponent<Animation>().AddClip(clipTuto, "tutorialweb4");
		
		string an = "tutorialweb1";
		GetComponent<Animation>()[an].wrapMode = WrapMode.ClampForever; 
		GetComponent<Animation>().CrossFade(an,.3f);
		yield return new WaitForSeconds (GetComponent<Animation>()[an].clip.length + 0.1f);
		
		an = "tutorialweb2";
		GetComponent<Animation>()[an].wrapMode = WrapMode.ClampForever; 
		GetComponent<Animation>().CrossFade(an,.3f);
		yield return new WaitForSeconds (GetComponent<Animation>()[an].clip.length + 0.1f);
		
		an = "tutorialweb3";
		GetComponent<Animation>()[an].wrapMode = WrapMode.ClampForever; 
		GetComponent<Animation>().CrossFade(an,.3f);
		yield return new WaitForSeconds (GetComponent<Animation>()[an].clip.length + 0.1f);
		
		an = "tutorialweb4";
		GetComponent<Animation>()[an].wrapMode = WrapMode.ClampForever; 
		GetComponent<Animation>().CrossFade(an,.3f);
		yield return new WaitForSeconds (GetComponent<Animation>()[an].clip.length + 0.1f);
		
		GetComponent<Animation>()["repouso"].wrapMode = WrapMode.ClampForever; 
		GetComponent<Animation>().CrossFade("repouso",.3f);
		yield return new WaitForSeconds (GetComponent<Animation>()["repouso"].clip.length+0.3f);
		
		GetComponent<Animation>().RemoveClip("tutorialweb1");
		GetComponent<Animation>().RemoveClip("tutorialweb2");
		GetComponent<Animation>().RemoveClip("tutorialweb3");
		GetComponent<Animation>().RemoveClip("tutorialweb4");
		
	}
	
	/// <summary>
	/// Waits for the end of the frame so the frame is fully rendered before ReadPixels copies it
	/// into an RGB24 texture, then writes it as PNG to the path given in name.
	/// </summary>
	public IEnumerator capturarTelaHighSolution(object name)
	{
	
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		
		int multiple = 1;
		
		// With multiple at 1 the target equals the screen size, so a 1280x720 screen gives a
		// 1280x720 image.
		int newWidth = Screen.width * multiple;
		int newHeight = Screen.height * multiple;
		
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0, false);
		
		TextureScale.Bilinear(tex,newWidth,newHeight);
		
		tex.Apply(false);
		
		byte[] bytes = tex.EncodeToPNG();
	  
		File.WriteAllBytes((name as String), bytes);
		
		// The texture is destroyed after writing so each capture doesn't leave one behind.
		DestroyObject(tex);

	}
	
	/// <summary>
	/// A non-string argument stores null; the token is only sent in requests made in the web build.
	/// </summary>
	public void setTokenCliente(object textoToken){
		tokenCliente = textoToken as String;
	}
	
	/// <summary>
	/// Takes effect on the next loadHTfile that PlayFrase starts.
	/// </summary>
	public void setURLServidor(object urlServer){
		urlServidor = urlServer;
		util.debugHT("SERVIDOR ALTERADO: "+urlServidor);
	}
	
	/// <summary>
	/// Stops playback, disposes any earlier request, then starts loadHTfile with the current
	/// urlServidor and the phrase.
	/// </summary>
	public IEnumerator PlayFrase(object frase)
	{
		_Player.SendMessage("touchCalsaDex","true");
		
		_Camera.SendMessage("carregandoDados",String.Empty);
		
		StartCoroutine (pararTodasAnimacoes());
		
		util.carregadorWebPlayer("1");
	
		carregando = true;
		
		// ClearWWW has no yield, so the disposal runs when it is called and this wait ends at
		// once.
		yield return StartCoroutine (ClearWWW());
		
		try {
			StartCoroutine(loadHTfile(urlServidor, frase));
		} catch (Exception err) {
			util.debugHT("loadHTfile -->"+err.Message);
		}
	}	

	//Para WebPLayer
	public void PlayCodigo(object codigo){
		
		_Player.SendMessage("touchCalsaDex","true");
		
		StartCoroutine (pararTodasAnimacoes());
		
		util.carregadorWebPlayer("1");
		
		carregando = true;
		
		// Old numbered clips are removed only once repouso is playing, which the stop above
		// cross-fades to.
		StartCoroutine (apagarAnimationsClips());
		
		// pararTodasAnimacoes ran to its first wait and set the stop flag, so it is cleared here
		// before the new clips start a sequence.
		pararAnimacoes = false;
		
		try {
			montarArquivo(String.Empty,codigo,true);
		} catch (Exception err) {
			util.debugHT("ERROR montarArquivo -->"+err.Message);
		}
	}
	
	public void playWebGlCodigo(object codigo){
		PlayCodigo(codigo);
	}
	
	/// <summary>
	/// Not an iterator: the dispose happens at call time, and the empty enumerator it returns lets
	/// callers yield on it without any wait.
	/// </summary>
	public IEnumerator ClearWWW()
	{
		if(download != null){
			download.Dispose();
			download = null;
		}
		
		return new ArrayList().GetEnumerator();
	}
	
	/// <summary>
	/// Removes numbered clips keyed 0 to total-2, where total is the clip count; with 5 clips t
	/// runs from 0 to 3. Clips under other names count in total but are not removed, and with one
	/// clip or none nothing happens.
	/// </summary>
	public IEnumerator apagarAnimationsClips()
	{
		
		while(!GetComponent<Animation>().IsPlaying("repouso"))yield return null;
		
		int total = GetComponent<Animation>().GetClipCount();
		
		int t = 0;
		
		bool apagar = true;
	
		if(total > 1){
		
			while(apagar == true){
				
				if(t < (total-1)){
					
					AnimationState anim = GetComponent<Animation>()[t.ToString()];
					
					// RemoveClip repeats until the key lookup returns null.
					while(anim!=null){
						GetComponent<Animation>().RemoveClip(t.ToString());
						anim = GetComponent<Animation>()[t.ToString()];
					}
					
					t ++;
				}else{
					
					apagar = false;
				}
				
			}
			
			util.debugHT("animations deleted.");
		}
	}
	
	public void carregandoArquivo(){
		carregando = true;
	}

	/// <summary>
	/// Takes lines already downloaded elsewhere and builds clips straight from them, with no
	/// subtitle or history step.
	/// </summary>
	public void loadHTText(object textobaixado){
		
		carregando = false;
		
		pararAnimacoes = false;

		StartCoroutine (montarLinhas(textobaixado));	
	}
	
	public void setUrlRequest(object url){
		
		urlRequisicao = url as String;
		
	}
	
	public void setUserUID(object uid){
		
		userUID = uid;
		
	}
	/// <summary>
	/// Posts the phrase under campoPost; the web build adds token, legacy and, when set, url
	/// fields, and a set uid adds uid and legacy again.
	/// </summary>
	public IEnumerator loadHTfile(object fileLoad, object fraseok)
	{
	
		WWWForm form = new WWWForm();
		
		form.AddField(campoPost, fraseok.ToString());
		
		if (isRunningWeb) {
			
			form.AddField("token",tokenCliente.ToString());
			
			form.AddField("legacy","true");
			
			if(urlRequisicao != String.Empty)form.AddField("url",urlRequisicao.ToString());
			
		}
		
		if(userUID != null){
			form.AddField("legacy","true");
			form.AddField("uid",userUID.ToString());
		}
		
		download = new WWW(fileLoad as String, form);
		
		yield return download;
		
		// Clip removal starts after the reply in every case and waits for repouso before removing.
		StartCoroutine(apagarAnimationsClips());
		
		if(download != null){
			
			// On a failed request the phrase is spelled letter by letter instead, after
			// util.expRegular, while the subtitle shows the phrase as sent.
			if (download.error != null) {
				
				util.removerCarregador();
				
				util.debugHT("download.error -> : "+download.error);
				
				pararAnimacoes = false;
				carregando = false;
				
				try {
					capturando = true;
					montarSoletrado(util.expRegular(fraseok.ToString()));
					montarLegenda(fraseok.ToString());
					
				} catch (Exception e3) {
					util.debugHT("ERROR montarSoletrado -->"+e3.Message);
				}
			
				_Camera.SendMessage("dadosCarregados",String.Empty);
				
			} else if (download.isDone) { // Encontrou correspondente
				
				util.removerCarregador();
						
				capturando = true;
				pararAnimacoes = false;
				carregando = false;
				
				string resultadoFinalComConversao = String.Empty;
				
				try{
					resultadoFinalComConversao = download.text;
				}catch(Exception e1){
					util.debugHT(e1.ToString());
				}
				
				// Reply markers: empty, credit and client replies only log and build no clips;
				// @erro falls back to spelling; any other text is parsed by montarArquivo and
				// saved to history.
				if(resultadoFinalComConversao.ToString() == String.Empty){
					
					util.debugHT("CONSULTA VAZIA");
					
				}else if(resultadoFinalComConversao.ToString() == "@erro"){
					
					try{
						util.debugHT("DEU @ERRO E SOLETRAR");
						montarSoletrado(util.expRegular(fraseok.ToString()));
						montarLegenda(fraseok.ToString());
					}catch(Exception e2){
						util.debugHT("ERROR montarSoletrado -->"+e2.Message);
					}
					
				}else if(resultadoFinalComConversao.ToString() == "@creditosinsuficientes"){
					
					util.debugHT("CLIENTE COM CREDITOS INSUFICIENTES");
					
				}else if(resultadoFinalComConversao.ToString() == "@clienteinvalido"){
					
					util.debugHT("DOMINIO DO CLIENTE INVALIDO");
					
				}else{
					
					montarArquivo(fraseok,resultadoFinalComConversao,false);
				}
				
				_Camera.SendMessage("dadosCarregados",String.Empty);
			}
			
			// Disposed and cleared here so a later ClearWWW finds nothing to dispose.
			download.Dispose();
			
			download = null;
		}
	}
	

	//Usado para tutorial, e manipular o arquvivo
	public void montarArquivo(object frase, object arquivoCompleto, object isHistory){
		
		object animationsFile = arquivoCompleto;
		
		object fraseToSubtitle = frase;
		
		//Montagem da legenda e o codigo resultante
		if(arquivoCompleto.ToString().Contains("/")){
			
			try {
				String[] splitType = arquivoCompleto.ToString().Split("/"[0]);
				
				fraseToSubtitle = (!String.Empty.Equals(frase) ? frase : splitType[0].ToString()) ;
				
				animationsFile = splitType[1].ToString();
				
			} catch (Exception err) {
				util.debugHT("ERROR montarArquivo -->"+err.Message);
			}
			
		}
		
		try {
			util.debugHT("animationsFile -->"+animationsFile);
			// montarLinhas has no wait before its end, so all clips are added during this call.
			StartCoroutine(montarLinhas(animationsFile));
		} catch (Exception err) {
			util.debugHT("ERROR montarLinhas -->"+err.Message);
		}
		
		
		// Stored for replay by tocarLoop.
		textoLegenda = fraseToSubtitle as String;
		montarLegenda(fraseToSubtitle);
		
		_Camera.SendMessage("dadosCarregados",String.Empty);
		
		// isHistory must be a bool; when false, the subtitle and the clip lines go to
		// PluginsExternos.saveInHistory on the camera.
		if(!(bool)isHistory){
			PluginsExternos plug = _Camera.GetComponent<PluginsExternos>();
		
			plug.saveInHistory(fraseToSubtitle as String, animationsFile as String);
		}
	}
	
	public void montarLegenda(object leg){
		
		//Escreve a legenda
		_Subtitle.SendMessage("setSubtitleMarquee",leg);
	}
	
	/// <summary>
	/// Maps lowercase accented letters to comma-separated clip names and punctuation to word names;
	/// "ã" becomes "a,til", played as clip a then clip til. Other characters pass through
	/// unchanged.
	/// </summary>
	public object mudarLetraComAcento(object nome){         
		 
		 nome = nome.ToString().Replace("ç","ced");
		 nome = nome.ToString().Replace("ã","a,til");
		 nome = nome.ToString().Replace("á","a,agu");
		 nome = nome.ToString().Replace("à","a,cra");
		 nome = nome.ToString().Replace("â","a,cir");
		 nome = nome.ToString().Replace("é","e,agu");
		 nome = nome.ToString().Replace("ê","e,cir");
		 nome = nome.ToString().Replace("í","i,agu");
		 nome = nome.ToString().Replace("õ","o,til");
		 nome = nome.ToString().Replace("ó","o,agu");
		 nome = nome.ToString().Replace("ô","o,cir");
		 nome = nome.ToString().Replace("ú","u,agu");
		 nome = nome.ToString().Replace("!","exclamacao");
		 nome = nome.ToString().Replace("?","interrogacao");
		 nome = nome.ToString().Replace(".","ponto");
		 
		 return nome;
	}
	
	/// <summary>
	/// Builds one numbered clip per spelling piece and starts playback; words are split on single
	/// spaces and an espaco clip goes between them. "oi é" gives keys 0 o, 1 i, 2 espaco, 3 e, 4
	/// agu, so totalAnimacoes ends at 5.
	/// </summary>
	public void montarSoletrado(object dados)
	{
		
		animacoesCriadas = false;

		String[] palavras = dados.ToString().Trim().Split(" "[0]);
		
		char[] arrayManipulacaoPalavras = null;
		
		totalAnimacoesTocadas = 0;
		totalAnimacoes = 0;

		for(int k = 0;k< palavras.Length;k++){
			
			arrayManipulacaoPalavras = palavras[k].ToString().ToCharArray();
			
			// Consecutive spaces give empty words, which add only an espaco clip.
			if(k > 0){
				
				AnimationClip clipx = Resources.Load("espaco") as AnimationClip;
				
				GetComponent<Animation>().AddClip(clipx, totalAnimacoes.ToString());
				
				totalAnimacoes ++;
			}
			
			for (int x = 0; x < arrayManipulacaoPalavras.Length; x++){
			
			if(arrayManipulacaoPalavras[x].ToString() != String.Empty){
				
				object transString = mudarLetraComAcento(arrayManipulacaoPalavras[x].ToString());
				
				String[] splitTransString = transString.ToString().Split(","[0]);
				
				for(int w = 0; w < splitTransString.Length;w++ ){
					
					string tranString = splitTransString[w].ToString();
					
					AnimationClip clip = Resources.Load(tranString) as AnimationClip;
					
					if(clip){
						
						GetComponent<Animation>().AddClip(clip, totalAnimacoes.ToString());
					}else{
						
						// A missing resource is replaced by repouso so the keys stay contiguous
						// and the sequence never waits on a gap.
						clip = Resources.Load("repouso") as AnimationClip;
						GetComponent<Animation>().AddClip(clip, totalAnimacoes.ToString());

					}
					
					totalAnimacoes ++;
				}
			
			}
			}
	   }
	   
	   animacoesCriadas = true;
	   
		try {
			sequenciaAtual = StartCoroutine (playAnimationSequence());
		} catch (Exception err) {
			util.debugHT(err.Message);
		}
	   
	}
	
	public IEnumerator montarLinhas(object dados) {
		
		// Each non-empty line has the form "index,@clip", and the whole clip field is passed on.
		// With "3,@a", key "3" gets resource "a"; totalAnimacoes ends as the count of clips added.
		String[] resultadoFinal = dados.ToString().Split("\n"[0]);
		
		// Reset before the lines are read; each line adds to it through criarLetras.
		totalAnimacoes = 0;
  
		for (int l = 0;l<resultadoFinal.Length;l++){
		
			if(resultadoFinal[l].ToString() != String.Empty ){
				// Each non-empty line needs a comma; without one, index 1 is out of range and the
				// exception ends this coroutine.
				String[] nomeAnimacao = resultadoFinal[l].ToString().Split(","[0]);
				String nomeGestual = nomeAnimacao[1].ToString();
				
				StartCoroutine (criarLetras(nomeAnimacao[0].ToString(), nomeGestual) );

			}
		}
		
		yield break;
	}
	
	/// <summary>
	/// Not an iterator, so the clip is added as soon as it is called, and an empty name after
	/// removing @ adds nothing and isn't counted. Key "0" starts playAnimationSequence, which first
	/// waits a second, so the remaining lines of the same montarLinhas call are added and counted
	/// before any clip plays.
	/// </summary>
	public IEnumerator criarLetras(object nomeAnimacao, object dados) {
			string nomeClip = dados.ToString().Replace("@",String.Empty);
			if(nomeClip != String.Empty){
				AnimationClip clip = Resources.Load(nomeClip) as AnimationClip;
				GetComponent<Animation>().AddClip(clip, nomeAnimacao.ToString());
				totalAnimacoes ++;
				if(nomeAnimacao.ToString() == "0"){
					animacoesCriadas = true;
					sequenciaAtual = StartCoroutine (playAnimationSequence());
				}
			}
			
			return new ArrayList().GetEnumerator();
	}
	
	/// <summary>
	/// Builds a clip from data through HTAnimationFile, with the name prefixed tut_ when
	/// capturarAnimacao is set; the callback counts each ready clip and starts playback when clip
	/// "0" is ready.
	/// </summary>
	public IEnumerator criarAnimacaoClip(object nomeAnimacao, object dados)
	{
		
		HTAnimationFile animation = new HTAnimationFile(_Player,nomeAnimacao,dados,AllOssosHugo);
		
		if(capturarAnimacao)animation.setNameAnim("tut_"+nomeAnimacao);

		animation.init();

		animation.makeAnimation(new AnimationReadyCallback(
		
			 delegate(string name){
				
				totalAnimacoes ++;
				
				if(name == "0"){
					
					animacoesCriadas = true;
					
					try {
						sequenciaAtual = StartCoroutine (playAnimationSequence());
					} catch (Exception e) {
						print(e.ToString());
					}
					
					util.debugHT("Delegate init - "+name.ToString());
					
					animation = null;
				
				}
			 }
		));
		
		return new ArrayList().GetEnumerator();
	}
	
	/// <summary>
	/// Sends dadosCarregados and waits a second, then holds repouso once without counting it and
	/// plays keys from 0 upward, each for its length. With totalAnimacoes 3 it plays 0, 1 and 2 and
	/// ends; with totalAnimacoes 0 it ends right after the first repouso.
	/// </summary>
	public IEnumerator playAnimationSequence()
	{
		
		_Camera.SendMessage("dadosCarregados",String.Empty);
		
		yield return new WaitForSeconds (1.0f);
		

		bool isFirst = false;

		totalAnimacoesTocadas = 0;

		print("playAnimationSequence running!");
		
		// Playback only happens when there is more than one clip. The loop runs until
		// pararAnimacoes is set, either by pararTodasAnimacoes, which also stops this coroutine, or
		// once the count of played clips reaches totalAnimacoes.
		if(GetComponent<Animation>().GetClipCount() > 1){

			while(pararAnimacoes == false){
				
				string animaAtual = totalAnimacoesTocadas.ToString();
				
				if(isFirst == false){
					
					_Subtitle.SendMessage("initMarquee",String.Empty);
					
					GetComponent<Animation>()["repouso"].wrapMode = WrapMode.ClampForever; 
					GetComponent<Animation>().CrossFade("repouso");
					yield return new WaitForSeconds (GetComponent<Animation>()["repouso"].length);
					isFirst = true;
				}else{
					
					// A missing key is not counted: the loop waits a frame for it, as clips
					// built later are added while the sequence is already running.
					if(GetComponent<Animation>()[animaAtual]){

						// ClampForever holds the last pose until the next cross-fade.
						GetComponent<Animation>()[animaAtual].wrapMode = WrapMode.ClampForever; 
						GetComponent<Animation>().CrossFade(animaAtual);
						yield return new WaitForSeconds ( GetComponent<Animation>()[animaAtual].length);
						
						totalAnimacoesTocadas ++;
					}else{
						
						yield return null;
					}
					
				}
				
				util.debugHT("totalAnimacoesTocadas: "+totalAnimacoesTocadas+" == totalAnimacoes: "+totalAnimacoes);

				// End of sequence: back to repouso, tell the camera, stop the subtitle and clear
				// the loop flag so tocarLoop will replay.
				if(totalAnimacoesTocadas == totalAnimacoes){
					
					GetComponent<Animation>()["repouso"].wrapMode = WrapMode.ClampForever; 
					GetComponent<Animation>().CrossFade("repouso");
					yield return new WaitForSeconds (GetComponent<Animation>()["repouso"].length);
					
					_Camera.SendMessage("fimAnimacao",String.Empty);

					pararAnimacoes = true;
					
					util.debugHT("fimanime");
					
					stopSubtitles();
					
					capturando = false;
					
					tocandoLoop = false;
					
				}
				
				if(pararAnimacoes){
					break;
				}
				
			}
		}else{
			
			yield return new WaitForSeconds (0.2f);
		}

	}
	
	public void stopSubtitles(){

		_Subtitle.SendMessage("stopMarquee",String.Empty);

	}
	
	/// <summary>
	/// Toggles: when idle it replays the clips still loaded, from key 0, with the stored subtitle;
	/// when playing it stops and asks the camera to show the share button.
	/// </summary>
	public void tocarLoop(){
		
		if(!tocandoLoop){
			tocandoLoop = true;
			totalAnimacoesTocadas = 0;
			pararAnimacoes = false;
			_Subtitle.SendMessage("setSubtitleMarquee" , textoLegenda);
			sequenciaAtual = StartCoroutine (playAnimationSequence());
		}else{
			StartCoroutine (pararTodasAnimacoes());
			_Camera.SendMessage("showShareButton",String.Empty);
			
		}
		
	}

	/// <summary>
	/// Sets the stop flag and stops the current sequence before its first wait, so callers see the
	/// flag at once and must clear it before a new sequence. The wait then lasts until repouso has
	/// played through once.
	/// </summary>
	public IEnumerator pararTodasAnimacoes() {
		
		tocandoLoop = false;
		
		pararAnimacoes = true;
		
		if(sequenciaAtual != null) StopCoroutine (sequenciaAtual);
		
		_Camera.SendMessage("stopAnimacao",String.Empty);
		
		util.debugHT("parouTodasAnimacoes();");
		
		_Player.SendMessage("touchCalsaDex","true");
		
		_Subtitle.SendMessage("stopMarquee",String.Empty);
		
		GetComponent<Animation>()["repouso"].wrapMode = WrapMode.ClampForever; 
		GetComponent<Animation>().CrossFade("repouso");
		while(GetComponent<Animation>()["repouso"].normalizedTime < 1) yield return null;
		
	}
	
	/// <summary>
	/// Flips loopActived between 0 and 1.
	/// </summary>
	public void ativarDesavitarLoop(){
		
		if(loopActived == 0){
			
			loopActived = 1;
			
		}else{
			
			loopActived = 0;
		}
	}
	
	/// <summary>
	/// Adapts an Action&lt;string&gt; to Boo.Lang.ICallable for HTAnimationFile.makeAnimation; Call
	/// passes args[0] cast to string, so a non-string first argument throws InvalidCastException.
	/// </summary>
	private class AnimationReadyCallback : Boo.Lang.ICallable
	{
		private readonly Action<string> handler;
		
		public AnimationReadyCallback(Action<string> handler)
		{
			this.handler = handler;
		}
		
		public object Call(object[] args)
		{
			handler((string)args[0]);
			return null;
		}
	}
}
