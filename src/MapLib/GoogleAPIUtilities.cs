/*
 * Builds Google Maps web service requests from coordinates or addresses, downloads them with
 * WebClient, and returns raw JSON or parsed coordinates. Both GetDistanceJSON overloads only build
 * a relative query and hand it to GetJSON, which prefixes BaseUrl and appends the key. Errors are
 * not thrown: the exception message goes into the ref error argument and the method returns null
 * or false.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace MapLib
{
    public static class GoogleAPIUtilities
    {
        public const string KeyAPI = "YOUR_GOOGLE_API_KEY";

        /// <summary>
        /// The maps API's base address: appSettings "MapsApiUrl" of the program's .config, else Google's.
        /// </summary>
        public static string BaseUrl = System.Configuration.ConfigurationManager.AppSettings["MapsApiUrl"] ?? "https://maps.googleapis.com/maps/api/";

        /// <summary>
        /// Requests a directions route between two coordinate pairs.
        /// </summary>
        public static string GetDistanceJSON(float lat1, float lng1, float lat2, float lng2, ref string err)
        {
            var url = "directions/json?";
            url += string.Format("origin={0},{1}", lat1, lng1);
            url += string.Format("&destination={0},{1}", lat2, lng2);
            url += "&waypoints=optimize:true";
                return GetJSON(url,ref err);


        }

        /// <summary>
        /// Queries the distance matrix for one origin and one destination address, escaping each so
        /// spaces and commas survive.
        /// </summary>
        public static string GetDistanceJSON(string address1, string address2, ref string err)
        {
            var url = "distancematrix/json?units=imperial&";
            url += string.Format("origins={0}",Uri.EscapeDataString(address1));
            url += string.Format("&destinations={0}", Uri.EscapeDataString(address2));
            return GetJSON(url, ref err);
        }


        /// <summary>
        /// Uses only the first geocode result. An empty results array throws while indexing, so
        /// error gets the message, false is returned, and the coordinates keep their prior values.
        /// </summary>
        public static bool GetLocationByAddress(string address, ref float? latitude, ref float? longitude, ref string error)
        {
            try
            {
                var url = string.Format("{0}geocode/json?address={1}&key={2}", BaseUrl, Uri.EscapeDataString(address), KeyAPI);
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    string downloadString = client.DownloadString(url);
                    dynamic results = JsonConvert.DeserializeObject(downloadString);
                    dynamic location = results["results"][0]["geometry"]["location"];

                    latitude = Convert.ToSingle(location["lat"]);
                    longitude = Convert.ToSingle(location["lng"]);
                }

                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            return false;
        }

        public static string GetJSON(string urlData, ref string error)
        {
            try
            {
                // urlData must already contain "?", since only "&key=" is added;
                // "directions/json?origin=1,2" becomes BaseUrl plus that plus the key parameter.
                var url = string.Format("{0}{1}&key={2}", BaseUrl, urlData, KeyAPI);
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    return client.DownloadString(url);

                  
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            return null;
        }
    }
}
