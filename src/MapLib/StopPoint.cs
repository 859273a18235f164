/*
 * One stop on a MapLib route: an address, a count, and for client stops the office they belong to.
 * Distance gives the map distance between two stops, or -1 when none is known.
 */
namespace MapLib {
	public class StopPoint {
		public string Text {
			get { 
				return string.Format("{0} - {1}",Count,Address.FullAddress);
			}
		}

		public Office Office=null;
		public IAddress Address=null;
		public int Count=0;
		public StopPoint() {
		}
		public static double Distance(StopPoint p1,StopPoint p2) {
			MapAddress.MapDistance m=MapAddress.MapDistance.Get(p1.Address.MapAddress,p2.Address.MapAddress,true);
			return (m==null ? -1 : m.Distance);
		}

	}
}
