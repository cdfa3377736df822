/*
 * Drives the scene through clicks, touches, keys and page messages, then checks what the Hugo
 * shows, prints and plays. Each test rebuilds the scene with Montar, so a setting made by a send
 * line lasts only until the next Montar. The platform passed to Montar decides which debug and
 * menu behaviour is expected.
 */
using UnityEngine;
using Xunit;

public class EntradaTestes : TesteCena
{
	[Fact]
	public void J13_os_botoes_de_depuracao_do_editor()
	{
		// In the editor the button at 95 45 is expected to dress the Hugo in the kimono.
		Montar(RuntimePlatform.WindowsEditor);
		Executar("click 95 45");
		Assert.True(Visivel(cena.tocador.Kimono));
		Executar("send Hugo setURLServidor " + Servico);
		string saida = Executar("click 70 680");
		Assert.Contains("service got: textoParaTraducao=Eu sou o hugo e tenho uma novidade para você.", saida);
		Assert.Contains("Hugo plays 0 (e)", saida);
		Assert.Contains("playAnimationSequence running!", Executar("click 180 680"));
		Assert.Contains("Hugo plays 24 (novotutorial_24)", Executar("click 290 680"));
		// Montar without arguments builds a WindowsPlayer scene, where the same click must start
		// no sequence.
		Montar();
		Assert.DoesNotContain("playAnimationSequence", Executar("click 180 680"));
	}

	[Fact]
	public void J14_o_menu_de_ajustes_abre_fecha_e_traduz()
	{
		Montar();
		// With the debug flag on, opening the menu adds the width, height and device lines to the
		// screen text, and 1280 by 720 is expected to report Desktop.
		Executar("send Hugo setURLServidor " + Servico, "send Hugo setFlagDebug true", "click 640 360 2");
		Assert.StartsWith("Qualquer texto | WIDTH: 1280  -  HEIGHT: 720 | TIPO DEVICE: Desktop | NOME DEVICE: ", Tela);
		string saida = Executar("click 300 590", "type Oi", "click 1100 590");
		Assert.Contains("service got: textoParaTraducao=Oi\n", saida);
		Assert.Equal(new[] { "repouso", "o", "i", "repouso" }, Clipes(saida));
		Assert.Equal("Qualquer texto", Tela);
		Executar("click 640 360 2");
		Assert.Contains("WIDTH", Tela);
		Executar("click 640 360 2");
		Assert.Equal("Qualquer texto", Tela);
		// On Android the debug flag leaves the screen text as it was, even after the same click.
		Montar(RuntimePlatform.Android);
		Executar("send Hugo setFlagDebug true", "click 640 360 2");
		Assert.Equal("Qualquer texto", Tela);
		Montar(RuntimePlatform.OSXPlayer);
		Assert.Contains("service got: textoParaTraducao=Oi\n", Executar("send Hugo setURLServidor " + Servico, "click 640 360 2", "click 300 590", "type Oi", "click 1100 590"));
	}

	[Fact]
	public void J15_arrastar_sobre_a_zona_gira_o_Hugo_se_o_toque_estiver_ligado()
	{
		Montar();
		// While touch is on, each 40-unit move turns the Hugo by -10 degrees. Turning touch off
		// keeps it at -10, and turning it back on takes it to -20.
		Executar("touch 640 360 Moved 0 40");
		Assert.Equal(-10f, Cena.Giro(cena.hugo.transform), 3);
		Executar("send Hugo touchCalsaDex false", "touch 640 360 Moved 0 40");
		Assert.Equal(-10f, Cena.Giro(cena.hugo.transform), 3);
		Executar("send Hugo touchCalsaDex true", "touch 640 360 Moved 0 40");
		Assert.Equal(-20f, Cena.Giro(cena.hugo.transform), 3);
	}

	[Fact]
	public void J16_as_setas_e_o_espaco_movem_o_Hugo_que_anda()
	{
		Montar();
		Transform andando = cena.hugoAndando.transform;
		// key RightArrow 10 ends at z 0.2 and key LeftArrow 5 brings it back to 0.1, so each count
		// moves 0.02 either way, and walking left faces -180.
		Assert.Equal(new[] { "HUGO-WALKCYCLE", "HUGO-PARADO" }, Clipes(Executar("key RightArrow 10"), "HugoAndando"));
		Assert.Equal(0.2f, andando.position.z, 3);
		Assert.Equal(0f, Cena.Giro(andando), 3);
		Executar("key LeftArrow 5");
		Assert.Equal(0.1f, andando.position.z, 3);
		Assert.Equal(-180f, Cena.Giro(andando), 3);
		Assert.Equal(new[] { "HUGO-AGACHANDO", "HUGO-PARADO", "HUGO-PULANDO", "HUGO-PARADO", "HUGO-RUNCYCLE_001", "HUGO-PARADO" },
			Clipes(Executar("key DownArrow 1", "key UpArrow 1", "key Space 1"), "HugoAndando"));
	}

	[Fact]
	public void J17_a_camera_fica_onde_comecou()
	{
		Montar();
		// After one frame the camera must be back where it started, whatever it was moved to.
		cena.camera.transform.position = new Vector3(3, 3, 3);
		cena.Quadro();
		Assert.Equal("(0.00, 1.00, -10.00)", cena.camera.transform.position.ToString());
	}

	[Fact]
	public void J18_o_texto_na_camera()
	{
		Montar();
		// The fixed caption is drawn through GUI from the start.
		Assert.Contains("Qualquer texto", GUI.texts);
	}
}
