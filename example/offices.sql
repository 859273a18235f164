-- The example's offices (type 1: ADH Center); their addresses are in places.txt.
REPLACE INTO offices (id,name,type,address,city,state,zip) VALUES
	(1,'Telbelia','1','100 Peachtree St','Atlanta','GA','30303'),
	(2,'LanvoNix','1','50 Church St','Marietta','GA','30060');
