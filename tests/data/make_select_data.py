#!/usr/bin/env python3
"""Writes the small Select data set (SelectReader's binary layout, data version 850, revision 12)
to 013_SelectDesktop/Data/CUSTOMER/. Run from the repository root."""
import os, struct

REV = 12
OUT = os.path.join("013_SelectDesktop", "Data", "CUSTOMER")


def s(text, n):
    return text.encode("latin-1")[:n].ljust(n, b"\0")


def rec(fmt, *values):
    return struct.pack("<" + fmt, *values)


def write(name, records, length):
    for r in records:
        assert len(r) == length, (name, len(r), length)
    with open(os.path.join(OUT, name), "wb") as f:
        f.write(b"".join(records))


def header_with_revision(length, offset, fmt="f"):
    b = bytearray(length)
    struct.pack_into("<" + fmt, b, offset, REV)
    return bytes(b)


os.makedirs(OUT, exist_ok=True)

# header5.DWM: refrigerants ('R') and families (drawType C/H compressor, U condensing unit)
write("header5.DWM", [
    rec("h35sBBf", 850, s("Select data", 35), 0, 0, REV),
    rec("H35sBBf", 1, s("R404A", 35), ord("R"), ord("D"), 0.7),
    rec("H35sBBf", 2, s("R134a", 35), ord("R"), ord("D"), 0.7),
    rec("H35sBBf", 1, s("Scroll Refrigeration", 35), ord("E"), ord("C"), 2),
    rec("H35sBBf", 2, s("Semi-hermetic", 35), ord("E"), ord("C"), 12),
    rec("H35sBBf", 1, s("Outdoor Units", 35), ord("E"), ord("U"), 11),
    rec("H35sBBf", 2, s("Indoor Units", 35), ord("E"), ord("U"), 21),
], 43)

# envtype5.DWM: envelope types (code < 40) and power supplies (code = frequency)
write("envtype5.DWM", [
    rec("25sHhhff", s("", 25), 0, 0, 0, REV, 0),
    rec("25sHhhff", s("Standard envelope", 25), 1, 0, 1, 10.0, 0.0),
    rec("25sHhhff", s("Return gas 20C", 25), 2, 1, 2, 20.0, 0.0),
    rec("25sHhhff", s("400V/3/50Hz", 25), 1, 0, 50, 400.0, 3.0),
    rec("25sHhhff", s("230V/1/50Hz", 25), 2, 0, 50, 230.0, 1.0),
    rec("25sHhhff", s("460V/3/60Hz", 25), 3, 0, 60, 460.0, 3.0),
], 39)

# motcod5.DWM
write("motcod5.DWM", [
    header_with_revision(70, 66),
    rec("H3s16s15s15s15sf", 1, s("TFD", 3), s("400V/3/50Hz", 16), s("400", 15), s("Star", 15), s("DOL", 15), 1.0),
    rec("H3s16s15s15s15sf", 2, s("PFJ", 3), s("230V/1/50Hz", 16), s("230", 15), s("", 15), s("DOL", 15), 1.0),
    rec("H3s16s15s15s15sf", 3, s("TWD", 3), s("460V/3/60Hz", 16), s("460", 15), s("Star", 15), s("DOL", 15), 1.0),
], 70)

# Draw6.DWM: header skipped
write("Draw6.DWM", [
    bytes(40),
    rec("H35s1s2s", 1, s("scroll_2d.pdf", 35), b"c", b"2D"),
    rec("H35s1s2s", 2, s("semi_2d.pdf", 35), b"c", b"2D"),
    rec("H35s1s2s", 3, s("unit_2d.pdf", 35), b"u", b"2D"),
], 40)


def compressor(nonunique, index, name, family, refrigerant, supply, motor, perf, draw, factor=1.0):
    codes = bytes([motor]).ljust(20, b"\0")
    return (rec("HH25sBhhh", nonunique, index, s(name, 25), 0, family, refrigerant, supply) + codes +
            rec("HHHfffHHHHH40sHB35s", perf, 0, 0, factor, factor, factor, nonunique, nonunique, draw, 0, 0,
                s("intro." + name, 40), 0, 0, s("spares." + name, 35)))


write("comp5.DWM", [
    header_with_revision(162, 62),
    compressor(1, 1, "ZS21K4E-TFD", 1, 1, 1, 1, 1, 1),
    compressor(2, 2, "ZS30K4E-TFD", 1, 1, 1, 1, 2, 1),
    compressor(3, 3, "ZS21K4E-TFD", 1, 2, 1, 1, 3, 1),
    compressor(4, 4, "ZS30K4E-TFD", 1, 2, 1, 1, 4, 1),
    compressor(5, 5, "4MTL-05-TWD", 2, 1, 3, 3, 5, 2),
    compressor(6, 6, "4MTL-07-TWD", 2, 1, 3, 3, 6, 2),
], 162)


def performance(index, scale, power_scale, env=(2, 0, 0, 0, 0, 0), compressor_type=2, speed=0):
    # EN 12900 polynomials in degC: capacity W, power W, current A, mass flow g/s; displacement in m3/s
    cap = [16000 * scale, 520 * scale, -130 * scale, 6 * scale, -2 * scale, 0, 0, 0, 0, 0]
    pel = [400 * power_scale, -12 * power_scale, 55 * power_scale, 0, 0.3 * power_scale, 0.2 * power_scale, 0, 0, 0, 0]
    cur = [2.5 * power_scale, -0.02 * power_scale, 0.09 * power_scale, 0, 0, 0, 0, 0, 0, 0]
    mf = [110 * scale, 3.4 * scale, -0.4 * scale, 0, 0, 0, 0, 0, 0, 0]
    r = rec("Hh9d", index, 0, 14.0 / 3600 * scale, 14.0 / 3600 * scale, 15.0 * scale, 135.0, 0.0, 0.0, 0.0, 0.0, 0.0)
    r += rec("BhfB", compressor_type, 0, 1.0, 2)
    r += rec("40d", *(cap + pel + cur + mf))
    r += rec("4hHhffhh", 2, 2, 0, 2, speed, 1, 10.0, 0.0, 50, 0)
    r += rec("6H", *env) + bytes([1] * 6)
    r += rec("fddfd", 1.0, 0.0, 2.0, 1.0, 0.0)
    return r


head = bytearray(478)
struct.pack_into("<d", head, 4, REV)
write("crate5.DWM", [bytes(head)] + [performance(i + 1, *sc) for i, sc in enumerate([(1.0, 1.0), (1.4, 1.3), (0.8, 0.8), (1.1, 1.05), (2.0, 2.1)])] + [performance(6, 2.6, 2.5, (1, 0, 0, 0, 0, 0), 5)], 478)

# rpmdata.DWM: header skipped; no variable-speed data yet
write("rpmdata.DWM", [bytes(324)], 324)

# envdata5.DWM: perf index, slot, 0 = minimum-evaporating boundary, cond, evap, speed
points = []
for perf in range(1, 7):
    low, high = (-40.0, 10.0) if perf != 5 else (-30.0, 5.0)
    for kind, evap in ((0, low), (1, high)):
        for cond in (20.0, 65.0):
            points.append(rec("HBhffH", perf, 0, kind, cond, evap, 0))
head = bytearray(15)
struct.pack_into("<f", head, 5, REV)
write("envdata5.DWM", [bytes(head)] + points, 15)

# cond5.DWM: condensing units; family 1 (+100), compressor by nonUniqueId
def condensing_unit(index, name, family, compressor_id, motor, sepr=1):
    codes = bytes([motor]).ljust(20, b"\0")
    return (rec("H25sBhH", index, s(name, 25), 0, family, compressor_id) + codes +
            rec("ffHHHH40sHBfH35sBcBfhhffff", 1.0, 0.25, index, 3, 0, 0, s("intro." + name, 40), 0, 0, 0.0, 0,
                s("spares." + name, 35), sepr, b"D", 0, 0.0, 0, 0, 0.0, 0.0, 0.0, 0.0))


head = bytearray(179)
struct.pack_into("<f", head, 52, REV)
write("cond5.DWM", [bytes(head), condensing_unit(1, "OMZ-21-TFD", 1, 1, 1),
                        condensing_unit(2, "OMZ-30-TFD", 1, 2, 1, 3), condensing_unit(3, "IDU-05-TWD", 2, 5, 3, 2)], 179)

# header25.DWM: header index, IdType (C nonUniqueId / M elecInd / R mechInd), TechKind (E/M)
write("header25.DWM", [bytes(4), rec("HBB", 1, ord("C"), ord("E")), rec("HBB", 2, ord("C"), ord("M")),
                       rec("HBB", 3, ord("R"), ord("M")), rec("HBB", 4, ord("R"), ord("E"))], 4)

tech = []
for key in range(1, 7):
    tech.append(rec("HH35sf", key, 1, s("Max operating current (A)", 35), 8.0 + key))
    tech.append(rec("HH35sf", key, 2, s("Net weight (kg)", 35), 20.0 + 5 * key))
write("compTech5.DWM", [header_with_revision(43, 39)] + tech, 43)
write("condTech5.DWM", [header_with_revision(43, 39),
                        rec("HH35sf", 1, 3, s("Net weight (kg)", 35), 55.0), rec("HH35sf", 2, 3, s("Net weight (kg)", 35), 68.0),
                        rec("HH35sf", 1, 4, s("Fan power (W)", 35), 120.0), rec("HH35sf", 2, 4, s("Fan power (W)", 35), 180.0),
                        rec("HH35sf", 3, 3, s("Net weight (kg)", 35), 95.0)], 43)

# access5.DWM: key, header index, refrigerant, kind (R/U), i = included
acc = []
for key in range(1, 7):
    acc.append(rec("HHHBB", key, 3, 1, ord("R"), ord("i")))
    acc.append(rec("HHHBB", key, 3, 1, ord("R"), ord("o")))
for key in (1, 2, 3):
    acc.append(rec("HHHBB", key, 3, 1, ord("U"), ord("i")))
write("access5.DWM", [bytes(8)] + acc, 8)

# dayNight.dat: no header; name, tag, 12 monthly temperatures, day hours, night hours
def location(name, tag, temps):
    days = [300] * 12
    nights = [420] * 12
    return bytes([len(name)]) + s(name, 25) + rec("i12f12i12i", tag, *(temps + days + nights))


write("dayNight.dat", [
    location("London", 0, [5.0, 5.5, 8.0, 10.5, 14.0, 17.0, 19.0, 19.0, 16.0, 12.5, 8.5, 6.0]),
    location("Madrid", 0, [6.5, 8.0, 11.0, 13.0, 17.0, 22.5, 26.0, 25.5, 21.0, 15.0, 10.0, 7.0]),
], 174)

for name in ("R404A", "R134a"):
    open(os.path.join(OUT, name + ".REF"), "wb").close()
