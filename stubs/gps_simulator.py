#!/usr/bin/env python3
"""Stand-in for the GPS receiver (a device this machine does not have).

python3 stubs/gps_simulator.py TRACK [PORT]

Opens a pseudo-terminal in raw mode and links its device as PORT (default COM6) in the folder
where the serial Port stand-in looks (GPSMETER_PORT_DIR, else the working directory). Once a
second it writes $GPRMC, $GPGGA and $GPGSA sentences with the current UTC time for each row of
TRACK in turn, then keeps sending the last row until stopped, and removes the link.
A row is latitude,longitude,altitude_m,speed_knots,course_deg,satellites,pdop; a row "nofix"
sends status V and fix quality 0.
"""
import datetime
import os
import pty
import signal
import sys
import time
import tty


def sentence(body):
    checksum = 0
    for char in body:
        checksum ^= ord(char)
    return "$%s*%02X\r\n" % (body, checksum)


def ddmm(value, degree_digits, positive, negative):
    hemisphere = positive if value >= 0 else negative
    value = abs(value)
    degrees = int(value)
    minutes = (value - degrees) * 60
    return "%0*d%07.4f" % (degree_digits, degrees, minutes), hemisphere


def sentences(row, now):
    hms = now.strftime("%H%M%S.00")
    dmy = now.strftime("%d%m%y")
    if row == "nofix":
        return [sentence("GPRMC,%s,V,,,,,,,%s,," % (hms, dmy)),
                sentence("GPGGA,%s,,,,,0,00,,,M,,M,," % hms),
                sentence("GPGSA,A,1,,,,,,,,,,,,,,,")]
    lat, lon, alt, speed, course, sats, pdop = [float(v) for v in row.split(",")]
    la, ns = ddmm(lat, 2, "N", "S")
    lo, ew = ddmm(lon, 3, "E", "W")
    return [sentence("GPRMC,%s,A,%s,%s,%s,%s,%.1f,%.1f,%s,," % (hms, la, ns, lo, ew, speed, course, dmy)),
            sentence("GPGGA,%s,%s,%s,%s,%s,1,%02d,1.0,%.1f,M,,M,," % (hms, la, ns, lo, ew, int(sats), alt)),
            sentence("GPGSA,A,3,,,,,,,,,,,,,%.1f,1.0,1.0" % pdop)]


def main():
    if len(sys.argv) < 2:
        sys.exit(__doc__)
    with open(sys.argv[1]) as track:
        rows = [line.strip() for line in track if line.strip() and not line.startswith("#")]
    port = sys.argv[2] if len(sys.argv) > 2 else "COM6"
    link = os.path.join(os.environ.get("GPSMETER_PORT_DIR") or os.getcwd(), port)

    master, slave = pty.openpty()
    tty.setraw(slave)
    os.set_blocking(master, False)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *args: sys.exit(0))
    print("GPS simulator on %s -> %s" % (link, os.ttyname(slave)), flush=True)
    try:
        index = 0
        while True:
            now = datetime.datetime.now(datetime.timezone.utc)
            for text in sentences(rows[index], now):
                try:
                    os.write(master, text.encode("ascii"))
                except BlockingIOError:
                    pass  # nobody reads the port: the sentence is lost, as on a real line
            index = min(index + 1, len(rows) - 1)
            time.sleep(1)
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(link)
        os.close(master)
        os.close(slave)


if __name__ == "__main__":
    main()
