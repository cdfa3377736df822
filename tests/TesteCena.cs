using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the start's scene and reads what it prints, as a person at the start would.</summary>
public abstract class TesteCena : IDisposable
{
	static string servico, servicoFixo;
	/// <summary>What the service at ServicoFixo answers.</summary>
	protected static string respostaFixa;
	readonly TextWriter console = Console.Out;
	readonly StringWriter saida = new StringWriter();
	protected Cena cena;

	protected TesteCena() => Console.SetOut(saida);
	public void Dispose() => Console.SetOut(console);

	/// <summary>The translation service stand-in.</summary>
	protected static string Servico => servico ??= Ouvir(ServidorTraducao.Traduzir);

	/// <summary>A service that answers respostaFixa to every phrase.</summary>
	protected static string ServicoFixo => servicoFixo ??= Ouvir(frase => respostaFixa);

	static string Ouvir(Func<string, string> responder)
	{
		int porta = PortaLivre();
		ServidorTraducao.Iniciar(porta, responder);
		return "http://127.0.0.1:" + porta + "/";
	}

	protected static int PortaLivre()
	{
		TcpListener ouvinte = new TcpListener(IPAddress.Loopback, 0);
		ouvinte.Start();
		int porta = ((IPEndPoint)ouvinte.LocalEndpoint).Port;
		ouvinte.Stop();
		return porta;
	}

	protected string Capturar(Action acao)
	{
		saida.GetStringBuilder().Clear();
		acao();
		return saida.ToString();
	}

	protected string Montar(RuntimePlatform plataforma = RuntimePlatform.WindowsPlayer, string endereco = null) =>
		Capturar(() => cena = new Cena(plataforma, endereco));

	protected string Executar(params string[] linhas) => Capturar(() => { foreach (string linha in linhas) cena.Executar(linha); });

	/// <summary>Frames until the marca is printed; what was printed meanwhile.</summary>
	protected string QuadrosAte(string marca) => Capturar(() =>
	{
		for (int n = 0; !saida.ToString().Contains(marca); n++)
		{
			Assert.True(n < 1000, marca + " never came");
			cena.Quadro();
		}
	});

	/// <summary>The clips that a Hugo started, in order.</summary>
	protected static List<string> Clipes(string texto, string quem = "Hugo") => texto.Split('\n')
		.Where(l => l.StartsWith(quem + " plays ")).Select(l => l.Substring(l.IndexOf('(') + 1).TrimEnd(')')).ToList();

	protected static string Tela => string.Join(" | ", GUI.texts);

	protected static bool Visivel(GameObject malha) => malha.GetComponent<SkinnedMeshRenderer>().enabled;

	protected static string Textura(GameObject malha) => malha.GetComponent<SkinnedMeshRenderer>().material.mainTexture?.name;

	protected object Campo(string nome) =>
		typeof(WebGLLoadAndPlayAnimations).GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cena.tocador);
}
