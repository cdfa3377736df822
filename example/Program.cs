// Starts Hugo's scene on the engine stand-in, then reads the page's calls and the person's input, a line each
// (see Cena.Executar). Options: --platform RUNTIMEPLATFORM (WindowsPlayer), --url PAGE, --server TRANSLATION-SERVICE.
using System;
using UnityEngine;

RuntimePlatform plataforma = RuntimePlatform.WindowsPlayer;
string endereco = null, servidor = null;
for (int i = 0; i + 1 < args.Length; i += 2)
{
	if (args[i] == "--platform") plataforma = Enum.Parse<RuntimePlatform>(args[i + 1]);
	else if (args[i] == "--url") endereco = args[i + 1];
	else if (args[i] == "--server") servidor = args[i + 1];
}
Cena cena = new Cena(plataforma, endereco);
if (servidor != null) cena.Executar("send Hugo setURLServidor " + servidor);
string linha;
while ((linha = Console.ReadLine()) != null)
	if (linha.Trim().Length > 0) cena.Executar(linha.Trim());
