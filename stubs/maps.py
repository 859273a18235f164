#!/usr/bin/env python3
"""Stand-in for the Google Maps web API, for running MapLib on a machine without network.

Serves on 127.0.0.1 the three requests that GoogleAPIUtilities makes, in the service's JSON shape:
  geocode/json?address=A
  distancematrix/json?units=imperial&origins=A&destinations=B
  directions/json?origin=LAT,LNG&destination=LAT,LNG
Addresses are looked up in a places file, one "address, latitude, longitude" a line; distances are
great-circle distances between the coordinates. An address not in the file gets the service's
not-found answer. Point MapLib at it with appSettings MapsApiUrl = http://127.0.0.1:PORT/.

Usage: python3 stubs/maps.py PLACES_FILE [PORT]   (port 8765 by default)
"""
import json
import math
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

places = {}


def key(address):
    return " ".join(address.upper().split())


def load(path):
    with open(path, encoding="utf-8") as f:
        for line in f:
            if line.strip() and not line.startswith("#"):
                address, lat, lng = line.rsplit(",", 2)
                places[key(address)] = (float(lat), float(lng))


def locate(text):
    """Coordinates of a listed address, or of a "lat,lng" text; None when neither."""
    if key(text) in places:
        return places[key(text)]
    try:
        lat, lng = (float(v) for v in text.split(","))
        return lat, lng
    except ValueError:
        return None


def distance(a, b):
    """Great-circle distance in meters (haversine)."""
    la1, lo1, la2, lo2 = map(math.radians, (a[0], a[1], b[0], b[1]))
    h = math.sin((la2 - la1) / 2) ** 2 + math.cos(la1) * math.cos(la2) * math.sin((lo2 - lo1) / 2) ** 2
    return round(2 * 6371008.8 * math.asin(math.sqrt(h)))


def distance_field(meters, imperial):
    text = "%.1f mi" % (meters / 1609.344) if imperial else "%.1f km" % (meters / 1000)
    return {"text": text, "value": meters}


def geocode(q):
    address = q.get("address", [""])[0]
    if key(address) not in places:
        return {"results": [], "status": "ZERO_RESULTS"}
    lat, lng = places[key(address)]
    return {"results": [{"formatted_address": address, "geometry": {"location": {"lat": lat, "lng": lng}}}],
            "status": "OK"}


def matrix(q):
    origins = q.get("origins", [""])[0].split("|")
    destinations = q.get("destinations", [""])[0].split("|")
    imperial = q.get("units", [""])[0] == "imperial"
    rows = []
    for o in origins:
        elements = []
        for d in destinations:
            a, b = locate(o), locate(d)
            if a is None or b is None:
                elements.append({"status": "NOT_FOUND"})
            else:
                elements.append({"distance": distance_field(distance(a, b), imperial), "status": "OK"})
        rows.append({"elements": elements})
    return {"origin_addresses": origins, "destination_addresses": destinations, "rows": rows, "status": "OK"}


def directions(q):
    a, b = locate(q.get("origin", [""])[0]), locate(q.get("destination", [""])[0])
    if a is None or b is None:
        return {"routes": [], "status": "NOT_FOUND"}
    leg = {"distance": distance_field(distance(a, b), q.get("units", [""])[0] == "imperial"),
           "start_location": {"lat": a[0], "lng": a[1]}, "end_location": {"lat": b[0], "lng": b[1]}}
    return {"routes": [{"legs": [leg]}], "status": "OK"}


SERVICES = {"geocode/json": geocode, "distancematrix/json": matrix, "directions/json": directions}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        service = SERVICES.get(url.path.strip("/"))
        if service is None:
            self.send_error(404)
            return
        body = json.dumps(service(parse_qs(url.query))).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=UTF-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    load(sys.argv[1])
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 8765
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
