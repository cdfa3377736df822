/*
 * Plays phrases and codes through the Hugo and checks the clip sequence, the caption and the page
 * calls that go with them. A phrase is sent to the translation service, and the answer, a list of
 * numbered @ entries, plays one clip per entry between rest clips. A failed request falls back to
 * spelling the cleaned phrase, and an error answer is only logged. Codes from the page carry their
 * own caption before a slash and skip the history. Loops, stops, tutorials and clips built from
 * bones are checked the same way, through the printed clip names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TraducaoTestes : TesteCena
{
	[Fact]
	public void J3_a_frase_traduzida_toca_os_sinais_sob_a_legenda_e_vai_ao_historico()
	{
		Montar();
		Executar("send Hugo setURLServidor " + Servico);
		string saida = Executar("send Hugo PlayFrase Oi mundo");
		Assert.Contains("service got: textoParaTraducao=Oi mundo", saida);
		Assert.Equal(new[] { "repouso", "o", "i", "m", "u", "n", "d", "o", "repouso" }, Clipes(saida));
		// The history call gets the phrase and the answer as the service sent it, with the entries
		// joined by escaped newlines.
		Assert.Contains("page: saveInHistory(Oi mundo, 0,@o\\n1,@i\\n2,@m\\n3,@u\\n4,@n\\n5,@d\\n6,@o)", saida);
		string[] marcas = { "page: carregandoDados()", "page: dadosCarregados()", "screen: Qualquer texto | Oi mundo", "Hugo plays 0 (o)", "page: fimAnimacao()", "screen: Qualquer texto\n" };
		// Sorting the marks by position and keeping only those found must give back the full list.
		// So every mark is present, and the loading calls come before the caption, the first clip,
		// the end call and the cleared caption.
		Assert.Equal(marcas, marcas.OrderBy(m => saida.IndexOf(m)).Where(m => saida.Contains(m)));
	}

	[Fact]
	public void J4_sem_o_servico_a_frase_limpa_e_soletrada()
	{
		Montar();
		// PortaLivre's port is no longer listened on, so the request fails.
		Executar("send Hugo setURLServidor http://127.0.0.1:" + PortaLivre() + "/");
		string saida = Executar("send Hugo PlayFrase Pão, já 1!");
		// Spelling splits accented letters into the bare letter plus til or agu, and turns spaces
		// into espaco. The digit 1 gives a rest clip, and ! gives exclamacao.
		Assert.Equal(new[] { "repouso", "p", "a", "til", "o", "espaco", "j", "a", "agu", "espaco", "repouso", "exclamacao", "repouso" }, Clipes(saida));
		Assert.Contains("screen: Qualquer texto | Pão, já 1!", saida);
		// A failed request is not saved to history.
		Assert.DoesNotContain("saveInHistory", saida);
	}

	[Fact]
	public void As_respostas_de_erro_do_servico_soletram_ou_so_ficam_no_registro()
	{
		Montar();
		Executar("send Hugo setURLServidor " + Servico);
		// The stand-in answers "@erro" to a phrase without letters.
		Assert.Equal(new[] { "repouso", "repouso", "espaco", "repouso", "interrogacao", "repouso" }, Clipes(Executar("send Hugo PlayFrase 2 + 2?")));
		// The fixed service maps each error code to its log text, and an empty answer to CONSULTA
		// VAZIA, with no clip and no sequence.
		Executar("send Hugo setURLServidor " + ServicoFixo);
		foreach ((string resposta, string registro) in new[] { ("@creditosinsuficientes", "CREDITOS INSUFICIENTES"), ("@clienteinvalido", "CLIENTE INVALIDO"), ("", "CONSULTA VAZIA") })
		{
			respostaFixa = resposta;
			string saida = Executar("send Hugo PlayFrase Oi");
			Assert.Contains(registro, saida);
			Assert.DoesNotContain("playAnimationSequence", saida);
			Assert.Empty(Clipes(saida));
		}
	}

	[Fact]
	public void J5_um_codigo_da_pagina_toca_com_a_sua_legenda_sem_ir_ao_historico()
	{
		Montar();
		// Only the first sequence here opens with a rest clip. The later ones start straight on
		// their first letter.
		Assert.Equal(new[] { "repouso", "b", "a", "repouso" }, Clipes(Executar(@"send Hugo loadHTText 0,@b\n1,@a")));
		string saida = Executar(@"send Hugo playWebGlCodigo Olá/0,@o\n1,@l\n2,@a");
		Assert.Equal(new[] { "o", "l", "a", "repouso" }, Clipes(saida));
		Assert.Contains("screen: Qualquer texto | Olá", saida);
		Assert.DoesNotContain("saveInHistory", saida);
		Assert.Equal(new[] { "b", "a", "repouso" }, Clipes(Executar(@"send Hugo loadHTText 0,@b\n1,@a")));
		// A code sent while another plays is played whole.
		cena.hugo.SendMessage("PlayCodigo", "Oi/0,@o\n1,@i");
		// Frames run until the first letter of Oi plays, so the Olá code below arrives
		// mid-sequence.
		QuadrosAte("Hugo plays 0 (o)");
		Assert.Equal(new[] { "repouso", "o", "l", "a", "repouso" }, Clipes(Executar(@"send Hugo PlayCodigo Olá/0,@o\n1,@l\n2,@a")));
	}

	[Fact]
	public void J7_tocarLoop_repete_os_ultimos_clipes_e_a_seguir_para()
	{
		Montar();
		Executar(@"send Hugo PlayCodigo Oi/0,@o\n1,@i");
		// The loop replays the last code, and its caption comes back on screen.
		cena.hugo.SendMessage("tocarLoop");
		Assert.Contains("screen: Qualquer texto | Oi", QuadrosAte("Hugo plays 0 (o)"));
		// Sending tocarLoop again while it plays stops it: the share button is shown, only the
		// rest clip plays, and fimAnimacao is not called.
		string saida = Executar("send Hugo tocarLoop");
		Assert.Contains("page: showShareButton()", saida);
		Assert.Equal(new[] { "repouso" }, Clipes(saida));
		Assert.DoesNotContain("fimAnimacao", saida);
		// ativarDesavitarLoop flips loopActived between 1 and 0.
		Executar("send Hugo ativarDesavitarLoop");
		Assert.Equal(1, Campo("loopActived"));
		Executar("send Hugo ativarDesavitarLoop");
		Assert.Equal(0, Campo("loopActived"));
	}

	[Fact]
	public void J8_a_pagina_ou_um_toque_param_a_sequencia()
	{
		// A stop call from the page and a touch with phase Ended both stop a running code the same
		// way and clear the caption.
		foreach (string parar in new[] { "send Hugo pararTodasAnimacoes", "touch 640 360 Ended 1" })
		{
			Montar();
			cena.hugo.SendMessage("PlayCodigo", "Oi/0,@o\n1,@i");
			QuadrosAte("Hugo plays 0 (o)");
			string saida = Executar(parar);
			Assert.Contains("page: stopAnimacao()", saida);
			Assert.Equal(new[] { "repouso" }, Clipes(saida));
			Assert.DoesNotContain("fimAnimacao", saida);
			Assert.Equal("Qualquer texto", Tela);
		}
	}

	[Fact]
	public void J9_o_tutorial_do_app_toca_os_25_clipes()
	{
		Montar();
		string saida = Executar("send Hugo playTutorialApp");
		// The 25 tutorial clips, numbered 0 to 24, play between two rest clips, 27 clips in all.
		Assert.Equal(Enumerable.Range(0, 25).Select(i => "novotutorial_" + i).Prepend("repouso").Append("repouso"), Clipes(saida));
		Assert.Contains("screen: Qualquer texto | Olá! Tudo bem? Meu nome é Hugo", saida);
		Assert.Contains("page: fimAnimacao()", saida);
	}

	[Fact]
	public void J10_o_tutorial_da_web_toca_e_tira_os_seus_clipes()
	{
		Montar();
		Assert.Equal(new[] { "tutorialweb1", "tutorialweb2", "tutorialweb3", "tutorialweb4", "repouso" }, Clipes(Executar("send Hugo playTutorial")));
		// Afterwards only one clip is left on the Animation.
		Assert.Equal(1, cena.hugo.GetComponent<Animation>().GetClipCount());
	}

	[Fact]
	public void J12_clipes_feitos_dos_ossos_tocam_em_ordem()
	{
		Montar();
		// Each bone has three quaternions. Cauda is not a bone of the Hugo, so it is reported as
		// an error.
		string dados = "{\"Quadril\": [[0,0,0,1], [0,0.1,0,0.99], [0,0.2,0,0.98]], \"Ombro_D\": [[0.1,0,0,0.99], [0.2,0,0,0.98], [0.3,0,0,0.95]], \"Cauda\": [[0,0,0,1], [0,0,0,1], [0,0,0,1]]}";
		string saida = Capturar(() =>
		{
			cena.tocador.StartCoroutine(cena.tocador.criarAnimacaoClip("0", dados));
			cena.tocador.StartCoroutine(cena.tocador.criarAnimacaoClip("1", dados));
		});
		Assert.Contains("Error: O osso Cauda nao existe no Hugo.", saida);
		AnimationClip clipe = cena.hugo.GetComponent<Animation>()["0"].clip;
		Assert.Equal("0", clipe.name);
		// Three keys over a length of 0.1 puts the keys 0.05 apart. Two known bones with four
		// rotation components each make the 8 curves.
		Assert.Equal(0.1f, clipe.length, 4);
		Assert.Equal(8, clipe.curves.Count);
		// Curve paths follow the bone hierarchy under HUGO_UNITY, and key 2 holds each bone's
		// third quaternion.
		Assert.Equal(0.2f, clipe.curves[("HUGO_UNITY/Quadril", "localRotation.y")].keys[2].value);
		Assert.Equal(0.95f, clipe.curves[("HUGO_UNITY/Quadril/Coluna/Ombro_D", "localRotation.w")].keys[2].value);
		// Rodar plays the two built clips in the order they were created, then the page is told
		// the animation ended.
		saida = Capturar(cena.Rodar);
		Assert.Equal(new[] { "repouso", "0", "1", "repouso" }, Clipes(saida));
		Assert.Contains("page: fimAnimacao()", saida);
	}
}
