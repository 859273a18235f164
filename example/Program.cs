using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using CMN;
using MapLib;

namespace Example {
	//-------------------------------------------------------------=======
	// Plans the routes of the clients in the file named on the command line (a line each,
	// tab-separated: office id, riders, street, city, state, zip) and shows them on the map.
	static class Program {
		[STAThread]
		static void Main(string[] args) {
			IDbConnection conn=DBUtils.OpenConnection;
			County.LoadList(conn,null);
			Office.Load(conn);

			List<RoutePoint> points=new List<RoutePoint>();
			List<Office> offices=new List<Office>();
			foreach(string line in File.ReadAllLines(args[0])) {
				string[] f=line.Split('\t');
				if(f.Length<6) continue;
				Office office=Office.Get(uint.Parse(f[0]));
				SimpleAddress home=new SimpleAddress();
				home.StreetAddress=f[2];
				home.City=f[3];
				home.State=f[4];
				home.Zip=f[5];
				if(!offices.Contains(office)) offices.Add(office);
				// The morning trip brings the client to the office, the afternoon one takes them home.
				points.Add(MakePoint(home,office,int.Parse(f[1])));
				points.Add(MakePoint(office,home,int.Parse(f[1])));
			}

			Color[] colors={Color.Red,Color.Blue,Color.Green,Color.DarkOrange,Color.Purple,Color.Brown};
			Map map=new Map();
			RouteGroup[] groups={new RouteGroup(RouteGroup.Type.Pickup,"Morning pickups"),new RouteGroup(RouteGroup.Type.DropOff,"Afternoon drop-offs")};
			foreach(RouteGroup group in groups) {
				group.Start(points,offices);
				Map.Layer layer=map.AddLayer(group.Title,new Map.Layer(group.Title));
				for(int i=0;i<group.Routes.Count;i++) {
					Route route=group.Routes[i];
					layer.AddGroup(i,route.Title);
					for(int s=1;s<route.Stops.Count;s++) {
						layer.Add(new Map.CustomLine(route.Stops[s-1].Address,route.Stops[s].Address,colors[i%colors.Length]),i);
					}
				}
			}
			Application.Run(new MapForm(map));
		}
		static RoutePoint MakePoint(IAddress pickup,IAddress dropOff,int riders) {
			RoutePoint p=new RoutePoint();
			p.Pickup=pickup;
			p.DropOff=dropOff;
			for(int i=0;i<riders;i++) p.Trips.Add(new Trip());
			return p;
		}
	}
}
