/*
 * Checks address text and comparison rules, the office and county rows that TestData.Load writes,
 * and the county lookup by client number. The constructor calls Load, which writes its rows only
 * on its first call in a run, so each test starts from two offices and two counties. The one test
 * that adds an office re-reads the table before it ends, so the others still see that state.
 */
using System.Linq;

using MapLib;
using Xunit;

using static TestData;

// Address rules, offices and counties.
public class DataTests {
	public DataTests() { Load(); }

	[Fact]
	public void AddressRulesGiveTextAndCounty() {
		// MapAddress trims the street and drops its trailing dot. FullAddress keeps the street
		// text as given, trailing space included, which is where its double space comes from.
		SimpleAddress a=Addr(" 12 Oak St. ","Decatur","30030");
		// County 2 is the row Load inserts as Cobb, so CountyName is read from the loaded county
		// list.
		a.CountyId=2;
		Assert.Equal("12 Oak St, Decatur, GA 30030",AddressUtils.MapAddress(a));
		Assert.Equal(" 12 Oak St.  Decatur, GA 30030",a.FullAddress);
		Assert.Equal("Cobb",a.CountyName);
		// A copy that compares as 0 shows that Copy carries every field Compare looks at.
		SimpleAddress copy=new SimpleAddress();
		AddressUtils.Copy(a,copy);
		Assert.Equal(0,AddressUtils.Compare(a,copy));
		// The key starts with the zip, leaves the city out and shortens the street words, East
		// becoming E and Drive becoming Dr.
		Assert.Equal("30030 5 E Main Dr. Rd.Way",AddressUtils.ZipSortKey(Addr("5 East Main Drive Road Way","X","30030")));
	}

	[Fact]
	public void CompareGradesAddresses() {
		// Compare grades how far the second address is from the first. It gives 0 for the same
		// place despite case, trailing spaces, a zip+4 suffix, an apartment part after a space or
		// slash, or Road against rd. It gives 1 for an extra word at the end, 2 for one in front,
		// 3 for another house number, and 100 for another city or zip. A null second address also
		// gives 0.
		SimpleAddress a=Addr("12 Oak Road","Decatur","30030");
		Assert.Equal(0,AddressUtils.Compare(a,Addr("12 oak rd APT 4","DECATUR ","30030-1234")));
		Assert.Equal(0,AddressUtils.Compare(a,Addr("12 Oak Rd/Apt 4","Decatur","30030")));
		Assert.Equal(1,AddressUtils.Compare(a,Addr("12 Oak Rd East","Decatur","30030")));
		Assert.Equal(2,AddressUtils.Compare(a,Addr("Unit 12 Oak Rd","Decatur","30030")));
		Assert.Equal(3,AddressUtils.Compare(a,Addr("14 Oak Rd","Decatur","30030")));
		Assert.Equal(100,AddressUtils.Compare(a,Addr("12 Oak Rd","Tucker","30030")));
		Assert.Equal(100,AddressUtils.Compare(a,Addr("12 Oak Rd","Decatur","30031")));
		Assert.Equal(0,AddressUtils.Compare(a,null));
	}

	[Fact]
	public void OfficesLoadFromTable() {
		// Load gave office 1 type 1 and office 2 type 3, and the type picks the prefix that
		// FullName puts before the name column. Office 1's county 1 is Fulton.
		Office o=Office.Get(1);
		Assert.Equal(2,Office.Offices.Count);
		Assert.Equal("ADH Center Telbelia",o.FullName);
		Assert.Equal("HOSPITAL LanvoNix",Office.Get(2).FullName);
		Assert.Equal("Fulton",o.CountyName);
		Assert.True(Office.IsADH((uint)Office.IDs.Melmeren));
		Assert.False(Office.IsADH(3));
		Assert.Null(Office.Get(3));
	}

	[Fact]
	public void FindMatchesDirectlyOrThroughAlternates() {
		// Find matches the main address despite case, a suite part and a zip+4 suffix. It also
		// matches any line of altaddress, which Load writes as two addresses split by a semicolon
		// and a newline. A different zip or house number finds nothing.
		Assert.Equal(1u,Office.Find(Addr("100 PEACHTREE ST Suite 2","atlanta","30303-4455")).Id);
		Assert.Equal(1u,Office.Find(Addr("9 Back Rd","Atlanta","30303")).Id);
		Assert.Equal(1u,Office.Find(Addr("7 side st","ATLANTA","30303")).Id);
		Assert.Null(Office.Find(Addr("100 Peachtree St","Atlanta","30304")));
		Assert.Null(Office.Find(Addr("10 Peachtree St","Atlanta","30303")));
		Assert.Null(Office.Find(null));
	}

	[Fact]
	public void OfficeMapAddressIsBuiltWhenBlankAndSetKeepsOnlyNonZeroIds() {
		// Office 1 has no mapaddress value, so MapAddress is built from its parts; office 2's
		// stored value is returned as it is.
		Assert.Equal("100 Peachtree St, Atlanta, GA 30303",Office.Get(1).MapAddress);
		Assert.Equal("50 Church St, Marietta, GA 30060",Office.Get(2).MapAddress);
		Office o=new Office();
		o.set("id",7u);
		o.MapAddress="";
		o.StreetAddress="1 A St";
		// Set fills a blank MapAddress from the parts it has, here only the street. It ignores the
		// second office, whose id is 0, so the count goes from 2 to 3.
		Office.Set(o);
		Office.Set(new Office());
		Assert.Same(o,Office.Get(7));
		Assert.Equal("1 A St",o.MapAddress);
		Assert.Equal(3,Office.Offices.Count);
		// Re-reading the table drops office 7, so later tests still see two offices.
		Office.Load(CMN.DBUtils.OpenConnection);
		Assert.Null(Office.Get(7));
	}

	[Fact]
	public void CountiesLoadFromTable() {
		// The region column was written as lower-case ga, and FullName shows it upper-cased after
		// the name.
		Assert.Equal("Fulton, GA",County.Get(1).FullName);
		Assert.Equal(new[] { "Cobb","Fulton" },County.Items.Select(c => c.Name).OrderBy(n => n));
		Assert.Null(County.Get(3));
		Assert.Equal(0u,County.Empty.Id);
		Assert.Equal("",County.Empty.Name);
	}

	[Fact]
	public void ADHCountyReadsClientsOfAllThreeDatabases() {
		// Load wrote client 111 with county 1 and r_county 2, 222 with 1 and 0, 333 with 0 and 2,
		// 444 with 0 and 0, and no 555. Across the three clients tables, a non-zero r_county wins,
		// else county is used, else the result is 0.
		Assert.Equal(2u,County.ADHCountyId("111"));
		Assert.Equal(1u,County.ADHCountyId("222"));
		Assert.Equal(2u,County.ADHCountyId("333"));
		Assert.Equal(0u,County.ADHCountyId("444"));
		Assert.Equal(0u,County.ADHCountyId("555"));
	}
}
