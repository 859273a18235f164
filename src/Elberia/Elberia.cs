/*
 * Builds routes by repeatedly merging them, all on static shared state. Point.Add appends an
 * office and then its pickup points, and each pickup stores the office's index. MakeDistances then
 * fills a distance table for every ordered pair of point indexes. Route.Start makes one office,
 * point, office route for each pickup point. Each NextStep call merges the pair of routes whose
 * combination saves the most distance while the total count stays at most 14. Neither Points nor
 * Routes is reset by these methods, so the order is Add, MakeDistances, Start, then NextStep until
 * it returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using static MapLib.MapAddress;
using CMN;
using MapLib;

namespace Elberia {
	public class Point {
		public int OfficeNo=-1;
		public IAddress Address=null;
		public int Count=0;
		public static List<Point> Points=new List<Point>();
		public Point() {
		}
		/// <summary>
		/// Keys are "i1-i2" strings, so the table is directed: (2,5) and (5,2) are separate
		/// entries.
		/// </summary>
		private static Dictionary<string,double> distances_=new Dictionary<string,double>();


		public static void ClearDistances() {
			distances_.Clear();
		}
		public static void SetDistance(int i1, int i2,double dist) {
			distances_[i1+"-"+i2]=dist;
		}
		public static double GetDistance(int i1, int i2) {
			// Throws if the pair was never set; MakeDistances sets every pair, -1 where the map
			// has no distance.
			return distances_[i1+"-"+i2];
		}
		/// <summary>
		/// The office gets OfficeNo -1, and its index in Points becomes the OfficeNo of each pickup
		/// that follows. For example, on an empty list the office lands at 0 and its pickups at 1,
		/// 2 and so on.
		/// </summary>
		public static void Add(Office office,List<RoutePoint> points) {
			Point p=new Point();
			p.OfficeNo=-1;
			p.Address=office;
			Points.Add(p);
			int officeNo=Points.Count-1;
			foreach(RoutePoint rp in points) {
				p=new Point();
				p.OfficeNo=officeNo;
				p.Address=rp.Pickup;
				p.Count=rp.Trips.Count;
				Points.Add(p);
			}

		}
		/// <summary>
		/// Looks up Points.Count squared pairs, including each point with itself. It must run again
		/// after any Add, because point indexes are the keys.
		/// </summary>
		public static void MakeDistances() {
			ClearDistances();
			for(int i=0;i<Points.Count;i++) {
				for(int j=0;j<Points.Count;j++) {
					MapDistance md=MapDistance.Get(Points[i].Address.MapAddress,Points[j].Address.MapAddress,true);
					if(md!=null) {
						SetDistance(i,j,(float)md.Distance);
					}
					else {
						// No distance known: -1, as StopPoint.Distance gives.
						SetDistance(i,j,-1);
					}
				}
			}
		}
	}
	//----------------------------------------------------------------------
	//
	public class Route {
		public static List<Route> Routes=new List<Route>();
		public List<int> Stops=new List<int>();
		public List<int> Counts=new List<int>();
		public Route() {
		}
		/// <summary>
		/// Each route holds the office index at both ends with count 0, so Stops and Counts stay
		/// parallel lists of equal length.
		/// </summary>
		public static void Start() {
			int i=0;
			foreach(Point p in Point.Points) {
				if(p.OfficeNo>=0) {
					Route r=new Route();
					r.Stops.Add(p.OfficeNo);
					r.Stops.Add(i);
					r.Stops.Add(p.OfficeNo);
					r.Counts.Add(0);
					r.Counts.Add(Point.Points[i].Count);
					r.Counts.Add(0);
					Routes.Add(r);
					Debug.Print("{0} - {1}",i,p.Address.FullAddress);
				}
				i++;
			}
	
		}
		/// <summary>
		/// Tries every ordered pair, since SmartCombine(r1,r2) and SmartCombine(r2,r1) give
		/// different routes. The saving is r1.Distance plus r2.Distance minus the merged Distance;
		/// for example 10 + 8 - 12 = 6. Only a positive saving with a merged count of at most 14 is
		/// kept. Because the comparison is strict, the first pair found wins a tie. Returns false
		/// when no pair qualifies.
		/// </summary>
		public static bool NextStep() {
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

					Route r=SmartCombine(r1,r2);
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
				// The two source routes are replaced by the merged one, so each successful step
				// leaves one route fewer.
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
		/// <summary>
		/// Covers the legs up to the second-to-last stop, adding each leg's distance plus the
		/// arriving point's count. The leg into the second-to-last stop counts only when that stop
		/// is a pickup (OfficeNo &gt;= 0), and the leg back to the last stop is never added. For
		/// example, [o,p,o] gives dist(o,p) + p.Count.
		/// </summary>
		public double Distance {
			get {
				double d=0;
				for(int i=1;i<Stops.Count-1;i++) {
					int s1=Stops[i-1];
					int s2=Stops[i];
					if(i<Stops.Count-2 || Point.Points[s2].OfficeNo>=0) {
						d+=Point.GetDistance(s1,s2);
						d+=Point.Points[s2].Count;
					}
				}
				return d;
			}
		}
		public int Count {
			get { 
				int c=0;
				foreach(int i in Counts) c+=i;
				return c;
			}
		}
		public static Route SmartCombine(Route r1,Route r2) {
			// combine by inserting
			Route result=null;
			
			// When r2's office is not already in r1, the office is tried at each position from 1
			// to r1.Stops.Count. r2's inner stops then go just before the final stop, and the
			// candidate with the lowest Distance is kept. At position Count the office goes after
			// r1's last stop, and r2's stops land before it. Because d starts at 0, the first
			// candidate is always taken.
			if(r1.Stops[0]!=r2.Stops[0] && !r1.Stops.Contains(r2.Stops[0])) {
				double d=0;
				for(int i=1;!(i>r1.Stops.Count);i++) {
					Route rr=new Route();
					rr.Stops.AddRange(r1.Stops);
					rr.Counts.AddRange(r1.Counts);
					
					rr.Stops.Insert(i,r2.Stops[0]);
					rr.Counts.Insert(i,r2.Counts[0]);
					
					rr.Stops.InsertRange(rr.Stops.Count-1,r2.Stops.GetRange(1,r2.Stops.Count-2));
					rr.Counts.InsertRange(rr.Counts.Count-1,r2.Counts.GetRange(1,r2.Counts.Count-2));
					
					double e=rr.Distance;
					if(e<d || d==0) {
						result=rr;
						d=e;
					}
					
				}
			}
			else {
				// Shared office, for example r1 [0,1,0] and r2 [0,2,0]: r2's inner stops go before
				// r1's final stop, giving [0,1,2,0].
				result=new Route();
				result.Stops.AddRange(r1.Stops);
				result.Counts.AddRange(r1.Counts);
				
				result.Stops.InsertRange(result.Stops.Count-1,r2.Stops.GetRange(1,r2.Stops.Count-2));
				result.Counts.InsertRange(result.Counts.Count-1,r2.Counts.GetRange(1,r2.Counts.Count-2));
				
			}
			return result;
			
		}
		/// <summary>
		/// Does not search for the best position. r2's office goes just before r1's last stop
		/// unless r1 already contains it, and then r2's inner stops follow.
		/// </summary>
		public static Route Combine(Route r1,Route r2) {
			Route rr=new Route();
			rr.Stops.AddRange(r1.Stops);
			rr.Counts.AddRange(r1.Counts);
			
			if(!rr.Stops.Contains(r2.Stops[0])) {
				rr.Stops.Insert(rr.Stops.Count-1,r2.Stops[0]);
				rr.Counts.Insert(rr.Counts.Count-1,r2.Counts[0]);
			}
			rr.Stops.InsertRange(rr.Stops.Count-1,r2.Stops.GetRange(1,r2.Stops.Count-2));
			rr.Counts.InsertRange(rr.Counts.Count-1,r2.Counts.GetRange(1,r2.Counts.Count-2));
			
			return rr;
		}
	}

}
