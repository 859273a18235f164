/*
 * An office record loaded from the offices table into a static cache keyed by id. It is also an
 * IAddress, so it can serve as a route endpoint. Load replaces the cache contents, Set adds or
 * replaces an entry, and Get and Find read it. Find matches any address to an office either by
 * comparing fields or by one of the office's alternate address strings. MapAddress is computed on
 * first read when the record has none, and stored back into the record.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace MapLib {
	//-------------------------------------------------------------=======
	//
	public class Office:CMN.DBItem<Office>,IAddress {
		//-------------------------------------------------------------=======
		//
		public static bool IsADH(uint office) {
			// True only for the three ids listed in IDs.
			return
				office==(uint)IDs.TELBELIA ||
				office==(uint)IDs.LanvoNix ||
				office==(uint)IDs.Melmeren;

		}
		public static Office Find(IAddress addr) {
			if(addr==null) return null;
			// The first match in dictionary order wins. State and city are compared ignoring case,
			// zip by containment (so "12345-6789" matches an office zip of "12345"), and street by
			// prefix. Failing that, the address's FullAddress must equal one of the alternates,
			// ignoring case.
			foreach(Office o in offices_.Values) {
				if(o.State.ToUpper()==addr.State.ToUpper() && 
					addr.Zip.Contains(o.Zip) &&
					o.City.ToUpper()==addr.City.ToUpper() &&
					addr.StreetAddress.ToUpper().StartsWith(o.StreetAddress.ToUpper())) {
					return o;
				}
				else if(o.FindAlternate( addr.FullAddress )) {
					return o;
				}

			}
			return null;
		}

		/// <summary>
		/// Type must be one of the keys in Types, or the dictionary indexer throws.
		/// </summary>
		public string FullName { get { return string.Format("{0} {1}",Types[Type],Name); } }

		//-------------------------------------------------------------=======
		//
		public enum IDs {
			TELBELIA=1,
			LanvoNix=2,
			Melmeren=104,
		}
		//-------------------------------------------------------------=======
		//
		private static Dictionary<uint,string> types_=null;
		public static Dictionary<uint,string> Types {
			get {
				// The name table is built once, on first access.
				if(types_==null) {
					types_=new Dictionary<uint,string>();
					types_.Add(0,"Unspecified");
					types_.Add(1,"ADH Center");
					types_.Add(2,"DOCTOR");
					types_.Add(3,"HOSPITAL");
				}
				return types_;
			}
		}
		private static Dict_t offices_=new Dict_t();
		public static Dict_t Offices { get { return offices_; } }

		public string Name {
			get { return getString("name"); }
			set { set("name",value); }
		}
		public uint Type {
			get { return getUInt("type"); }
		}
		public string Comment {
			get { return getString("comment"); }
			set { set("comment",value); }
		}
		public string AlternateAddresses {
			get { return getString("altaddress"); }
		}
		public string[] AlternateList {
			get { 
				// Alternates are separated by semicolons or line breaks, and empty pieces are
				// dropped: "A;\r\nB" gives ["A","B"].
				return AlternateAddresses.Split(new string[]{";","\r","\n"},StringSplitOptions.RemoveEmptyEntries);
			}
		}
		public bool FindAlternate(string s) {
			string[] aa=AlternateList;
			foreach(string a in aa) {
				if(a.ToLower()==s.ToLower())  return true;
			}
			return false;
		}
		//-------------------------------------------------------------=======
		//
		public static bool Load(IDbConnection conn) {
			// Clears the shared dictionary in place, so anyone holding the Offices reference sees
			// the new contents.
			offices_.Clear();
			return LoadDict(CMN.DB.QueryCommand("select * from offices",conn,null), offices_);
		}

		//-------------------------------------------------------------=======
		//
		public static void Set(Office o) {
			// Records with id 0 are not stored, and a record with an existing id replaces the old
			// one.
			if(o.Id!=0) {
				offices_[o.Id]=o;
			}
		}
		//-------------------------------------------------------------=======
		//
		public static Office Get(uint id) {
			return offices_.ContainsKey(id) ? offices_[id] : null;
		}

		//-------------------------------------------------------------=======
		//
		public string StreetAddress { get { return getString("address").Trim(); } set { set("address",value); } }
		public string City { get { return getString("city").Trim(); } set { set("city",value); } }
		public string State { get { return getString("state").Trim(); } set { set("state",value); } }
		public string Zip { get { return getString("zip").Trim(); } set { set("zip",value); } }
		
		public uint CountyId { get { return getUInt("county"); } set { set("county",value); } }
		public string MapAddress {
			get { 
				string ma=getString("mapaddress");
				// Once computed, the value is saved in the record, so later changes to the address
				// fields do not change it until mapaddress is set again.
				if(ma.Length==0) {
					ma=AddressUtils.MapAddress(this);
					set("mapaddress",ma);
				}
				return ma;
			}
			set { set("mapaddress",value); }
		}
		public string FullAddress { get { return AddressUtils.FullAddress(this); } }
		public string CountyName { get { return AddressUtils.CountyName(this); } }
	}
}
