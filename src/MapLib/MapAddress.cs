using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

namespace MapLib {
	//-------------------------------------------------------------=======
	// An address on the map: its title, its map address text and its geocoded position.
	public class MapAddress {
		private string title_;
		private string address_;
		private MapPosition position_=null;
		public string Title { get { return title_; } }
		public string Address { get { return address_; } }
		/// <summary>
		/// Null when the maps service could not geocode the address.
		/// </summary>
		public MapPosition Position { get { return position_; } }

		public MapAddress(string title,string address) {
			title_=title;
			address_=address;
			float? lat=null;
			float? lng=null;
			string err="";
			if(GoogleAPIUtilities.GetLocationByAddress(address,ref lat,ref lng,ref err)) {
				position_=new MapPosition(address,lat.Value,lng.Value);
			}
		}

		//-------------------------------------------------------------=======
		//
		public class MapPosition {
			public string Text;
			public double Lat;
			public double Lng;
			public MapPosition(string text,double lat,double lng) {
				Text=text;
				Lat=lat;
				Lng=lng;
			}
		}

		//-------------------------------------------------------------=======
		// The road distance between two map addresses, in miles.
		public class MapDistance {
			private static Dictionary<string,MapDistance> kept_=new Dictionary<string,MapDistance>();
			public double Distance;

			/// <summary>
			/// From the distance-matrix service, or null where it has none. With useKept a distance
			/// found before is given again without asking the service.
			/// </summary>
			public static MapDistance Get(string from,string to,bool useKept) {
				string key=from+"\n"+to;
				if(useKept && kept_.ContainsKey(key)) return kept_[key];
				string err="";
				string json=GoogleAPIUtilities.GetDistanceJSON(from,to,ref err);
				if(json==null) return null;
				JToken element=JObject.Parse(json).SelectToken("rows[0].elements[0]");
				if(element==null || (string)element["status"]!="OK") return null;
				MapDistance md=new MapDistance();
				// The service gives meters in value whatever the units asked for.
				md.Distance=(double)element["distance"]["value"]/1609.344;
				kept_[key]=md;
				return md;
			}
		}
	}
}
