// A stand-in for the translation web service that Hugo POSTs a phrase to: on 127.0.0.1 at the port given,
// it prints the form's fields and answers "phrase/lines", one line "k,@letter" for each letter of the
// phrase (lower case, accents dropped), or "@erro" when the phrase holds no letter. It knows no signs.
// Start: dotnet run --project stubs/TranslationServer -- PORT
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

ServidorTraducao.Iniciar(int.Parse(args[0]), ServidorTraducao.Traduzir);
Console.WriteLine("translation service stand-in on http://127.0.0.1:" + args[0] + "/");
Thread.Sleep(Timeout.Infinite);

public static class ServidorTraducao
{
	/// <summary>Answers each POST with responder(the phrase).</summary>
	public static HttpListener Iniciar(int porta, Func<string, string> responder)
	{
		HttpListener ouvinte = new HttpListener();
		ouvinte.Prefixes.Add("http://127.0.0.1:" + porta + "/");
		ouvinte.Start();
		new Thread(() => { while (true) Atender(ouvinte.GetContext(), responder); }) { IsBackground = true }.Start();
		return ouvinte;
	}

	static void Atender(HttpListenerContext contexto, Func<string, string> responder)
	{
		var campos = HttpUtility.ParseQueryString(new StreamReader(contexto.Request.InputStream).ReadToEnd());
		Console.WriteLine("service got: " + string.Join(" ", campos.AllKeys.Select(c => c + "=" + string.Join(",", campos.GetValues(c)))));
		byte[] resposta = Encoding.UTF8.GetBytes(responder(campos["textoParaTraducao"] ?? string.Empty));
		contexto.Response.ContentType = "text/plain; charset=utf-8";
		contexto.Response.OutputStream.Write(resposta);
		contexto.Response.Close();
	}

	public static string Traduzir(string frase)
	{
		string semAcentos = new string(frase.ToLower().Normalize(NormalizationForm.FormD)
			.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());
		string[] linhas = semAcentos.Where(char.IsLetter).Select((letra, k) => k + ",@" + letra).ToArray();
		return linhas.Length == 0 ? "@erro" : frase + "/" + string.Join("\n", linhas);
	}
}
