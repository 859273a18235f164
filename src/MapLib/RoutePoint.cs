/*
 * Holds one client's pickup and drop-off addresses and the trips between them. RouteGroup takes
 * the client end according to its direction and uses the trip count as the stop's count. Title is
 * a two-entry string array, empty strings by default.
 */
using System.Windows.Forms;

using CMN;

namespace MapLib {
	//-------------------------------------------------------------=======
	//
	public class RoutePoint {
		//-------------------------------------------------------------=======
		//
		private IAddress pa_=null;
		private IAddress do_=null;
		private Trip.List_t trips_=new Trip.List_t();
		public Trip.List_t Trips { get { return trips_; } }

		public IAddress Pickup { get { return pa_; } set { pa_=value; } }
		public IAddress DropOff { get { return do_; } set { do_=value; } }

		private string[] title_=new string[]{"",""};
		public string[] Title { get { return title_; } set { title_=value; } }

	}
}
