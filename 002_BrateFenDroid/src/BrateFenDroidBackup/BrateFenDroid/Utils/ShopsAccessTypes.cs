/*
 * Represents shop access permissions as a closed set of five shared instances, each pairing an
 * integer key with a localized label from the Strings resources. The private constructor stops any
 * other instances being made, so callers can compare by reference. The two lookup methods turn a
 * stored key or a displayed label back into its instance and return null when nothing matches.
 */
using AppResources;
namespace BrateFen.Utils
{
    public sealed class ShopsAccessTypes
    {
        public static readonly ShopsAccessTypes ALL = new ShopsAccessTypes(-1, Strings.ALL);
        public static readonly ShopsAccessTypes FREE = new ShopsAccessTypes(0, Strings.SHOP_DETAIL_PERMITS_FREE);
        public static readonly ShopsAccessTypes ARRIVALS = new ShopsAccessTypes(1, Strings.SHOP_DETAIL_PERMITS_ARRIVALS);
        public static readonly ShopsAccessTypes DEPARTURES = new ShopsAccessTypes(2, Strings.SHOP_DETAIL_PERMITS_DEPARTURES);
        public static readonly ShopsAccessTypes TRANSIT = new ShopsAccessTypes(3, Strings.SHOP_DETAIL_PERMITS_TRANSIT);
 
        public int key { get; private set; }
        public string label { get; private set; }

        private ShopsAccessTypes(int key, string label)
        {
            this.label = label;
            this.key = key;
        }
        /// <summary>
        /// Maps keys -1 through 3 to their instances; any other key, such as 4, yields null.
        /// </summary>
        public static ShopsAccessTypes FindByKey(int key)
        {
            switch (key)
            {
                case -1:
                    return ALL;
                case 0:
                    return FREE;
                case 1:
                    return ARRIVALS;
                case 2:
                    return DEPARTURES;
                case 3:
                    return TRANSIT;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Uses case-sensitive ordinal string equality and checks in declaration order, so if two
        /// resource labels were equal the earlier instance would win; a null label throws
        /// NullReferenceException.
        /// </summary>
        public static ShopsAccessTypes FindByLabel(string label)
        {
            if (label.Equals(ALL.label))
            {
                return ALL;
            }
            else if (label.Equals(FREE.label))
            {
                return FREE;
            }
            else if (label.Equals(ARRIVALS.label))
            {
                return ARRIVALS;
            }
            else if (label.Equals(DEPARTURES.label))
            {
                return DEPARTURES;
            }
            else if (label.Equals(TRANSIT.label))
            {
                return TRANSIT;
            }
            return null;
        }
    }
}
