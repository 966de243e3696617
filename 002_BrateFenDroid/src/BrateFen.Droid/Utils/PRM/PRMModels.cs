/*
 * Three closed sets of PRM choices (airport terminals, transport modes and assistance types), each
 * a sealed class whose static readonly instances carry a fixed key and a display label taken from
 * AppResources.Strings. FindByLabel maps a label shown in the UI back to its instance by ordinal,
 * case-sensitive string comparison, checking instances in declaration order and returning null
 * when none matches. PRMAirport can also be found by its key. Each label is captured once, when
 * the class's static fields are initialized, and later lookups compare against that stored text.
 */
using System;
using AppResources;
namespace BrateFen.Utils.PRM
{
    public sealed class PRMAirport
    {
        /// <summary>
        /// Matches exact key strings only; any other key, including null, matches no case and falls
        /// through to null.
        /// </summary>
        public static PRMAirport FindByKey(string key)
        {
            switch (key)
            {
                case "LIN_T0":
                    return LIN_T0;
                case "MXP_T1":
                    return MXP_T1;
                case "MXP_T2":
                    return MXP_T2;
            }

            return null;
        }

        /// <summary>
        /// Calls Equals on the argument, so a null label throws NullReferenceException rather than
        /// returning null.
        /// </summary>
        public static PRMAirport FindByLabel(string label)
        {
            // If two Strings entries held identical text, the first instance in this order would
            // always win.
            if (label.Equals(LIN_T0.label))
            {
                return LIN_T0;
            }
            else if (label.Equals(MXP_T1.label))
            {
                return MXP_T1;
            }
            else if (label.Equals(MXP_T2.label))
            {
                return MXP_T2;
            }

            return null;
        }

        /// <summary>
        /// The key splits into airport and terminal, e.g. MXP_T2 has airport "MXP" and terminal
        /// "T2".
        /// </summary>
        public string key { get; private set; }
        public string label { get; private set; }
        public string airport { get; private set; }
        public string terminal { get; private set; }

        /// <summary>
        /// Private, so these three fields are the only PRMAirport instances and reference equality
        /// between them is meaningful.
        /// </summary>
        private PRMAirport(string _key, string _label, string _airport, string _terminal)
        {
            key = _key;
            label = _label;
            airport = _airport;
            terminal = _terminal;
        }

        public static readonly PRMAirport LIN_T0 = new PRMAirport(_key: "LIN_T0", _label: Strings.LIN_T0, _airport: "LIN", _terminal: "T0");
        public static readonly PRMAirport MXP_T1 = new PRMAirport(_key: "MXP_T1", _label: Strings.MXP_T1, _airport: "MXP", _terminal: "T1");
        public static readonly PRMAirport MXP_T2 = new PRMAirport(_key: "MXP_T2", _label: Strings.MXP_T2, _airport: "MXP", _terminal: "T2");
    }

    public sealed class PRMTransportation
    {
        /// <summary>
        /// Same lookup scheme as PRMAirport.FindByLabel: a null label throws, and unknown text
        /// returns null.
        /// </summary>
        public static PRMTransportation FindByLabel(string label)
        {
            if (label.Equals(CAR.label))
            {
                return CAR;
            }
            else if (label.Equals(TAXI.label))
            {
                return TAXI;
            }
            else if (label.Equals(BUS.label))
            {
                return BUS;
            }
            else if (label.Equals(TRAIN.label))
            {
                return TRAIN;
            }
            else if (label.Equals(OTHER.label))
            {
                return OTHER;
            }

            return null;
        }

        public string key { get; private set; }
        public string label { get; private set; }

        /// <summary>
        /// Public, unlike PRMAirport's, so code can create extra instances that FindByLabel never
        /// returns.
        /// </summary>
        public PRMTransportation(string _key, string _label)
        {
            key = _key;
            label = _label;
        }

        /// <summary>
        /// Each key is the upper-case name of its field, stored verbatim.
        /// </summary>
        public static readonly PRMTransportation CAR = new PRMTransportation(_key: "CAR", _label: Strings.PRM_CAR);
        public static readonly PRMTransportation TAXI = new PRMTransportation(_key: "TAXI", _label: Strings.PRM_TAXI);
        public static readonly PRMTransportation BUS = new PRMTransportation(_key: "BUS", _label: Strings.PRM_BUS);
        public static readonly PRMTransportation TRAIN = new PRMTransportation(_key: "TRAIN", _label: Strings.PRM_TRAIN);
        public static readonly PRMTransportation OTHER = new PRMTransportation(_key: "OTHER", _label: Strings.PRM_OTHER);
    }

    public sealed class PRMAssistance
    {

        /// <summary>
        /// Compares against the six labels in declaration order; a null label throws and unknown
        /// text returns null.
        /// </summary>
        public static PRMAssistance FindByLabel(string label)
        {
            if (label.Equals(BLND.label))
            {
                return BLND;
            }
            else if (label.Equals(WCHR.label))
            {
                return WCHR;
            }
            else if (label.Equals(WCHS.label))
            {
                return WCHS;
            }
            else if (label.Equals(WCHC.label))
            {
                return WCHC;
            }
            else if (label.Equals(DEAF.label))
            {
                return DEAF;
            }
            else if (label.Equals(DPNA.label))
            {
                return DPNA;
            }

            return null;
        }

        public string key { get; private set; }
        public string label { get; private set; }

        /// <summary>
        /// Public constructor, so instances beyond the six below can exist but are never returned
        /// by FindByLabel.
        /// </summary>
        public PRMAssistance(string _key, string _label)
        {
            key = _key;
            label = _label;
        }

        /// <summary>
        /// Each key is the four-letter code matching the field name, kept as written.
        /// </summary>
        public static readonly PRMAssistance BLND = new PRMAssistance(_key: "BLND", _label: Strings.PRM_BLND);
        public static readonly PRMAssistance WCHR = new PRMAssistance(_key: "WCHR", _label: Strings.PRM_WCHR);
        public static readonly PRMAssistance WCHS = new PRMAssistance(_key: "WCHS", _label: Strings.PRM_WCHS);
        public static readonly PRMAssistance WCHC = new PRMAssistance(_key: "WCHC", _label: Strings.PRM_WCHC);
        public static readonly PRMAssistance DEAF = new PRMAssistance(_key: "DEAF", _label: Strings.PRM_DEAF);
        public static readonly PRMAssistance DPNA = new PRMAssistance(_key: "DPNA", _label: Strings.PRM_DPNA);
    }
}
