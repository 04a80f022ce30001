// Stand-in for the outside HTTP helper class wwHttp, which no registry serves: only the members the
// update checker calls, doing real HTTP through HttpWebRequest.
using System.IO;
using System.Net;

public class wwHttp
{
    /// <summary>Whether a failed request throws; otherwise GetUrlStream returns null.</summary>
    public bool ThrowExceptions { get; set; }

    /// <summary>The proxy to go through, as http://host:port; none when empty.</summary>
    public string ProxyAddress { get; set; }
    public string ProxyUsername { get; set; }
    public string ProxyPassword { get; set; }

    /// <summary>The response of the last request.</summary>
    public HttpWebResponse WebResponse { get; private set; }

    /// <summary>Requests the address and returns a reader of the response's body.</summary>
    public StreamReader GetUrlStream(string url)
    {
        try
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            if (!string.IsNullOrEmpty(ProxyAddress))
            {
                request.Proxy = new WebProxy(ProxyAddress);
                if (!string.IsNullOrEmpty(ProxyUsername))
                {
                    request.Proxy.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword);
                }
            }
            WebResponse = (HttpWebResponse)request.GetResponse();
            return new StreamReader(WebResponse.GetResponseStream());
        }
        catch (WebException)
        {
            if (ThrowExceptions) throw;
            return null;
        }
    }
}
