/*
 * A route is an ordered list of StopPoints with cost measures and a merge used by RouteGroup.
 * Distance and FullDistance add each leg's map distance plus the arriving stop's count; Distance
 * then drops the trailing legs into office stops. SmartCombine builds one merged candidate from
 * two routes, and the two transforms trim zero-count stops for the route's direction once merging
 * is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MapLib {
	//----------------------------------------------------------------------
	//
	public class Route {
		//----------------------------------------------------------------------
		// Properties
		public string Title {
			get { 
				return string.Format("Stops: {0}, Count:{1}, Distance/Time:{2}",
					Stops.Count,Count,Math.Round(FullDistance));
			}
		}
		public string Text {
			get {
				List<string> ss=new List<string>();
				for(int i=0;i<Stops.Count;i++) {
					ss.Add(string.Format("{0} - {1}",Stops[i].Count,Stops[i].Address.FullAddress));
				}
				return string.Join("\n",ss.ToArray());
			}
		}
		//----------------------------------------------------------------------
		// Methods
		public void DropOffTransform() {
			// Removes zero-count stops from the end, so counts [0,3,0] become [0,3].
			while(Stops.Count>0 && Stops.Last().Count==0) {
				Stops.RemoveAt(Stops.Count-1);
			}
		}
		public void PickupTransform() {
			// reverse
			Stops.Reverse();
			while(Stops.Count>0 && Stops.First().Count==0) {
				Stops.RemoveAt(0);
			}
		}
		//----------------------------------------------------------------------
		// Properties
		public double Distance {
			get {
				double d=0;
				// A leg with no known distance adds -1.
				for(int i=1;i<Stops.Count;i++) {
					StopPoint s1=Stops[i-1];
					StopPoint s2=Stops[i];
					d+=StopPoint.Distance(s1,s2);
					d+=s2.Count;
				}
				// Walks back from the end, removing each leg into a stop whose Office is null (the
				// office stops RouteGroup.AddOffice makes), and stops at the first client stop.
				// For [O,P,O] this leaves dist(O,P) + P.Count.
				for(int i=Stops.Count-1;i>0;i--) {
					StopPoint s1=Stops[i-1];
					StopPoint s2=Stops[i];
					if(s2.Office==null) {
						d-=StopPoint.Distance(s1,s2);
						d-=s2.Count;
					}
					else break;
				}
				return d;
			}
		}
		//----------------------------------------------------------------------
		// Properties
		public double FullDistance {
			get {
				double d=0;
				for(int i=1;i<Stops.Count;i++) {
					StopPoint s1=Stops[i-1];
					StopPoint s2=Stops[i];
					d+=StopPoint.Distance(s1,s2);
					d+=s2.Count;
				}
				return d;
			}
		}
		//----------------------------------------------------------------------
		// Properties
		public int Count {
			get { 
				int c=0;
				foreach(StopPoint s in Stops) c+=s.Count;
				return c;
			}
		}
		//----------------------------------------------------------------------
		// Methods
		public static Route SmartCombine(Route r1,Route r2) {
			// combine by inserting
			Route result=null;
		
			// StopPoints are compared by reference. The search and the fallback build the same
			// shapes as the index-based merge in Elberia, choosing the candidate with the lowest
			// Distance.
			if(r1.Stops[0]!=r2.Stops[0] && !r1.Stops.Contains(r2.Stops[0])) {
				double d=0;
				for(int i=1;!(i>r1.Stops.Count);i++) {
					Route rr=new Route();
					rr.Stops.AddRange(r1.Stops);
					rr.Stops.Insert(i,r2.Stops[0]);
					
					rr.Stops.InsertRange(rr.Stops.Count-1,r2.Stops.GetRange(1,r2.Stops.Count-2));
					double e=rr.Distance;
					if(e<d || d==0) {
						result=rr;
						d=e;
					}
					
				}
			}
			else {
				result=new Route();
				result.Stops.AddRange(r1.Stops);
				result.Stops.InsertRange(result.Stops.Count-1,r2.Stops.GetRange(1,r2.Stops.Count-2));
			}
			return result;
			
		}
		//----------------------------------------------------------------------
		// Properties
		public List<StopPoint> Stops=new List<StopPoint>();
	}
}
