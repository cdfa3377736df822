/*
 * Checks the HTUtil string helpers.
 */
using Xunit;

public class HTUtilTestes
{
	[Fact]
	public void urlCleaned_da_o_site_como_domains_json_o_nomeia()
	{
		HTUtil util = new HTUtil();
		Assert.Equal("exemplo.com.br", util.urlCleaned("WWW.Exemplo.com.br"));
		Assert.Equal("sub.www.exemplo.com", util.urlCleaned("sub.www.exemplo.com"));
		Assert.Equal("wwwexemplo.com", util.urlCleaned("wwwexemplo.com"));
	}

	[Fact]
	public void expRegular_deixa_a_frase_pronta_para_soletrar()
	{
		// Commas and brackets go, runs of spaces and tabs shrink to one, and letters are
		// lowercased, while digits and ! ? . stay.
		Assert.Equal("pão é 2 já! ok? fim.", new HTUtil().expRegular("  Pão,  é (2)\tJá!  OK?  fim. "));
	}
}
