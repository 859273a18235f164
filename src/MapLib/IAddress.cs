/*
 * The address contract for offices and plain addresses. Street, city, state, zip and county id can
 * be set; county name and full address are read-only derived values.
 */
namespace MapLib {
	//-------------------------------------------------------------=======
	//
	public interface IAddress {
		//-------------------------------------------------------------=======
		//
		string StreetAddress {get; set;}
		string City {get; set;}
		string State {get; set;}
		string Zip {get; set;}
		//-------------------------------------------------------------=======
		//
		uint CountyId { get; set; }
		string CountyName { get; }
		string FullAddress { get; }
		string MapAddress { get; set; }
	}
}
