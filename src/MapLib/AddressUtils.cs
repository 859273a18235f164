/*
 * Static helpers shared by the IAddress types: comparing how close two addresses are, copying
 * fields, and building the map lookup string, the display string, a zip sort key and the county
 * name. Office and SimpleAddress get FullAddress and CountyName from here, and Office also builds
 * its MapAddress here when the record has none stored. CountyName reads County's cache, so
 * County.LoadList must run first for names to appear.
 */
using System;

using Utils.DB;

using CMN;

namespace MapLib
{
	public static class AddressUtils
	{
		//-------------------------------------------------------------=======
		//
		public static int Compare(IAddress a1,IAddress a2) {
			if(a1==null || a2==null) return 0; // something wrong, don't sort it

			string c1=a1.City.ToUpper().Trim();
			string c2=a2.City.ToUpper().Trim();

			string s1=a1.State.ToUpper().Trim();
			string s2=a2.State.ToUpper().Trim();

			string a;
			string b;

			a=a1.StreetAddress.ToUpper().Trim();
			// "/APT" becomes " APT", so a suffix written either way is cut at the same point.
			a=a.Replace("/APT"," APT");
			if(a.Contains(" APT")) a=a.Substring(0,a.IndexOf(" APT"));

			b=a2.StreetAddress.ToUpper().Trim();
			b=b.Replace("/APT"," APT");
			if(b.Contains(" APT")) b=b.Substring(0,b.IndexOf(" APT"));

			a=a.Replace("ROAD","RD").Replace("DRIVE","DR");
			b=b.Replace("ROAD","RD").Replace("DRIVE","DR");
			
			string z1=a1.Zip.Trim();
			// Keeps only the part before the dash, so "12345-6789" compares as "12345".
			if(z1.Contains("-")) z1=z1.Substring(0,z1.IndexOf('-'));
			string z2=a2.Zip.Trim();
			if(z2.Contains("-")) z2=z2.Substring(0,z2.IndexOf('-'));

			int result=0;
			if(c1!=c2 || s1!=s2 || z1!=z2) {
				result=100; // sort it
			}
			else if(a!=b) {
				if(a.StartsWith(b) || b.StartsWith(a)) {
					result=1;
				}
				else if(a.Contains(b) || b.Contains(a)) {
					result=2; // sort it
				}
				else {
					result=3;
				}
			}
			
			return result;
		}
		//-------------------------------------------------------------=======
		//
		public static void Copy(IAddress source, IAddress dest) {
			dest.StreetAddress=source.StreetAddress;
			dest.City=source.City;
			dest.State=source.State;
			dest.Zip=source.Zip;
			dest.MapAddress=source.MapAddress;
			dest.CountyId=source.CountyId;
		}

		//----------------------------------------------------------------------
		//
		public static string MapAddress(IAddress a) {
			// Spaces, commas and periods are trimmed from street and city, and again from the
			// joined string, so "S.", "C," with state Y and zip Z gives "S, C, Y Z".
			string s=a.StreetAddress;
			string c=a.City;
			string y=a.State;
			string z=a.Zip;
			//
			s=s.Trim(new Char[] {' ',',','.'});
			c=c.Trim(new Char[] {' ',',','.'});
			//
			string address=s+", "+c+", "+y+" "+z;
			address=address.Trim(new Char[]{' ',',','.'});
			return address;
		}

		//----------------------------------------------------------------------
		//
		public static string FullAddress(IAddress addr) {
			return
				string.Format("{0} {1}, {2} {3}",
					addr.StreetAddress,
					addr.City,
					addr.State,
					addr.Zip);
		}
		//----------------------------------------------------------------------
		//
		public static string ZipSortKey(IAddress addr) {
			// The zip comes first, so sorting on this key groups addresses by zip and then by
			// street. Only the East, Drive and Road spellings are shortened.
			string streetAddress=addr.StreetAddress.Replace("East ","E ").Replace("Drive ","Dr. ").Replace("Road ","Rd.");
			return string.Format("{0} {1}",addr.Zip,streetAddress);
		}
		//----------------------------------------------------------------------
		//
		public static string CountyName(IAddress addr) {
			// Returns an empty string when the county id is not in County's cache.
			string result ="";
			County obj=County.Get(addr.CountyId);
			if(obj!=null) {
				result=obj.Name;
			}
			return result;
		}
	}
}
