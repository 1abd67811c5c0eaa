namespace RegGuard
{
	/// <summary>
	/// Class for crating URLs for den Browser seen from Info and WebPurchase Class
	/// </summary>
	class URL
	{
		// Create URL to Register the Key on Web Server
		public static string INETR_CreateURL_WithKey(string sURL, string sLicKey, string sProductDesc, int KeyMode, int ValMode, string sLng)
		{
			string sUrl;
			string s1;

			// Values are appended as given with no URL encoding, so callers must pass text already
			// safe for a query string.
			sUrl = sURL;
			sUrl += "?product=";
			sUrl += sProductDesc;
			s1 = "&keymode=";
			s1 += KeyMode.ToString();
			sUrl += s1;
			sUrl += "&key=";
			sUrl += sLicKey;
			// validatekey is added only when ValMode is non-zero.
			if (ValMode != 0)
			{
				s1 ="&validatekey=";
				s1 += ValMode.ToString();
				sUrl += s1;
			}

			// sLng must not be null; an empty string leaves out the lng parameter.
			if ((sLng).Length > 0)
			{
				sUrl += "&lng=";
				sUrl += sLng;
			}

			return sUrl;
		}


		// Create URL only to Register on Web
		public static string INETR_CreateURL_OnlyRegister(string sURL, string sProductDesc, string sLng)
		{
			string sUrl;

			sUrl = sURL;
			sUrl += "?product=";
			sUrl += sProductDesc;
			if ((sLng).Length > 0)
			{
				sUrl += "&lng=";
				sUrl += sLng;
			}

			return sUrl;
		}
	}
}
