#!/usr/bin/env python3
"""Writes the small icons the generated web pages link to (rating symbols as GIF, other icons as
PNG), drawn from simple shapes. Run from this folder: python3 make_images.py"""
import struct, zlib

S = 20
GREEN, YELLOW, RED, GREY, BLUE, WHITE, DARK = (40, 150, 60), (240, 200, 40), (200, 40, 40), (160, 160, 160), (40, 90, 170), (255, 255, 255), (60, 60, 60)


def canvas():
    return [[None] * S for _ in range(S)]


def circle(px, color, r=8.0):
    for y in range(S):
        for x in range(S):
            if (x - 9.5) ** 2 + (y - 9.5) ** 2 <= r * r:
                px[y][x] = color


def rect(px, color, x0, y0, x1, y1):
    for y in range(y0, y1):
        for x in range(x0, x1):
            px[y][x] = color


def diamond(px, color):
    for y in range(S):
        for x in range(S):
            if abs(x - 9.5) + abs(y - 9.5) <= 9:
                px[y][x] = color


def arrow(px, color, up):
    for y in range(S):
        for x in range(S):
            yy = y if up else S - 1 - y
            if (yy < 9 and abs(x - 9.5) <= yy + 0.5) or (yy >= 9 and 6 <= x <= 13):
                px[y][x] = color


def gif(name, px):
    colors = [(255, 255, 255), GREEN, YELLOW, RED, GREY, BLUE, DARK, (0, 0, 0)]
    idx = [colors.index(c) if c else 0 for row in px for c in row]
    bits, nbits, out = 0, 0, bytearray()

    def put(code):  # 4-bit codes; a clear code every two pixels keeps the width at 4 bits
        nonlocal bits, nbits
        bits |= code << nbits
        nbits += 4
        while nbits >= 8:
            out.append(bits & 255)
            bits >>= 8
            nbits -= 8
    for i, c in enumerate(idx):
        if i % 2 == 0:
            put(8)
        put(c)
    put(9)
    if nbits:
        out.append(bits & 255)
    data = b"".join(bytes([len(out[i:i + 255])]) + out[i:i + 255] for i in range(0, len(out), 255)) + b"\0"
    head = b"GIF89a" + struct.pack("<HHBBB", S, S, 0xF2, 0, 0) + bytes(v for c in colors for v in c)
    trans = b"\x21\xf9\x04\x01\x00\x00\x00\x00"  # colour 0 is transparent
    with open(name, "wb") as f:
        f.write(head + trans + b"," + struct.pack("<HHHHB", 0, 0, S, S, 0) + b"\x03" + data + b";")


def png(name, px):
    raw = b"".join(b"\0" + b"".join(bytes(c + (255,)) if c else b"\0\0\0\0" for c in row) for row in px)

    def chunk(t, d):
        return struct.pack(">I", len(d)) + t + d + struct.pack(">I", zlib.crc32(t + d) & 0xffffffff)
    with open(name, "wb") as f:
        f.write(b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", S, S, 8, 6, 0, 0, 0))
                + chunk(b"IDAT", zlib.compress(raw, 9)) + chunk(b"IEND", b""))


# rating symbols: 0 best, 1 average, 2 below average, 3 not enough data; "a" versions for QI rates
for n, color in enumerate([GREEN, YELLOW, RED, GREY]):
    p = canvas(); circle(p, color); gif("%d.gif" % n, p)
    p = canvas(); diamond(p, color); gif("%da.gif" % n, p)

p = canvas(); rect(p, BLUE, 2, 10, 6, 18); rect(p, BLUE, 8, 4, 12, 18); rect(p, BLUE, 14, 7, 18, 18); png("chart.png", p)
p = canvas(); rect(p, DARK, 2, 3, 18, 17)
for y in (6, 10, 14):
    rect(p, WHITE, 3, y, 17, y + 2)
png("detail.png", p)
p = canvas(); circle(p, BLUE, 9); rect(p, WHITE, 8, 4, 12, 6); rect(p, WHITE, 11, 6, 13, 10); rect(p, WHITE, 9, 9, 11, 12); rect(p, WHITE, 9, 14, 11, 16); png("question.png", p)
p = canvas(); circle(p, YELLOW, 5); rect(p, YELLOW, 9, 9, 18, 12); rect(p, YELLOW, 15, 12, 17, 15); png("key.png", p)
p = canvas(); arrow(p, GREEN, True); png("asc.png", p)
p = canvas(); arrow(p, RED, False); png("desc.png", p)
