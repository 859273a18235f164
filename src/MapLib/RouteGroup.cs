/*
 * Plans routes in one direction, pickup or drop-off. Start clears all state and registers each
 * office and each trip's client end as a StopPoint, keeping only those whose distances to every
 * earlier point can be found. It seeds one office, client, office route per client point and
 * merges routes with NextStep. It then trims each route for its direction. Points holds every
 * registered stop, and Offices maps each office to its single stop object, so seeded routes share
 * it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Utils;
using Utils.UI;

using CMN;

namespace MapLib {
	//-------------------------------------------------------------=======
	//
	public class RouteGroup {
	//-------------------------------------------------------------=======
		public enum Type { Pickup,DropOff };
		//-------------------------------------------------------------=======
		//
		private Type type_;
		private string title_="";
		public string Title { get { return title_; } }
		//-------------------------------------------------------------=======
		//
		public List<Route> Routes=new List<Route>();
		private List<StopPoint> Points=new List<StopPoint>();
		public List<StopPoint> FreePoints=new List<StopPoint>();
		public Dictionary<Office,StopPoint> Offices=new Dictionary<Office,StopPoint>();


		//-------------------------------------------------------------=======
		//
		public RouteGroup(Type t,string title) {
			type_=t;
			title_=title;
		}

		//-------------------------------------------------------------=======
		//
		private bool NextStep() {
			Route r1max=null;
			Route r2max=null;
			Route rmax=null;
			bool found=false;
			double dmax=0;
			foreach(Route r1 in Routes) {
				foreach(Route r2 in Routes) {
					if(r1==r2) {
						continue;
					}
					Route r=Route.SmartCombine(r1,r2);
					double d=r1.Distance+r2.Distance-r.Distance;
					int rc=r.Count;
					if(d>0 && rc<=14) {
						if(dmax==0 || d>dmax) {
							r1max=r1;
							r2max=r2;
							rmax=r;
							dmax=d;
							found=true;
						}
					}
				}
			}
			if(found) {
				List<Route> ss=new List<Route>();
				ss.AddRange(Routes);
				ss.Remove(r1max);
				ss.Remove(r2max);
				ss.Add(rmax);
				Routes.Clear();
				Routes.AddRange(ss);
				return true;
			}
			return false;
		}
		//-------------------------------------------------------------=======
		//
		public void Start(List<RoutePoint> allpoints,List<Office> offices) {
			Routes.Clear();
			Points.Clear();
			Offices.Clear();
			// The progress range is points times offices, with one tick for each inner iteration.
			int count=allpoints.Count*offices.Count;
			ProgressForm f=new ProgressForm();
			f.Text="Calculate Distances Between all Addresses";
			f.SetRange(0,count);
			f.Show();
			int n=0;
			foreach(Office om in offices) {
				AddOffice(om);
				foreach(RoutePoint t in allpoints) {
					f.SetProgress(++n);
					// For drop-off, the client end is the trip's drop-off and the office end its
					// pickup; for pickup the two are swapped.
					IAddress pa=(type_==Type.DropOff ? t.DropOff : t.Pickup);
					IAddress do_=(type_==Type.DropOff ? t.Pickup : t.DropOff);
					// Only points whose office end is this office get a starting route office,
					// client, office; none when the office or the point has no distances.
					if(do_==om && Offices.ContainsKey(om)) {
						StopPoint sp=AddPoint(om,pa,t.Trips.Count);
						if(sp==null) continue;
						Route R=new Route();
						R.Stops.Add(Offices[om]);
						R.Stops.Add(sp);
						// sp.Office is om here, so the route starts and ends at the same stop
						// object.
						R.Stops.Add(Offices[sp.Office]);
						Routes.Add(R);
					}
				}				
			}
			f.Stop();
			// The limit of six is checked only after a successful merge, so at least one merge is
			// tried even when there are already six or fewer routes.
			while(NextStep()) {
				if(Routes.Count<=6) break;
			}
			foreach(Route R in Routes) {
				if(type_==Type.DropOff) R.DropOffTransform(); else R.PickupTransform();
			}

		}
		private void AddOffice(Office o) {
			StopPoint p=new StopPoint();
			p.Address=o;
			// An office whose distances fail is left out of Offices, so the check before seeding
			// skips all its points.
			if(MakeDistances(p)) {
				Offices.Add(o,p);
				Points.Add(p);
			}
			else {
				MessageBox.Show("Error: "+p.Address);
			}
		}
		/// <summary>
		/// Returns null when distances fail, and the caller skips that point.
		/// </summary>
		private StopPoint AddPoint(Office office,IAddress address,int count) {
			StopPoint p=new StopPoint();
			p.Address=address;
			p.Count=count;
			p.Office=office;
			if(MakeDistances(p)) {
				Points.Add(p);
				return p;
			}
			else {
				MessageBox.Show("Error: "+p.Address);
				return null;
			}
		}

		/// <summary>
		/// Both directions are checked against every registered point. p is not yet in Points, so
		/// it is not checked against itself. Only whether each lookup returns a value matters.
		/// </summary>
		private bool MakeDistances(StopPoint p) {
			for(int i=0;i<Points.Count;i++) {
				MapAddress.MapDistance md=MapAddress.MapDistance.Get(Points[i].Address.MapAddress,p.Address.MapAddress,true);
				if(md==null) {
					return false;
				}
				md=MapAddress.MapDistance.Get(p.Address.MapAddress,Points[i].Address.MapAddress,true);
				if(md==null) {
					return false;
				}
			}
			return true;
		}
	}
}
