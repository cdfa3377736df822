// Plays Unity's part on the engine stand-in: builds the scene that the scripts expect (no scene file) and
// plays its frames; and the page's or the person's part: one line, one call or input. It prints what a
// person would see: the log, the page's calls, each clip a Hugo starts, the screen's text, where the Hugos are.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Cena
{
	public readonly GameObject hugo, hugoAndando, camera;
	public readonly WebGLLoadAndPlayAnimations tocador;
	readonly Dictionary<GameObject, string> ondeEstao = new Dictionary<GameObject, string>();
	string telaMostrada;

	public Cena(RuntimePlatform plataforma, string endereco)
	{
		EngineLoop.Reset();
		Application.platform = plataforma;
		Application.absoluteURL = endereco;
		Animation.started = (animacao, estado) => Console.WriteLine(animacao.name + " plays " + estado.name + " (" + estado.clip?.name + ")");

		camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 1, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<camFixed>();
		camera.AddComponent<PluginsExternos>();
		camera.AddComponent<testeGuiOnCam>();
		GameObject legenda = new GameObject("Legenda");
		legenda.AddComponent<MarqueeHT>();
		// Where Hugo stands, in front of the camera: a drag on it turns Hugo.
		GameObject zona = new GameObject("zonaConfig");
		zona.transform.position = new Vector3(0, 1, 0);
		zona.AddComponent<BoxCollider>().size = new Vector3(12.8f, 7.2f, 1);

		hugo = new GameObject("Hugo");
		hugo.AddComponent<Animation>().AddClip(Resources.Load("repouso") as AnimationClip, "repouso");
		GameObject ossos = Filho(hugo, "HUGO_UNITY");
		Filho(Filho(Filho(ossos, "Quadril"), "Coluna"), "Ombro_D");
		Filho(ossos, "Pescoco");
		tocador = hugo.AddComponent<WebGLLoadAndPlayAnimations>();
		tocador._Player = hugo;
		tocador._Camera = camera;
		tocador._Subtitle = legenda;
		tocador.hugoRosto = Malha("UNT-CABECA");
		tocador.hugoCalca = Malha("UNT-CALCA");
		tocador.camisaCurta = Malha("UNT-CAMISA-CURTA");
		tocador.camisaLonga = Malha("UNT-CAMISA-LONGA");
		tocador.camisaLongaSemGravata = Malha("UNT-CAMISA-SEM-GRAVATA");
		tocador.chapeuNatal = Malha("UNT-CHAPEU-NATAL");
		tocador.chapeuPalha = Malha("UNT-CHAPEU-PALHA");
		tocador.Kimono = Malha("UNT-KIMONO");
		showSettings menu = hugo.AddComponent<showSettings>();
		menu._Player = hugo;
		menu._Camera = camera;

		// controle on the signing Hugo would cut every sign with its idle CrossFade, so it walks a Hugo of its own.
		hugoAndando = new GameObject("HugoAndando");
		Animation passos = hugoAndando.AddComponent<Animation>();
		foreach (string nome in new[] { "HUGO-PARADO", "HUGO-WALKCYCLE", "HUGO-AGACHANDO", "HUGO-PULANDO", "HUGO-RUNCYCLE_001" })
			passos.AddClip(Resources.Load(nome) as AnimationClip, nome);
		hugoAndando.AddComponent<controle>();
		Rodar();
	}

	GameObject Filho(GameObject pai, string nome)
	{
		GameObject filho = new GameObject(nome);
		filho.transform.parent = pai.transform;
		return filho;
	}

	GameObject Malha(string nome)
	{
		GameObject malha = Filho(hugo, nome);
		malha.AddComponent<SkinnedMeshRenderer>();
		return malha;
	}

	/// <summary>
	/// send OBJECT METHOD [ARG] | key KEYCODE FRAMES | click X Y [COUNT] | type TEXT | touch X Y PHASE [TAPS] [DX] | wait SECONDS;
	/// then frames run until no coroutine is waiting.
	/// </summary>
	public void Executar(string linha)
	{
		string[] partes = linha.Split(' ');
		switch (partes[0])
		{
			case "send":
				string[] envio = linha.Split(' ', 4);
				object argumento = envio.Length < 4 ? null : bool.TryParse(envio[3], out bool valor) ? valor : envio[3].Replace("\\n", "\n");
				GameObject alvo = GameObject.Find(envio[1]);
				if (alvo) alvo.SendMessage(envio[2], argumento);
				else Console.WriteLine("no object " + envio[1]);
				break;
			case "key":
				Input.keys.Add(Enum.Parse<KeyCode>(partes[1]));
				for (int i = 0; i < int.Parse(partes[2]); i++) Quadro();
				Input.keys.Clear();
				break;
			case "click":
				Event.current = new Event { type = EventType.MouseDown, mousePosition = new Vector2(Numero(partes[1]), Numero(partes[2])), clickCount = partes.Length > 3 ? int.Parse(partes[3]) : 1 };
				Quadro();
				break;
			case "type":
				Input.inputString = linha.Substring(5);
				Quadro();
				break;
			case "touch":
				Input.touches.Add(new Touch
				{
					position = new Vector2(Numero(partes[1]), Numero(partes[2])),
					phase = Enum.Parse<TouchPhase>(partes[3]),
					tapCount = partes.Length > 4 ? int.Parse(partes[4]) : 0,
					deltaPosition = new Vector2(partes.Length > 5 ? Numero(partes[5]) : 0, 0)
				});
				Quadro();
				break;
			case "wait":
				for (float fim = Time.time + Numero(partes[1]); Time.time < fim;) Quadro();
				break;
			default:
				Console.WriteLine("unknown line: " + linha);
				return;
		}
		Rodar();
	}

	static float Numero(string texto) => float.Parse(texto, CultureInfo.InvariantCulture);

	/// <summary>Frames until no coroutine is waiting, 10000 at the most.</summary>
	public void Rodar()
	{
		for (int n = 0; n == 0 || EngineLoop.waiting && n < 10000; n++) Quadro();
	}

	public void Quadro()
	{
		EngineLoop.PlayFrame();
		Event.current = new Event();
		Input.inputString = string.Empty;
		Input.touches.Clear();
		string tela = string.Join(" | ", GUI.texts);
		if (tela != telaMostrada) Console.WriteLine("screen: " + (telaMostrada = tela));
		foreach (GameObject h in new[] { hugo, hugoAndando })
		{
			string onde = h.transform.position + ", turned " + Giro(h.transform).ToString("0.#", CultureInfo.InvariantCulture);
			if (!ondeEstao.TryGetValue(h, out string antes) || antes != onde) Console.WriteLine(h.name + " at " + (ondeEstao[h] = onde));
		}
	}

	/// <summary>The turn around y, in degrees (the Hugos only turn around y).</summary>
	public static float Giro(Transform t) => (float)(2 * Math.Atan2(t.rotation.y, t.rotation.w) * 180 / Math.PI);
}
