using System.Data;
using System.Drawing;
using System.IO;

using CMN;
using MapLib;
using MySqlConnector;
using Xunit;

// The library keeps its data in static members (offices, counties, kept distances): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rows the tests read, written once a run; the addresses are those of example/places.txt, which
// the maps stand-in serves.
static class TestData {
	static bool loaded_=false;
	public static void Load() {
		if(loaded_) return;
		loaded_=true;
		IDbConnection conn=DBUtils.OpenConnection;
		Exec(conn,"delete from county; delete from offices; delete from telbelia.clients; delete from telbelia_ah.clients; delete from telbelia_cl.clients");
		Exec(conn,"insert into county (id,name,region) values (@p0,@p1,@p2)",1,"Fulton","ga");
		Exec(conn,"insert into county (id,name,region) values (@p0,@p1,@p2)",2,"Cobb","ga");
		Exec(conn,"insert into offices (id,name,type,address,city,state,zip,county,altaddress) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8)",
			1,"Telbelia",1,"100 Peachtree St","Atlanta","GA","30303",1,"7 Side St Atlanta, GA 30303;\n9 Back Rd Atlanta, GA 30303");
		Exec(conn,"insert into offices (id,name,type,address,city,state,zip,county,mapaddress) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8)",
			2,"LanvoNix",3,"50 Church St","Marietta","GA","30060",2,"50 Church St, Marietta, GA 30060");
		Exec(conn,"insert into telbelia.clients (ssn,county,r_county) values (@p0,@p1,@p2)","111",1,2);
		Exec(conn,"insert into telbelia_ah.clients (ssn,county,r_county) values (@p0,@p1,@p2)","222",1,0);
		Exec(conn,"insert into telbelia_cl.clients (ssn,county,r_county) values (@p0,@p1,@p2)","333",0,2);
		Exec(conn,"insert into telbelia_cl.clients (ssn,county,r_county) values (@p0,@p1,@p2)","444",0,0);
		County.LoadList(conn,null);
		Office.Load(conn);
	}
	static void Exec(IDbConnection conn,string sql,params object[] values) {
		IDbCommand cmd=SqlMacros.QueryCommand(sql,conn,null);
		for(int i=0;i<values.Length;i++) cmd.Parameters.Add(new MySqlParameter("@p"+i,values[i]));
		cmd.ExecuteNonQuery();
	}

	public static SimpleAddress Addr(string street,string city,string zip) {
		SimpleAddress a=new SimpleAddress();
		a.StreetAddress=street;
		a.City=city;
		a.State="GA";
		a.Zip=zip;
		return a;
	}
	// A blank image of the example's proportions, for Global.MapPath and Map.InitMap.
	public static string MapImage() {
		string path=Path.Combine(Path.GetTempPath(),"maplib-test-map.png");
		using(Bitmap b=new Bitmap(1549,613)) b.Save(path);
		return path;
	}
}
