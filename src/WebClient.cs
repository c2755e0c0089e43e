using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;

/// <summary>
/// The game's own HTTP helper for the GMS server (not System.Net.WebClient).
/// </summary>
public static class WebClient
{
	static readonly HttpClient client = new HttpClient();

	/// <summary>
	/// The hardware address of the first network interface that has one, as hex digits, or an empty string.
	/// </summary>
	public static string GetMacAddress()
	{
		foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
		{
			if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
			{
				continue;
			}
			string mac = nic.GetPhysicalAddress().ToString();
			if (mac.Length > 0)
			{
				return mac;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// POSTs the body as text and waits for the answer; returns the answer's body, or null on failure.
	/// </summary>
	public static string httpWebRequestAndResponse(string url, string body)
	{
		try
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new StringContent(body, Encoding.UTF8, "text/plain");
			using (HttpResponseMessage response = client.Send(request))
			{
				if (!response.IsSuccessStatusCode)
				{
					return null;
				}
				using (System.IO.StreamReader reader = new System.IO.StreamReader(response.Content.ReadAsStream(), Encoding.UTF8))
				{
					return reader.ReadToEnd();
				}
			}
		}
		catch (System.Exception)
		{
			return null;
		}
	}
}
