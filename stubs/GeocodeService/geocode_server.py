#!/usr/bin/env python3
"""Stand-in for the Bing Maps geocode service (SOAP, contract IGeocodeService): a small working
replacement on 127.0.0.1 for the two operations the HotSpots app's generated client sends.

  python3 geocode_server.py [port] [files folder]

Geocode: the query's comma-separated parts are compared with each entry of addresses.txt
(locality, admin district, postal code, country, ignoring case); every entry holding all the
parts is a result. ReverseGeocode: the entry nearest to the location is the one result.
A GET serves the files of the files folder (the pictures and KML overlays a web would host).
"""
import http.server, math, os, re, sys
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))
CONTRACTS = "http://dev.virtualearth.net/webservices/v1/geocode/contracts"
GEOCODE = "http://dev.virtualearth.net/webservices/v1/geocode"
COMMON = "http://dev.virtualearth.net/webservices/v1/common"


def load_addresses(path):
    """Lines "Locality;AdminDistrict;PostalCode;CountryRegion;Latitude;Longitude"; # starts a comment."""
    entries = []
    with open(path, encoding="utf-8") as f:
        for line in f:
            line = line.strip()
            if line and not line.startswith("#"):
                locality, district, postal, country, lat, lon = [p.strip() for p in line.split(";")]
                entries.append(dict(Locality=locality, AdminDistrict=district, PostalCode=postal,
                                    CountryRegion=country, Latitude=float(lat), Longitude=float(lon)))
    return entries


ADDRESSES = load_addresses(os.path.join(HERE, "addresses.txt"))


def geocode(query):
    parts = [p.strip().lower() for p in query.split(",") if p.strip()]
    def holds(entry):
        values = [entry[k].lower() for k in ("Locality", "AdminDistrict", "PostalCode", "CountryRegion")]
        return all(p in values for p in parts)
    return [e for e in ADDRESSES if parts and holds(e)]


def reverse_geocode(lat, lon):
    return [min(ADDRESSES, key=lambda e: math.hypot(e["Latitude"] - lat, e["Longitude"] - lon))]


def result_xml(entry):
    address = "".join("<b:%s>%s</b:%s>" % (k, escape(entry[k]), k) for k in ("AdminDistrict", "CountryRegion", "Locality", "PostalCode"))
    location = "<b:GeocodeLocation><b:Latitude>%r</b:Latitude><b:Longitude>%r</b:Longitude></b:GeocodeLocation>" % (entry["Latitude"], entry["Longitude"])
    return "<a:GeocodeResult><a:Address>%s</a:Address><a:Locations>%s</a:Locations></a:GeocodeResult>" % (address, location)


def envelope(operation, results):
    return ('<s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/"><s:Body>'
            '<{0}Response xmlns="{1}"><{0}Result xmlns:a="{2}" xmlns:b="{3}"><a:Results>{4}</a:Results>'
            '</{0}Result></{0}Response></s:Body></s:Envelope>').format(operation, CONTRACTS, GEOCODE, COMMON, "".join(result_xml(e) for e in results))


def element(body, name):
    match = re.search(r"<(?:\w+:)?%s\b[^>]*>([^<]*)</(?:\w+:)?%s>" % (name, name), body)
    return match.group(1) if match else None


class Handler(http.server.SimpleHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        action = self.headers.get("SOAPAction", "").strip('"')
        if action.endswith("/ReverseGeocode"):
            results = reverse_geocode(float(element(body, "Latitude")), float(element(body, "Longitude")))
            reply = envelope("ReverseGeocode", results)
        elif action.endswith("/Geocode"):
            reply = envelope("Geocode", geocode(element(body, "Query") or ""))
        else:
            self.send_error(400, "unknown SOAPAction " + action)
            return
        data = reply.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8417
    folder = os.path.abspath(sys.argv[2]) if len(sys.argv) > 2 else os.getcwd()
    server = http.server.ThreadingHTTPServer(("127.0.0.1", port), lambda *a: Handler(*a, directory=folder))
    print("geocode service on http://127.0.0.1:%d/ (files from %s)" % (port, folder), flush=True)
    server.serve_forever()
