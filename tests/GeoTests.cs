/*
 * Checks that MapAddress gets a position through GoogleAPIUtilities and that a failed lookup
 * returns false with an error. It also checks that MapDistance.Get turns meters into miles and
 * keeps its answers. The distance test points the static BaseUrl where requests fail, to tell kept
 * answers from new requests, and puts it back in a finally block because the other tests read it.
 */
using MapLib;
using Newtonsoft.Json.Linq;
using Xunit;

// Geocoding and road distances, through the maps stand-in serving example/places.txt.
public class GeoTests {
	const string Oak="12 Oak St, Decatur, GA 30030";
	const string Church="50 Church St, Marietta, GA 30060";
	const string Unlisted="1 Nowhere Ln, Atlanta, GA 30303";
	const string Unit="45 Pine Ave #2, Decatur, GA 30030";

	[Fact]
	public void MapAddressIsGeocoded() {
		MapAddress a=new MapAddress("Oak",Oak);
		Assert.Equal(33.7748,a.Position.Lat,4);
		Assert.Equal(-84.2963,a.Position.Lng,4);
		// An address that can't be geocoded leaves Position null instead of throwing.
		Assert.Null(new MapAddress("none",Unlisted).Position);
		Assert.Equal(33.77,new MapAddress("Unit",Unit).Position.Lat,4);
	}

	[Fact]
	public void UnknownAddressGivesFalseAndTheError() {
		// Starting lat and lng as non-null lets the test show that a failed lookup leaves them
		// untouched.
		float? lat=1;
		float? lng=2;
		string err="";
		Assert.False(GoogleAPIUtilities.GetLocationByAddress(Unlisted,ref lat,ref lng,ref err));
		Assert.NotEqual("",err);
		Assert.Equal(1f,lat);
	}

	[Fact]
	public void DistanceIsInMilesAndKept() {
		MapAddress.MapDistance d=MapAddress.MapDistance.Get(Oak,Church,true);
		// The miles are the meters value divided by 1609.344; the 30681 meters checked below, for
		// instance, would give about 19.06.
		Assert.Equal(19.06,d.Distance,2);
		Assert.Null(MapAddress.MapDistance.Get(Oak,Unlisted,true));
		Assert.NotNull(MapAddress.MapDistance.Get(Unit,Church,true));
		string url=GoogleAPIUtilities.BaseUrl;
		GoogleAPIUtilities.BaseUrl="http://127.0.0.1:9/";
		try {
			// With every request failing, Same proves the first answer came from the kept
			// dictionary. With useKept false the call must ask the service, so it gives null.
			Assert.Same(d,MapAddress.MapDistance.Get(Oak,Church,true));
			Assert.Null(MapAddress.MapDistance.Get(Oak,Church,false));
		}
		finally {
			GoogleAPIUtilities.BaseUrl=url;
		}
	}

	[Fact]
	public void DistanceJSONAsksTheMatrixAndTheDirectionsServices() {
		string err=null;
		JObject m=JObject.Parse(GoogleAPIUtilities.GetDistanceJSON(Oak,Church,ref err));
		// The matrix text is given in miles, while MapDistance reads the meters value beside it.
		Assert.Equal("19.1 mi",(string)m.SelectToken("rows[0].elements[0].distance.text"));
		JObject r=JObject.Parse(GoogleAPIUtilities.GetDistanceJSON(33.7748f,-84.2963f,33.953f,-84.55f,ref err));
		Assert.Equal(30681,(int)r.SelectToken("routes[0].legs[0].distance.value"));
		// err started as null, and neither successful call sets it.
		Assert.Null(err);
		// A path the service doesn't serve returns null and leaves the status, here 404, in err.
		Assert.Null(GoogleAPIUtilities.GetJSON("nothing?",ref err));
		Assert.Contains("404",err);
	}
}
