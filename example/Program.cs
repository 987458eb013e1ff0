// Prints what a handful of WebFx calls make of the address given on the command line.
using System;
using syntax;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- <absolute address>");
    return 1;
}

var url = args[0];
var baseUrl = WebFx.GetBaseUrl(new Uri(url));
Console.WriteLine("domain:          " + WebFx.ExtractDomainFromUrl(url, true));
Console.WriteLine("base url:        " + baseUrl);
Console.WriteLine("with page=2:     " + WebFx.UrlAppendParameter(url, "page", "2"));
Console.WriteLine("without page:    " + WebFx.CorrectUrlParameters(WebFx.RemoveUrlParameter(url, "page")));
Console.WriteLine("base + a/b:      " + WebFx.UrlPathCombine(baseUrl, new[] { "a", "b" }));
Console.WriteLine("with unique id:  " + WebFx.UrlAppendUniqueID("t", url));
return 0;
