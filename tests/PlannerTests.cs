/*
 * Plans routes with RouteGroup, Route and the Elberia classes over eight clients and the two
 * loaded offices. The tests check rider counts, the 14-rider limit on merges, leaving out points
 * that have no distance, and the stop order of combined routes. The Elberia classes keep their
 * points and routes in static lists, so that test clears them before each run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using CMN;
using MapLib;
using Xunit;

using static TestData;

// Route planning and the Elberia planner, over the example's offices and clients.
public class PlannerTests {
	/// <summary>
	/// Morning sends the first five of these clients to office 1 and the last three to office 2.
	/// </summary>
	static readonly SimpleAddress[] Clients={
		Addr("12 Oak St","Decatur","30030"),Addr("45 Pine Ave","Decatur","30030"),Addr("300 Elm Rd","East Point","30344"),
		Addr("78 Maple Dr","College Park","30337"),Addr("9 Cedar Ln","Tucker","30084"),Addr("15 Birch St","Kennesaw","30144"),
		Addr("88 Walnut Dr","Acworth","30101"),Addr("210 Spruce Rd","Smyrna","30080")};
	// An address that the maps stand-in does not know.
	static readonly SimpleAddress Nowhere=Addr("1 Nowhere Ln","Atlanta","30303");

	public PlannerTests() { Load(); }

	/// <summary>
	/// Adds one Trip for each rider; a route's Count sums these.
	/// </summary>
	static RoutePoint Point(IAddress pickup,IAddress dropOff,int riders) {
		RoutePoint p=new RoutePoint();
		p.Pickup=pickup;
		p.DropOff=dropOff;
		for(int i=0;i<riders;i++) p.Trips.Add(new Trip());
		return p;
	}
	// Each client goes to office 1 if it is one of the first five, else to office 2.
	static List<RoutePoint> Morning(int riders) {
		return Clients.Select((c,i) => Point(c,Office.Get(i<5 ? 1u : 2u),riders)).ToList();
	}
	// Runs the step, closing each message box that it shows.
	static void Dismissing(System.Action step) {
		// A WinForms timer ticks through the message loop, so its ticks still arrive while the
		// step waits in a modal dialog. Each tick closes every modal form then open.
		using(Timer t=new Timer()) {
			t.Interval=50;
			t.Tick+=(s,e) => { foreach(Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
			t.Start();
			step();
		}
	}
	static StopPoint Stop(IAddress a,Office office,int count) {
		StopPoint s=new StopPoint();
		s.Address=a;
		s.Office=office;
		s.Count=count;
		return s;
	}

	[Fact]
	public void PickupAndDropOffRoutesAreMergedByOffice() {
		// The eight morning points are reversed into eight afternoon ones, 16 points in all. Each
		// group takes its own eight, carrying 8 × 2 = 16 riders.
		List<RoutePoint> all=Morning(2);
		all.AddRange(all.ToList().Select(p => Point(p.DropOff,p.Pickup,2)));
		List<Office> offices=new List<Office> { Office.Get(1),Office.Get(2) };
		RouteGroup pickup=new RouteGroup(RouteGroup.Type.Pickup,"AM");
		pickup.Start(all,offices);
		RouteGroup dropOff=new RouteGroup(RouteGroup.Type.DropOff,"PM");
		dropOff.Start(all,offices);
		foreach(RouteGroup g in new[] { pickup,dropOff }) {
			Assert.Equal(6,g.Routes.Count);
			Assert.Equal(16,g.Routes.Sum(r => r.Count));
			// Each route has exactly one stop whose Office is null, its office stop. Pickup routes
			// end at it and drop-off routes start from it.
			Assert.All(g.Routes,r => Assert.Single(r.Stops,s => s.Office==null));
		}
		Assert.All(pickup.Routes,r => Assert.IsType<Office>(r.Stops.Last().Address));
		Assert.All(dropOff.Routes,r => Assert.IsType<Office>(r.Stops.First().Address));
		Route merged=pickup.Routes.First(r => r.Stops.Count>2);
		// The title shows the stop count, the rider count and the rounded FullDistance.
		Assert.Equal(string.Format("Stops: {0}, Count:{1}, Distance/Time:{2}",merged.Stops.Count,merged.Count,System.Math.Round(merged.FullDistance)),merged.Title);
		// Each line of Text starts with a stop's rider count, here 2.
		Assert.Equal("2 - "+merged.Stops[0].Address.FullAddress,merged.Text.Split('\n')[0]);
	}

	[Fact]
	public void MergesKeepAtMost14Riders() {
		List<RoutePoint> two=Morning(7).Take(2).ToList();
		RouteGroup g=new RouteGroup(RouteGroup.Type.Pickup,"");
		// Two clients with 7 riders each make 14 and merge into one route. The eighth trip added
		// below makes 15, so the next Start keeps two routes; Start replaces the group's routes
		// instead of adding to them.
		g.Start(two,new List<Office> { Office.Get(1) });
		Assert.Single(g.Routes);
		two[1].Trips.Add(new Trip());
		g.Start(two,new List<Office> { Office.Get(1) });
		Assert.Equal(2,g.Routes.Count);
	}

	[Fact]
	public void PointsAndOfficesWithNoDistanceAreLeftOut() {
		Office nowhere=new Office();
		nowhere.StreetAddress="1 Nowhere Ln";
		nowhere.City="Atlanta";
		nowhere.State="GA";
		nowhere.Zip="30303";
		List<RoutePoint> points=Morning(1).Take(1).ToList();
		points.Add(Point(Nowhere,Office.Get(1),1));
		points.Add(Point(Clients[1],nowhere,1));
		RouteGroup g=new RouteGroup(RouteGroup.Type.Pickup,"");
		Dismissing(() => g.Start(points,new List<Office> { Office.Get(1),nowhere }));
		// The client with no geocode and the point bound for the office with no geocode are both
		// dropped, leaving one client and office 1.
		Assert.Equal(new IAddress[] { Clients[0],Office.Get(1) },g.Routes.Single().Stops.Select(s => s.Address));
	}

	[Fact]
	public void DistanceLeavesOutTheReturnLegAndCombineInsertsTheOfficeWhereCheapest() {
		Office o1=Office.Get(1), o2=Office.Get(2);
		StopPoint s1=Stop(o1,null,0), s2=Stop(o2,null,0), oak=Stop(Clients[0],o1,2), birch=Stop(Clients[5],o2,1);
		Route r1=new Route(), r2=new Route();
		r1.Stops.AddRange(new[] { s1,oak,s1 });
		r2.Stops.AddRange(new[] { s2,birch,s2 });
		// Distance is the leg from the office to oak plus 2; FullDistance adds the leg back to the
		// office.
		Assert.Equal(StopPoint.Distance(s1,oak)+2,r1.Distance,6);
		Assert.Equal(r1.Distance+StopPoint.Distance(oak,s1),r1.FullDistance,6);
		Route r=Route.SmartCombine(r1,r2);
		// SmartCombine keeps r1's office at both ends and puts r2's office before birch.
		Assert.Equal(new[] { s1,oak,s2,birch,s1 },r.Stops);
		r.DropOffTransform();
		// DropOffTransform removes the last stop, and PickupTransform then reverses the order.
		Assert.Equal(new[] { s1,oak,s2,birch },r.Stops);
		r.PickupTransform();
		Assert.Equal(new[] { birch,s2,oak,s1 },r.Stops);
	}

	[Fact]
	public void ElberiaMergesTwoClientsOfOneOffice() {
		Elberia.Point.Points.Clear();
		Elberia.Route.Routes.Clear();
		Elberia.Point.Add(Office.Get(1),Morning(2).Take(2).ToList());
		Elberia.Point.MakeDistances();
		Elberia.Route.Start();
		Assert.Equal(2,Elberia.Route.Routes.Count);
		Assert.True(Elberia.Route.NextStep());
		Elberia.Route r=Elberia.Route.Routes.Single();
		// Index 0 is the office at both ends, with no riders; the two clients, 1 and 2, may come
		// in either order between them.
		Assert.Equal(new[] { 0,0,0 },new[] { r.Stops[0],r.Stops[3],r.Counts[0] });
		Assert.Equal(new[] { 1,2 },r.Stops.Skip(1).Take(2).OrderBy(i => i));
		Assert.Equal(4,r.Count);
		// With one route left there is nothing more to merge, so NextStep returns false.
		Assert.False(Elberia.Route.NextStep());
		Elberia.Route c=Elberia.Route.Combine(r,r);
		Assert.Equal(6,c.Stops.Count);
		// Combine accepts the same route twice and adds the counts: 4 + 4 = 8.
		Assert.Equal(8,c.Count);
		Elberia.Point.Points.Clear();
		Elberia.Route.Routes.Clear();
		Elberia.Point.Add(Office.Get(1),new List<RoutePoint> { Point(Nowhere,Office.Get(1),1) });
		Elberia.Point.MakeDistances();
		Elberia.Route.Start();
		// Unlike RouteGroup, Elberia keeps a point that has no known distance, and gives its route
		// a distance of 0.
		Assert.Equal(0,Elberia.Route.Routes.Single().Distance);
	}
}
