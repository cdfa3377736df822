/*
 * Checks what the page feeds the Hugo and what the Hugo sends back: clothing picked from the page
 * address, clothing presets sent as messages, settings carried into the next translation request,
 * a screen capture saved as PNG, and the startup calls to the page. Private fields of the player
 * are read through Campo to see the bone list and the service address chosen for each platform.
 */
using System;
using System.Buffers.Binary;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PaginaTestes : TesteCena
{
	[Fact]
	public void J1_a_roupa_vem_do_site_da_pagina()
	{
		// The address matters only on WebGL, where the polo site gives the short shirt with its
		// own texture and the straw hat.
		Montar(RuntimePlatform.WebGLPlayer, "https://www.polo.example.com.br/pagina");
		WebGLLoadAndPlayAnimations hugo = cena.tocador;
		Assert.True(Visivel(hugo.camisaCurta));
		Assert.False(Visivel(hugo.camisaLonga));
		Assert.True(Visivel(hugo.chapeuPalha));
		Assert.False(Visivel(hugo.chapeuNatal));
		Assert.Equal("CAMISA_POLO_DS", Textura(hugo.camisaCurta));

		// Another site on WebGL, and the polo site off WebGL, both fall back to the long shirt
		// with no hat.
		foreach ((RuntimePlatform plataforma, string endereco) in new[] { (RuntimePlatform.WebGLPlayer, "https://outro.example/"), (RuntimePlatform.WindowsPlayer, "https://www.polo.example.com.br/") })
		{
			Montar(plataforma, endereco);
			hugo = cena.tocador;
			Assert.True(Visivel(hugo.camisaLonga));
			Assert.False(Visivel(hugo.camisaCurta) || Visivel(hugo.chapeuPalha) || Visivel(hugo.chapeuNatal));
			Assert.Equal("CAMISA_DS", Textura(hugo.camisaLonga));
			Assert.Equal("PELE_DS", Textura(hugo.hugoRosto));
		}
	}

	[Fact]
	public void J2_os_presets_da_pagina_vestem_o_Hugo()
	{
		Montar();
		WebGLLoadAndPlayAnimations hugo = cena.tocador;
		// Each preset replaces the previous one: Natal hides the kimono again, and BeldaRa hides
		// the Christmas hat.
		Executar("send Hugo customHugoOlimpiadasJudo");
		Assert.True(Visivel(hugo.Kimono));
		Assert.False(Visivel(hugo.hugoCalca) || Visivel(hugo.camisaLonga));
		Assert.Equal("KIMONO_DS", Textura(hugo.Kimono));
		Executar("send Hugo customHugoNatal");
		Assert.True(Visivel(hugo.camisaLonga) && Visivel(hugo.chapeuNatal) && Visivel(hugo.hugoCalca));
		Assert.False(Visivel(hugo.Kimono));
		Assert.Equal("LP_CAMISA_NATAL_DS", Textura(hugo.camisaLonga));
		Executar("send Hugo customHugoBeldaRa");
		Assert.False(Visivel(hugo.chapeuNatal));
		Assert.Equal("CAMISA_DS-gravata_RG", Textura(hugo.camisaLonga));
		Executar("send Hugo customHugoPelnorix");
		Assert.Equal("CAMISA-GRAVATA-VERMELHA", Textura(hugo.camisaLonga));
		// Alvotia switches to the shirt mesh without a tie instead of retexturing the long shirt.
		Executar("send Hugo customAlvotia");
		Assert.True(Visivel(hugo.camisaLongaSemGravata));
		Assert.False(Visivel(hugo.camisaLonga));
		Assert.Equal("CAMISA_ALVOTIA", Textura(hugo.camisaLongaSemGravata));
	}

	[Fact]
	public void J6_os_ajustes_da_pagina_vao_no_pedido_seguinte()
	{
		Montar(RuntimePlatform.WebGLPlayer, "https://hugo.example/");
		// The token and request url set by the page go on the next request along with legacy=true.
		// After a rebuild only the uid is sent.
		string saida = Executar("send Hugo setTokenCliente abc", "send Hugo setUrlRequest https://pagina.example/x", "send Hugo setURLServidor " + Servico, "send Hugo PlayFrase oi");
		Assert.Contains("service got: textoParaTraducao=oi token=abc legacy=true url=https://pagina.example/x\n", saida);
		Montar();
		saida = Executar("send Hugo setUserUID 42", "send Hugo setURLServidor " + Servico, "send Hugo PlayFrase oi");
		Assert.Contains("service got: textoParaTraducao=oi legacy=true uid=42\n", saida);
	}

	[Fact]
	public void J11_a_captura_grava_um_png_do_tamanho_da_tela()
	{
		Montar();
		string arquivo = Path.Combine(Path.GetTempPath(), "hugo-captura.png");
		File.Delete(arquivo);
		Executar("send Hugo capturarTelaHighSolution " + arquivo);
		byte[] png = File.ReadAllBytes(arquivo);
		// A PNG signature has PNG at bytes 1 to 3, and the IHDR chunk stores width and height
		// big-endian at offsets 16 and 20, which must match the 1280 by 720 screen.
		Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
		Assert.Equal(1280, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
		Assert.Equal(720, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
	}

	[Fact]
	public void J19_o_Hugo_comeca_e_avisa_a_pagina_uma_vez()
	{
		// The startup output plus one second of waiting must call each page function exactly once.
		string inicio = Montar() + Executar("wait 1");
		Assert.Single(Regex.Matches(inicio, @"page: startCalsaDex\(\)"));
		Assert.Single(Regex.Matches(inicio, @"page: CalsaDexInit\(\)"));
		Assert.Equal(new[] { "Quadril", "Coluna", "Ombro_D", "Pescoco" }, ((ArrayList)Campo("AllOssosHugo")).Cast<string>());
		// The service address depends on the platform: scheme-relative on WindowsPlayer, a full
		// http address on Android, and a different endpoint in the editor.
		Assert.Equal("//translation.example/", Campo("urlServidor"));
		Montar(RuntimePlatform.WindowsEditor);
		Assert.Equal("http://ws.example/traduzirPorIdComLegenda", Campo("urlServidor"));
		Montar(RuntimePlatform.Android);
		Assert.Equal("http://translation.example/", Campo("urlServidor"));
	}
}
