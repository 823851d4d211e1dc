#!/usr/bin/env python3
"""Writes the county shapes the web maps draw (shapeFiles/countyc020 and shapeFiles/cntyCenters)
as plain ESRI shapefiles, from the simplified county outlines below (longitude, latitude).
Run from this folder: python3 make_shapes.py. Add a county by adding its outline."""
import struct, datetime

COUNTIES = {
    # fips: (name, outline); the counties of Lookup_County in 002_QUALANIX/sql/CreateDatabase.sql
    "11001": ("District of Columbia", [(-77.12, 38.94), (-77.00, 38.99), (-76.91, 38.89), (-77.04, 38.79),
                                       (-77.04, 38.84), (-77.03, 38.87)]),
    "24001": ("Allegany", [(-79.07, 39.72), (-78.34, 39.72), (-78.34, 39.60), (-78.70, 39.32), (-79.07, 39.45)]),
    "24003": ("Anne Arundel", [(-76.84, 39.21), (-76.53, 39.21), (-76.39, 39.00), (-76.53, 38.71),
                               (-76.685, 38.70), (-76.72, 39.05), (-76.89, 39.13)]),
    "24005": ("Baltimore", [(-76.90, 39.72), (-76.57, 39.72), (-76.33, 39.33), (-76.53, 39.21),
                            (-76.53, 39.37), (-76.71, 39.37), (-76.71, 39.21), (-76.84, 39.21), (-76.90, 39.35)]),
    "24021": ("Frederick", [(-77.52, 39.14), (-77.17, 39.35), (-77.10, 39.45), (-77.22, 39.72), (-77.47, 39.72),
                            (-77.68, 39.32)]),
    "24027": ("Howard", [(-77.17, 39.35), (-76.90, 39.35), (-76.84, 39.21), (-76.89, 39.13)]),
    "24031": ("Montgomery", [(-77.52, 39.14), (-77.17, 39.35), (-76.89, 39.13), (-77.00, 38.99),
                             (-77.12, 38.94), (-77.25, 38.98), (-77.33, 39.06)]),
    "24033": ("Prince George's", [(-77.00, 38.99), (-76.89, 39.13), (-76.72, 39.05), (-76.67, 38.55),
                                  (-77.00, 38.58), (-77.04, 38.79), (-76.91, 38.89)]),
    "24510": ("Baltimore city", [(-76.71, 39.37), (-76.53, 39.37), (-76.53, 39.21), (-76.71, 39.21)]),
    "51013": ("Arlington", [(-77.12, 38.94), (-77.03, 38.87), (-77.09, 38.83), (-77.17, 38.89)]),
    "51059": ("Fairfax", [(-77.33, 39.06), (-77.25, 38.98), (-77.12, 38.94), (-77.17, 38.89), (-77.09, 38.83),
                          (-77.14, 38.80), (-77.04, 38.79), (-77.10, 38.62), (-77.22, 38.64), (-77.53, 38.85)]),
    "51087": ("Henrico", [(-77.66, 37.60), (-77.45, 37.72), (-77.18, 37.60), (-77.20, 37.37), (-77.38, 37.40),
                          (-77.38, 37.60), (-77.60, 37.60)]),
    "51107": ("Loudoun", [(-77.83, 39.13), (-77.72, 39.32), (-77.52, 39.14), (-77.33, 39.06),
                          (-77.53, 38.85), (-77.96, 39.00)]),
    "51153": ("Prince William", [(-77.53, 38.85), (-77.22, 38.64), (-77.30, 38.52), (-77.53, 38.56), (-77.73, 38.73)]),
    "51510": ("Alexandria city", [(-77.09, 38.83), (-77.04, 38.84), (-77.04, 38.79), (-77.14, 38.80)]),
    "51760": ("Richmond city", [(-77.60, 37.60), (-77.38, 37.60), (-77.38, 37.45), (-77.60, 37.45)]),
}


def clockwise(ring):
    area = sum(x1 * y2 - x2 * y1 for (x1, y1), (x2, y2) in zip(ring, ring[1:] + ring[:1]))
    ring = ring if area < 0 else ring[::-1]
    return ring + [ring[0]]


def bbox(points):
    xs, ys = [p[0] for p in points], [p[1] for p in points]
    return min(xs), min(ys), max(xs), max(ys)


def header(shape_type, words, box):
    return (struct.pack(">7i", 9994, 0, 0, 0, 0, 0, words) + struct.pack("<2i", 1000, shape_type)
            + struct.pack("<4d", *box) + struct.pack("<4d", 0, 0, 0, 0))


def write_shapes(base, shape_type, contents, box):
    shp, shx, offset = b"", b"", 50
    for n, content in enumerate(contents, 1):
        words = len(content) // 2
        shp += struct.pack(">2i", n, words) + content
        shx += struct.pack(">2i", offset, words)
        offset += 4 + words
    with open(base + ".shp", "wb") as f:
        f.write(header(shape_type, 50 + len(shp) // 2, box) + shp)
    with open(base + ".shx", "wb") as f:
        f.write(header(shape_type, 50 + len(shx) // 2, box) + shx)


def write_dbf(base, fields, rows):
    today = datetime.date(2024, 1, 1)
    reclen = 1 + sum(size for _, size in fields)
    out = struct.pack("<4BIHH20x", 3, today.year - 1900, today.month, today.day, len(rows),
                      32 + 32 * len(fields) + 1, reclen)
    for name, size in fields:
        out += struct.pack("<11sc4xBB14x", name.encode(), b"C", size, 0)
    out += b"\r"
    for row in rows:
        out += b" " + b"".join(str(v).encode("latin-1")[:size].ljust(size) for v, (_, size) in zip(row, fields))
    with open(base + ".dbf", "wb") as f:
        f.write(out + b"\x1a")


polys, points, rows = [], [], []
for fips, (name, outline) in sorted(COUNTIES.items()):
    ring = clockwise(outline)
    box = bbox(ring)
    polys.append(struct.pack("<i4d2i", 5, *box, 1, len(ring)) + struct.pack("<i", 0)
                 + b"".join(struct.pack("<2d", x, y) for x, y in ring))
    cx, cy = sum(p[0] for p in outline) / len(outline), sum(p[1] for p in outline) / len(outline)
    points.append(struct.pack("<i2d", 1, cx, cy))
    rows.append((fips[:2], fips, fips[2:], name))
    print("%s %-16s minlong %.3f minlat %.3f maxlong %.3f maxlat %.3f" % (fips, name, *box))

allbox = bbox([p for _, o in COUNTIES.values() for p in o])
fields = [("state_fips", 2), ("fips", 5), ("cfips", 3), ("name", 30)]
write_shapes("shapeFiles/countyc020", 5, polys, allbox)
write_dbf("shapeFiles/countyc020", fields, rows)
write_shapes("shapeFiles/cntyCenters", 1, points, allbox)
write_dbf("shapeFiles/cntyCenters", fields, rows)
