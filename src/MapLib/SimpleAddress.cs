/*
 * An in-memory IAddress with no record behind it. Street, city, state, zip and county id are plain
 * fields, while county name, full address and map address are computed through AddressUtils on
 * each read. Setting MapAddress has no effect, so the map string always follows the current
 * fields.
 */
namespace MapLib {
	//-------------------------------------------------------------=======
	//
	public class SimpleAddress:IAddress {
		//-------------------------------------------------------------=======
		//
		private string address_=null;
		private string city_=null;
		private string state_=null;
		private string zip_=null;
		//-------------------------------------------------------------=======
		//
		public string StreetAddress { get { return address_; } set { address_=value; } }
		public string City { get { return city_; } set { city_=value; } }
		public string State { get { return state_; } set { state_=value; } }
		public string Zip { get { return zip_; } set { zip_=value; } }
		//-------------------------------------------------------------=======
		//
		private uint county_=0;	
		public uint CountyId { get { return county_; } set { county_=value; } }
		public string CountyName { get { return AddressUtils.CountyName(this); } }
		
		
		//-------------------------------------------------------------=======
		//
		public string FullAddress { get { return AddressUtils.FullAddress(this); } }
		public string MapAddress { get { return AddressUtils.MapAddress(this); } set {} }

	}
}
