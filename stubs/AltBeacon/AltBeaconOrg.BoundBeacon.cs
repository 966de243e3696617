// Stand-in for the AltBeacon Android library binding (AltBeaconOrg.BoundBeacon): Beacon (and AltBeacon's builder), Identifier, and BeaconParser decoding a scan record by its beacon layout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Bluetooth;

namespace AltBeaconOrg.BoundBeacon
{
    public class Identifier : Java.Lang.Object
    {
        readonly byte[] value;

        internal Identifier(byte[] value)
        {
            this.value = value;
        }

        // "0x" and the bytes in lowercase hex.
        public override string ToString()
        {
            // In this stub every length prints as hex. AltBeacon prints a 2-byte identifier as a
            // decimal number and a 16-byte one as a dashed UUID, and keeps the "0x" form for other
            // lengths. For example, the bytes 0x01 0x01 print as 0x0101 here but as 257 there.
            return "0x" + string.Concat(value.Select(b => b.ToString("x2")));
        }

        public override bool Equals(object obj)
        {
            Identifier other = obj as Identifier;
            return other != null && value.SequenceEqual(other.value);
        }

        public override int GetHashCode()
        {
            return value.Aggregate(17, (h, b) => h * 31 + b);
        }

        // A 16-bit value, as major and minor are sent.
        public static Identifier FromInt(int intValue)
        {
            if (intValue < 0 || intValue > 0xFFFF)
                throw new ArgumentException("Identifiers can only be constructed from integers between 0 and 65535 (inclusive).");
            return new Identifier(new[] { (byte)(intValue >> 8), (byte)intValue });
        }

        // "0x" and hex digits, a UUID (with its dashes), or a decimal number from 0 to 65535.
        public static Identifier Parse(string stringValue)
        {
            if (stringValue == null)
                throw new ArgumentNullException(nameof(stringValue), "Identifiers cannot be constructed from null pointers but \"stringValue\" is null.");
            string text = stringValue.Trim();
            if (Regex.IsMatch(text, "^0x[0-9A-Fa-f]*$") && text.Length % 2 == 0)
                return new Identifier(Hex(text.Substring(2)));
            if (Regex.IsMatch(text, "^[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}$"))
                return new Identifier(Hex(text.Replace("-", "")));
            int number;
            if (Regex.IsMatch(text, "^[0-9]{1,5}$") && int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out number) && number <= 0xFFFF)
                return FromInt(number);
            throw new ArgumentException("Unable to parse Identifier: " + stringValue);
        }

        static byte[] Hex(string digits)
        {
            return Enumerable.Range(0, digits.Length / 2).Select(i => Convert.ToByte(digits.Substring(i * 2, 2), 16)).ToArray();
        }
    }

    public class Beacon : Java.Lang.Object
    {
        internal Beacon() { }

        public string BluetoothAddress { get; internal set; }
        public string BluetoothName { get; internal set; }
        public int TxPower { get; internal set; }
        public IList<Identifier> Identifiers { get; internal set; } = new List<Identifier>();
        public IList<Java.Lang.Long> DataFields { get; internal set; } = new List<Java.Lang.Long>();

        public Identifier Id1 { get { return IdentifierAt(0); } }
        public Identifier Id2 { get { return IdentifierAt(1); } }
        public Identifier Id3 { get { return IdentifierAt(2); } }

        Identifier IdentifierAt(int index)
        {
            return index < Identifiers.Count ? Identifiers[index] : null;
        }

        public override string ToString()
        {
            return string.Join(" ", Identifiers.Select((id, i) => "id" + (i + 1) + ": " + id));
        }
    }

    public class AltBeacon : Beacon
    {
        internal AltBeacon() { }

        public class Builder : Java.Lang.Object
        {
            readonly Identifier[] ids = new Identifier[3];

            public Builder SetId1(string id1)
            {
                ids[0] = Identifier.Parse(id1);
                return this;
            }

            public Builder SetId2(string id2)
            {
                ids[1] = Identifier.Parse(id2);
                return this;
            }

            public Builder SetId3(string id3)
            {
                ids[2] = Identifier.Parse(id3);
                return this;
            }

            public Beacon Build()
            {
                AltBeacon beacon = new AltBeacon();
                foreach (Identifier id in ids.TakeWhile(i => i != null))
                    beacon.Identifiers.Add(id);
                return beacon;
            }
        }
    }

    /// <summary>
    /// A layout is a comma-separated list of terms over the bytes of a beacon advertisement:
    /// s:a-b=hex service UUID (little-endian, as sent), m:a-b=hex matching bytes, i:a-b identifier,
    /// d:a-b data field (unsigned big-endian), p:a-b:n signed power byte(s) plus n, x an extra (identifier-less) frame.
    /// Offsets count from the start of the data of the advertisement's service-data structure (type 0x16) when the
    /// layout has an s term, else of its manufacturer-data structure (type 0xFF).
    /// </summary>
    public class BeaconParser : Java.Lang.Object
    {
        /// <summary>
        /// Only these five term kinds with plain byte ranges match here. AltBeacon also accepts
        /// suffixes such as l for a little-endian field and v for a variable-length one; here those
        /// terms fail to match and throw.
        /// </summary>
        static readonly Regex TERM = new Regex(@"^([smipd]):(\d+)-(\d+)(?:=([0-9a-fA-F]+))?(?::(-?\d+))?$");

        sealed class Term
        {
            internal char Kind;
            internal int Start;
            internal int End;
            internal byte[] Match;
            internal int Correction;
        }

        readonly List<Term> terms = new List<Term>();

        public BeaconParser SetBeaconLayout(string beaconLayout)
        {
            terms.Clear();
            foreach (string raw in beaconLayout.Split(','))
            {
                string text = raw.Trim();
                // In this stub x is dropped, so a layout that has it still yields ordinary
                // beacons. AltBeacon marks beacons parsed with such a layout as extra data frames.
                if (text == "x")
                    continue;
                Match m = TERM.Match(text);
                if (!m.Success)
                    throw new ArgumentException("Cannot parse beacon layout term: " + text);
                Term term = new Term
                {
                    Kind = m.Groups[1].Value[0],
                    Start = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture),
                    End = int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture),
                    Correction = m.Groups[5].Success ? int.Parse(m.Groups[5].Value, CultureInfo.InvariantCulture) : 0
                };
                if (m.Groups[4].Success)
                {
                    string hex = m.Groups[4].Value;
                    term.Match = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
                    if (term.Kind == 's')
                        Array.Reverse(term.Match);
                }
                terms.Add(term);
            }
            return this;
        }

        /// <summary>
        /// In this stub rssi is ignored, and the returned beacon carries no signal strength.
        /// AltBeacon's FromScanData records the RSSI on the beacon it returns.
        /// </summary>
        public Beacon FromScanData(byte[] scanData, int rssi, BluetoothDevice device)
        {
            byte adType = (byte)(terms.Any(t => t.Kind == 's') ? 0x16 : 0xFF);
            int i = 0;
            while (scanData != null && i + 1 < scanData.Length)
            {
                int length = scanData[i];
                if (length == 0)
                    break;
                if (scanData[i + 1] == adType && i + 1 + length <= scanData.Length)
                {
                    Beacon beacon = Decode(scanData.Skip(i + 2).Take(length - 1).ToArray(), device);
                    if (beacon != null)
                        return beacon;
                }
                i += length + 1;
            }
            return null;
        }

        Beacon Decode(byte[] data, BluetoothDevice device)
        {
            foreach (Term t in terms)
            {
                if (t.End < t.Start || t.End >= data.Length)
                    return null;
                if (t.Match != null && !data.Skip(t.Start).Take(t.End - t.Start + 1).SequenceEqual(t.Match))
                    return null;
            }
            Beacon beacon = new Beacon
            {
                BluetoothAddress = device == null ? null : device.Address,
                BluetoothName = device == null ? null : device.Name
            };
            foreach (Term t in terms)
            {
                byte[] bytes = data.Skip(t.Start).Take(t.End - t.Start + 1).ToArray();
                switch (t.Kind)
                {
                    case 'i':
                        beacon.Identifiers.Add(new Identifier(bytes));
                        break;
                    case 'd':
                        beacon.DataFields.Add(new Java.Lang.Long(bytes.Aggregate(0L, (v, b) => (v << 8) | b)));
                        break;
                    case 'p':
                        beacon.TxPower = (sbyte)bytes[bytes.Length - 1] + t.Correction;
                        break;
                }
            }
            return beacon;
        }
    }
}
